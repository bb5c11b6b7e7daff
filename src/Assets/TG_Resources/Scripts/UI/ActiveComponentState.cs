/// <summary>
/// Which part of an ending item is shown.
/// </summary>
public enum ActiveComponentState
{
    NONE,
    TEXT,
    IMAGE
}
