
/// <summary>
/// Two cell layouts; IconAndText is zero and therefore the default value.
/// </summary>
public enum BRIMENIXThumblerCellType
{
    IconAndText,
    TextOnly
}
