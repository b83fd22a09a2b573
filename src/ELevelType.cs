/// <summary>
/// 特殊关卡类型。
/// </summary>
public enum ELevelType
{
    LEVELTYPE_TEAM = 100,    // 组队关卡
}
