/// <summary>
/// Tracks and spends the collectible pieces of heroes, weapons and mechs. A piece id packs a base
/// id and a piece number as base*100+piece, and the lookup helpers split it back apart. AddFragment
/// edits the shared GameRunningData tables and saves. The Get*Fragment readers report counts
/// without storing anything. BuildByFragment checks those counts, spends pieces through AddFragment
/// and grants the finished item.
/// </summary>
public class FragmentUtils
{
    public FragmentUtils()
    {
    }

#region	  "获取碎片信息"
    /// <summary>
    /// Builds a display name from the base item's Name plus a suffix. Only weapon names also carry
    /// the piece number: id 1203 gives weapon 12's name, the weapon suffix and 3. Any other type
    /// leaves the result empty.
    /// </summary>
    public static string GetFragmentName(Fragment_Type type, int FragmentID)
    {
        string FragmentName = string.Empty;
        switch (type)
	    {
		    case Fragment_Type.Hero:
                HeroData HeroBaseData = DataManager.Heroes.GetObject(FragmentUtils.GetFragmentBaseID(FragmentID));
                FragmentName = HeroBaseData.Name + GlobalText.HeroFragmentName;
                break;
            case Fragment_Type.Weapon:
                WeaponData WeaponBaseData = DataManager.Weapons.GetObject(FragmentUtils.GetFragmentBaseID(FragmentID));
                FragmentName = WeaponBaseData.Name + GlobalText.WeaponFragmentName + FragmentUtils.GetWhichFragment(FragmentID);
                break;
            case Fragment_Type.Mech:
                MechData MechBaseData = DataManager.Mechs.GetObject(FragmentUtils.GetFragmentBaseID(FragmentID));
                FragmentName = MechBaseData.Name + GlobalText.HeroFragmentName;
                break;
	    }
        return FragmentName;
    }

    public static int GetFragmentIDByHeroMechID(int heroID)
    {
        // Heroes and mechs use a single piece slot, so their piece id is the original id times 100
        // plus 1, e.g. 7 gives 701.
        return Util.GetOriginalID(heroID) * 100 + 1;
    }

    public static int GetFragmentBaseID(int FragmentID)
    {
        // Integer division drops the last two digits, so 1203 gives base id 12. Piece numbers must
        // stay below 100 for this split to hold.
        return FragmentID / 100;
    }

    public static int GetWhichFragment(int FragmentID)
    {
        // The last two digits are the piece number, so 1203 gives 3.
        return FragmentID % 100;
    }
#endregion

#region	   "增加使用碎片"
    public static void AddFragment(Fragment_Type type, int FragmentID, int Amount)
    {
        // Tables are keyed by base id, so every piece of one item shares a single Fragment entry.
        int FragmentBaseID = FragmentUtils.GetFragmentBaseID(FragmentID);
        switch (type)
        {
            case Fragment_Type.Hero:
                Fragment HeroFragment;
                // A missing entry starts as a new Fragment. Amount may be negative, which is how
                // BuildByFragment spends pieces.
                if (!GameRunningData.Instance.HeroFragments.TryGetValue(FragmentBaseID, out HeroFragment))
                    HeroFragment = new Fragment(Fragment_Type.Hero, FragmentBaseID);
                HeroFragment.AddHeroFragment(FragmentID, Amount);
                // Removing and re-adding stores the entry whether it was found or freshly created.
                GameRunningData.Instance.HeroFragments.Remove(FragmentBaseID);
                GameRunningData.Instance.HeroFragments.Add(FragmentBaseID, HeroFragment);
                break;
            case Fragment_Type.Weapon:
                Fragment WeaponFragment;
                if (!GameRunningData.Instance.WeaponFragments.TryGetValue(FragmentBaseID, out WeaponFragment))
                    WeaponFragment = new Fragment(Fragment_Type.Weapon, FragmentBaseID);
                // Weapon pieces are added by id alone; Amount is not passed on.
                WeaponFragment.AddWeaponFragment(FragmentID);
                GameRunningData.Instance.WeaponFragments.Remove(FragmentBaseID);
                GameRunningData.Instance.WeaponFragments.Add(FragmentBaseID, WeaponFragment);
                break;
            case Fragment_Type.Mech:
                Fragment MechFragment;
                // Mech entries live in the HeroFragments table, which GetMechFragment also reads.
                if (!GameRunningData.Instance.HeroFragments.TryGetValue(FragmentBaseID, out MechFragment))
                    MechFragment = new Fragment(Fragment_Type.Mech, FragmentBaseID);
                MechFragment.AddMechFragment(FragmentID, Amount);
                GameRunningData.Instance.HeroFragments.Remove(FragmentBaseID);
                GameRunningData.Instance.HeroFragments.Add(FragmentBaseID, MechFragment);
                break;
        }
        // Every call persists the running data, including calls that spend pieces.
        GameRunningData.Save();
    }

    public static int[] GetWeaponFragment(int id)
    {
        int defaultID = Util.GetOriginalID(id);
        Fragment WeaponFragment;
        // A missing entry yields a fresh Fragment that is not stored, so reading never adds to the
        // table.
        if (!GameRunningData.Instance.WeaponFragments.TryGetValue(defaultID, out WeaponFragment))
            WeaponFragment = new Fragment(Fragment_Type.Weapon, defaultID);
        // Holds one count per piece slot; BuildByFragment treats any zero slot as incomplete.
        return WeaponFragment.WeaponFragmentNum;
    }

    public static int GetHeroFragment(int id)
    {
        int defaultID = Util.GetOriginalID(id);
        Fragment HeroFragment;
        if (!GameRunningData.Instance.HeroFragments.TryGetValue(defaultID, out HeroFragment))
            HeroFragment = new Fragment(Fragment_Type.Hero, defaultID);
        return HeroFragment.HeroFragmentNum;
    }

    public static int GetMechFragment(int id)
    {
        int defaultID = Util.GetOriginalID(id);
        Fragment MechFragment;
        if (!GameRunningData.Instance.HeroFragments.TryGetValue(defaultID, out MechFragment))
            MechFragment = new Fragment(Fragment_Type.Mech, defaultID);
        return MechFragment.MechFragmentNum;
    }

    public static bool BuildByFragment(Fragment_Type type, int baseId)
    {
        //判断是否能合成，合成成功才会扣除碎片...
        int defaultID = Util.GetOriginalID(baseId);
        bool Success = false;
        switch (type)
        {
            case Fragment_Type.Hero:
                int heroFragmentNum = GetHeroFragment(defaultID);
                HeroData heroData = DataManager.Heroes.GetObject(defaultID);
                // Building needs at least FragmentTotal pieces. With a total of 30, owning 25
                // fails, and owning 30 spends all 30, leaving 0.
                if (heroData.FragmentTotal > heroFragmentNum)
                    Success = false;
                else
                {
                    // Pieces are spent before the character is granted and the unlock is recorded.
                    AddFragment(Fragment_Type.Hero, GetFragmentIDByHeroMechID(heroData.Id), -heroData.FragmentTotal);
                    Util.GetItem(Item_Type.Character, defaultID, 1);
                    CollectInfoManager.CollectUnlockRole(defaultID.ToString());
                    Success = true;
                }
                break;
            case Fragment_Type.Weapon:
                int[] weaponFragmentNum = GetWeaponFragment(defaultID);
                bool enough = true;
                // Every slot needs at least one piece; an array with no slots passes this check.
                for (int i = 0; i < weaponFragmentNum.Length; i++)
                    if (weaponFragmentNum[i] == 0)
                    {
                        enough = false;
                        break;
                    }
                if (enough)
                {
                    // A built weapon spends all of its pieces.
                    GameRunningData.Instance.WeaponFragments.Remove(defaultID);
                    Util.GetItem(Item_Type.Weapon, defaultID, 1);
                    CollectInfoManager.CollectUnlockWeapon(defaultID.ToString());
                }
                    
                Success = enough;
                break;
            case Fragment_Type.Mech:
                int mechFragmentNum = GetHeroFragment(defaultID);
                MechData mechData = DataManager.Mechs.GetObject(defaultID);
                // Uses the same threshold rule as heroes, against the mech's FragmentTotal.
                if (mechData.FragmentTotal > mechFragmentNum)
                    Success = false;
                else
                {
                    AddFragment(Fragment_Type.Hero, GetFragmentIDByHeroMechID(mechData.Id), -mechData.FragmentTotal);
                    Util.GetItem(Item_Type.Character, defaultID, 1); 
                    CollectInfoManager.CollectUnlockRole(defaultID.ToString());
                    Success = true;
                }
                break;
        }
        // Returns false when pieces are short or the type matches no case; nothing is spent then.
        return Success;
    }
#endregion
}
