/*
 * Splash screen driver. On Awake it gives the controller the entries from the Steam settings
 * asset, or null if that asset is missing. LoadNextScene sets TG_Static.fromSplashScreen before
 * starting the scene change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TG_SplashScreenLoadManager : MonoBehaviour
{
    [SerializeField]
    private SplashScreenController _splashScreenController;
    [SerializeField]
    private TG_SplashScreenSettingsScriptableObject _splashScreenSettingsSteamScriptableObject;
    [SerializeField]
    private TG_SplashScreenSettingsScriptableObject _splashScreenSettingsScriptableObject;
    [SerializeField]
    private TG_SplashScreenSettingsScriptableObject _splashScreenSettingsJpBuildScriptableObject;
    private void Awake()
    {
        _splashScreenController.SetSplashScreenSettingsData(_splashScreenSettingsSteamScriptableObject?.SplashScreenSettingsDataList);
    }

    public void LoadNextScene()
    {
        TG_Static.fromSplashScreen = true;
        // Unlike TG_SplashScreenExpoManager, this uses the asynchronous screen change and passes 0
        // as the last timing argument instead of 0.5.
        TG_ChangeScreen.Instance.ChangeScreenAsync(TG_Static.SCENE_MAIN_MENU, false, false, false, false, 0.6f, 0.3f, 0.0f);
    }
}
