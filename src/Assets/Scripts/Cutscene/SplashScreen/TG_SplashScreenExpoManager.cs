/*
 * Splash screen driver. On Awake it gives the controller the settings asset's entries, passing
 * null if the asset is missing. It later sets TG_Static.fromSplashScreen and changes to the main
 * menu scene.
 */
using UnityEngine;

public class TG_SplashScreenExpoManager : MonoBehaviour
{
    [SerializeField]
    private SplashScreenController _splashScreenController;
    [SerializeField]
    private TG_SplashScreenSettingsScriptableObject _splashScreenSettingsScriptableObject;
    private void Awake()
    {
        _splashScreenController.SetSplashScreenSettingsData(_splashScreenSettingsScriptableObject?.SplashScreenSettingsDataList);
    }

    public void LoadNextScene()
    {
        TG_Static.fromSplashScreen = true;
        TG_ChangeScreen.Instance.ChangeScreen(TG_Static.SCENE_MAIN_MENU, false, false, false, false, 0.6f, 0.3f, 0.5f);
    }
}
