/// <summary>
/// Special level types.
/// </summary>
public enum ELevelType
{
    LEVELTYPE_TEAM = 100,    // 组队关卡
}
