/// <summary>
/// A manager with its own update function, stopped by TG_Static.DisableAllUpdater when the scene changes.
/// </summary>
public interface TG_Updater
{
    void DeactivateUpdater();
}
