/// <summary>
/// The ending a story arc reached.
/// </summary>
public enum ArcEndingStatus
{
    BAD,
    NORMAL,
    GOOD
}
