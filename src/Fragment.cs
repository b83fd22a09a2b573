/// <summary>
/// The fragments of one item the player owns. Heroes and mechs count a total (mech and hero
/// fragments are kept in the same table with the same counter); a weapon is made of four different
/// parts, each either owned or not.
/// </summary>
public class Fragment
{
    public Fragment_Type type;
    public int baseId;
    public int HeroFragmentNum;
    // 武器的四个零件，下标为零件序号 - 1，1 表示已拥有
    public int[] WeaponFragmentNum;

    public Fragment(Fragment_Type type, int baseId)
    {
        this.type = type;
        this.baseId = baseId;
        WeaponFragmentNum = new int[4];
    }

    public int MechFragmentNum
    {
        get { return HeroFragmentNum; }
    }

    public void AddHeroFragment(int fragmentId, int amount)
    {
        HeroFragmentNum += amount;
    }

    public void AddMechFragment(int fragmentId, int amount)
    {
        AddHeroFragment(fragmentId, amount);
    }

    /// <summary>
    /// The last two digits of the fragment id are the part number (starting at 1).
    /// </summary>
    public void AddWeaponFragment(int fragmentId)
    {
        WeaponFragmentNum[fragmentId % 100 - 1] = 1;
    }
}
