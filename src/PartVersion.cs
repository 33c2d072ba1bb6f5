/// <summary>
/// 版本
/// </summary>
public enum PartVersion
{
    theA4comic,
}
