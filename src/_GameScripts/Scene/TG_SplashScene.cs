using UnityEngine;

/// <summary>
/// This Script is for the Splash screen, extending the TG_VideoPlayer class
/// When the video finishes it goes to the main menu.
/// </summary>
public class TG_SplashScene : TG_VideoPlayer {

	protected override void LoadNextScene ()
		{
			base.LoadNextScene();

			TG_Static.fromSplashScreen = true;

			TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreenAsync (TG_Static.SCENE_MAIN_MENU, false, false, false, false, 0.6f, 0.3f, 0.0f);
		}
}
