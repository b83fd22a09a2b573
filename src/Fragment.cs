/// <summary>
/// 玩家拥有的一件物品的碎片。英雄和机甲按总数计（机甲碎片和英雄碎片存在同一张表里，
/// 用同一个计数）；武器由四个不同的零件组成，每个零件有或没有。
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
    /// 碎片 id 的后两位是零件序号（从 1 开始）。
    /// </summary>
    public void AddWeaponFragment(int fragmentId)
    {
        WeaponFragmentNum[fragmentId % 100 - 1] = 1;
    }
}
