using UnityEngine;

/// <summary>
/// Lists the fragments a win dropped: one label per kind, hidden when none dropped.
/// </summary>
public class LootFragmentUI : MonoBehaviour
{
    public UILabel heroLabel;
    public UILabel weaponLabel;
    public UILabel mechLabel;

    public void Show(int heroFragmentId, int heroCount, int weaponFragmentId, int weaponCount, int mechFragmentId, int mechCount)
    {
        ShowOne(heroLabel, Fragment_Type.Hero, heroFragmentId, heroCount);
        ShowOne(weaponLabel, Fragment_Type.Weapon, weaponFragmentId, weaponCount);
        ShowOne(mechLabel, Fragment_Type.Mech, mechFragmentId, mechCount);
    }

    private void ShowOne(UILabel label, Fragment_Type type, int fragmentId, int count)
    {
        label.gameObject.SetActive(count > 0);
        if (count > 0)
            label.text = FragmentUtils.GetFragmentName(type, fragmentId) + " x" + count;
    }
}
