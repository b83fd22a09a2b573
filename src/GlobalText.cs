/*
 * Holds fixed UI strings and colours as plain static fields. The format strings take string.Format
 * placeholders. The top and bottom weapon name colour arrays line up entry for entry, five each,
 * so a quality q sits at index q - 1: for example, quality 3 (blue) is at index 2.
 */
using UnityEngine;

/// <summary>
/// Fixed text shown in the UI.
/// </summary>
public static class GlobalText
{
    // 碎片名：英雄名 + HeroFragmentName；武器名 + WeaponFragmentName + 零件序号
    public static string HeroFragmentName = "DNA";
    public static string WeaponFragmentName = "零件";

    // 碎片获取途径：{0} 区号，{1} 街道名，{2} 挑战难度
    public static string DNABuildSlotText = "商城老虎机有几率抽到";
    public static string DNABuildMapText = "第{0}区 {1} 通关有几率掉落";
    public static string DNABuildEndSlotText = "第{0}区 {1} 通关抽奖有几率获得";
    /// <summary>
    /// Takes three arguments; the map and end slot texts take two, and the slot text takes none.
    /// </summary>
    public static string DNABuildTJLText = "第{0}区 {1}（{2}）挑战有几率掉落";

    // {0} 还差的 DNA 数
    public static string DNABuildText = "还差{0}份DNA，补齐就能构建！";
    public static string DNABuildFullText = "DNA已经集齐，马上构建吧！";
    public static string WeaponBuildText = "集齐4个零件就能合成这把武器！";
    public static string LijiGouJian = "立即构建";
    public static string LijiHuode = "立即获得";

    // 失败时的随机提示
    public static string[] TipsText = new string[]
    {
        "翻滚可以躲开僵尸的攻击！",
        "僵尸被打晕时，快用破坏技给它致命一击！",
        "升级武器和英雄能大幅提升战力！",
        "子弹打光了？记得及时补充弹药！",
        "危急时刻别忘了医疗包和手雷！",
    };

    // 武器名的渐变色，按品质（1 白、2 绿、3 蓝、4 紫、5 橙）
    public static Color[] WeaponNameTopColor = new Color[]
    {
        new Color(1f, 1f, 1f),
        new Color(0.6f, 1f, 0.6f),
        new Color(0.55f, 0.8f, 1f),
        new Color(0.9f, 0.6f, 1f),
        new Color(1f, 0.85f, 0.4f),
    };
    /// <summary>
    /// Pairs with WeaponNameTopColor row by row. Each bottom colour is a darker shade of the same
    /// quality's top colour, which gives the gradient.
    /// </summary>
    public static Color[] WeaponNameBottomColor = new Color[]
    {
        new Color(0.7f, 0.7f, 0.7f),
        new Color(0.1f, 0.7f, 0.1f),
        new Color(0.1f, 0.4f, 0.9f),
        new Color(0.6f, 0.1f, 0.8f),
        new Color(0.9f, 0.45f, 0f),
    };
}
