using UnityEngine;

/// <summary>
/// The mech button. Locked until the player may use the mech; otherwise a tap puts the hero into the
/// player's mech (it becomes the battle's hero and the mech controls show), and a second tap, or a
/// wrecked mech, brings the hero back out.
/// </summary>
public class MechControl : MonoBehaviour
{
    public MechData mechData;
    public Character hero;
    public GameObject lockObj;

    private bool _locked = true;
    private Mech _mech;

    void Awake()
    {
        foreach (int id in GameRunningData.Instance.CharactersBuyFlag)
        {
            if (DataManager.Mechs.GetObject(id) != null)
            {
                mechData = DataManager.Mechs.GetObject(id);
                break;
            }
        }
    }

    public void LockMech()
    {
        _locked = true;
        lockObj.SetActive(true);
    }

    public void Init()
    {
        _locked = false;
        lockObj.SetActive(false);
    }

    public void OnClick()
    {
        if (_locked || BattleScene.Instance.isComplete)
        {
            return;
        }
        if (_mech == null)
        {
            GetIn();
        }
        else
        {
            GetOut();
        }
    }

    private void GetIn()
    {
        hero = BattleScene.Instance.hero;
        if (hero.Dying)
        {
            return;
        }
        GameObject go = PoolManager.Instance.BorrowResource(mechData.PrefabPath);
        _mech = go.GetComponent<Mech>();
        _mech.transform.position = hero.transform.position;
        _mech.id = mechData.Id;
        _mech.moveRange = hero.moveRange;
        _mech.lifeBar = hero.lifeBar;
        _mech.Init(PoolManager.Instance._resourcePool[mechData.PrefabPath]);
        hero.gameObject.SetActive(false);
        BattleScene.Instance.hero = _mech;
        Camera.main.GetComponent<CameraFollower>().target = _mech.transform;
        BattleUIController.Instance.ChangeUI(false);
    }

    public void GetOut()
    {
        Hero h = hero as Hero;
        h.transform.position = _mech.transform.position;
        h.moveRange = _mech.moveRange;
        h.gameObject.SetActive(true);
        BattleScene.Instance.hero = h;
        Camera.main.GetComponent<CameraFollower>().target = h.transform;
        h.OnOutMech();
        h.UpdateWeapon(null, false);
        BattleUIController.Instance.ChangeUI(true);
        PoolManager.Instance.ReturnResource(mechData.PrefabPath, _mech.gameObject);
        _mech = null;
    }
}
