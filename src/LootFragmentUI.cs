/*
 * Turns a win's three fragment drops into labels. Show first checks whether the hero slot really
 * holds a mech fragment by looking up its base id in the mech table. ShowOne then names each
 * fragment and hides every label whose count is zero or less.
 */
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
        // 英雄碎片一栏也可能是机甲碎片
        bool mech = DataManager.Mechs.GetObject(FragmentUtils.GetFragmentBaseID(heroFragmentId)) != null;
        ShowOne(heroLabel, mech ? Fragment_Type.Mech : Fragment_Type.Hero, heroFragmentId, heroCount);
        ShowOne(weaponLabel, Fragment_Type.Weapon, weaponFragmentId, weaponCount);
        ShowOne(mechLabel, Fragment_Type.Mech, mechFragmentId, mechCount);
    }

    private void ShowOne(UILabel label, Fragment_Type type, int fragmentId, int count)
    {
        // A hidden label keeps its old text, since the text is only rewritten when the count is
        // above zero.
        label.gameObject.SetActive(count > 0);
        if (count > 0)
        {
            label.text = FragmentUtils.GetFragmentName(type, fragmentId) + " x" + count;
        }
    }
}
