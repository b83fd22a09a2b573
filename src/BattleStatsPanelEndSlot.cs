using UnityEngine;

/// <summary>
/// The end slot after a won level: the level's end-slot card grants its fragment, then the results
/// wait for the touch to continue.
/// </summary>
public class BattleStatsPanelEndSlot : MonoBehaviour
{
    public UILabel rewardLabel;

    public void Show(LevelData levelData)
    {
        gameObject.SetActive(true);
        rewardLabel.text = string.Empty;
        foreach (EndSlotData card in DataManager.EndSlotDatas.Objects)
        {
            if (card.Id != levelData.Id)
            {
                continue;
            }
            if (card.Type == (int)Fragment_Type.WeaponFramgent)
            {
                Util.GetItem(Item_Type.WeaponFragment, card.ExtraData, 1, true);
                rewardLabel.text = FragmentUtils.GetFragmentName(Fragment_Type.Weapon, card.ExtraData);
            }
            else
            {
                // 英雄与机甲碎片同存一处
                Util.GetItem(Item_Type.CharacterFragment, card.ExtraData, 1, true);
                rewardLabel.text = card.ExtraData.ToString();
            }
            break;
        }
        BattleStatsPanelController.m_pIns.ShowTouch();
    }
}
