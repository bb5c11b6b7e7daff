/// <summary>
/// A drink's temperature as TG_BrewIndicatorUI.SetBrewIndicator takes it.
/// </summary>
public static class TG_BrewTemperature
{
    /// <summary>
    /// These are plain ints, so the compiler accepts any int where they are meant.
    /// </summary>
    public const int Hot = 0;
    public const int Cold = 1;
}
