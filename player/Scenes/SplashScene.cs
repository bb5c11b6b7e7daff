using UnityEngine;

public static partial class SceneTable
{
    /// <summary>The splash: TG_SplashScene plays it for its length, then opens the main menu.</summary>
    static void SplashScene()
    {
        SceneBasics();
        new GameObject("SplashVideo", typeof(TG_SplashScene));
    }
}
