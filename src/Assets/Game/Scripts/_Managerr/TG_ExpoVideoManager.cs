/*
 * Expo video player that sets the splash flag and fades to the main menu when it hands off to the
 * next scene, or when any key or button is pressed before a load has begun.
 */
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TG_ExpoVideoManager : TG_VideoPlayer
{
    protected override void LoadNextScene()
    {
        base.LoadNextScene();
        TG_Static.fromSplashScreen = true;
        TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_MAIN_MENU, false, false, false, false, 0.6f, 0.3f, 0.5f);
    }

    private void Update()
    {
        if (!loadingScene)
        {

            if (InputUtils.anyKeyDown || InputManager.ActiveDevice.AnyButtonWasPressed)
            {
                LoadNextScene();
            }
        }
    }
}
