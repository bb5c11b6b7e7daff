/*
 * Swaps scenes behind a loading transition. ChangeScreen and ChangeScreenAsync freeze input,
 * updaters and UI selection, record the outgoing scene, configure the loading screen and start
 * DoChangeScreenAsync. That coroutine hides the main camera, fades in, loads the Addressables
 * scene without activating it, waits for near completion and optionally a key press, then
 * activates the scene and fades out, keeping onLoadingTransition true throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

public class TG_ChangeScreen : TG_GenericSingelton<TG_ChangeScreen>
{
    /// <summary>
    /// Set when DoChangeScreenAsync begins and cleared only after the fade-out completes.
    /// </summary>
    public bool onLoadingTransition = false;

    [SerializeField] private TG_TransitionController transitionController;

    AsyncOperationHandle<SceneInstance> handle;

    /// <summary>
    /// Extra hold time in seconds; ChangeScreen uses it as its default, while ChangeScreenAsync
    /// defaults to no wait.
    /// </summary>
    private const float DEFULT_FAKE_WAITING_TIME = 0.5f;

    public override void Awake()
    {
        base.Awake();
        transitionController.Init();
    }

    public void ChangeScreenAsync(string sceneName, bool usingInputToLoad = false, bool showProgressLoading = false, bool showInformationLoading = false, bool stopAllAudio = false, float fadeInTime = 0.6f, float fadeOutTime = 0.3f, float customWaitTime = 0)
    {
        TG_PlatformManager.currentManager?.ClearRichPresence();

        TG_GenericSingelton<TG_ControllerInputManager>.Instance.DisableInput();
        
        TG_Static.DisableAllUpdater();
        if(EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(null);

        // Read before the load starts, so it still names the scene being left.
        TG_Static.lastScene = SceneManager.GetActiveScene().name;
        
        transitionController.ConfigLoadingScreen(showProgressLoading, showInformationLoading);

        if (stopAllAudio)
        {
            TG_GenericSingelton<TG_AudioManager>.Instance.StopAllSources();
        }

        // StartCoroutine runs the coroutine up to its first yield at once, so the camera is
        // already disabled and the fade-in started before the collection below.
        StartCoroutine(DoChangeScreenAsync(sceneName, fadeInTime, fadeOutTime, usingInputToLoad, customWaitTime));

        GC.Collect();
    }

    public void ChangeScreen(string sceneName, bool usingInputToLoad = false, bool showProgressLoading = false, bool showInformationLoading = false, bool stopAllAudio = false, float fadeInTime = 0.6f, float fadeOutTime = 0.3f, float customWaitTime = DEFULT_FAKE_WAITING_TIME)
    {
        ChangeScreenAsync(sceneName, usingInputToLoad, showProgressLoading, showInformationLoading, stopAllAudio, fadeInTime, fadeOutTime, customWaitTime);
    }

    IEnumerator DoChangeScreenAsync(string sceneName, float fadeInTime = 0.6f, float fadeOutTime = 0.3f, bool usingInputToLoad = true, float customWaitTime = DEFULT_FAKE_WAITING_TIME)
    {
        if(Camera.main != null)
        {
            Camera.main.enabled = false;
        }
        
        onLoadingTransition = true;
        // fade animation

        if(fadeInTime > 0)
        {
            yield return StartCoroutine(transitionController.StartTransitionIn(fadeInTime));
        } else
        {
            transitionController.ShowLoadingWithoutAnimation();
        }

        if (customWaitTime > 0)
        {
            // Realtime wait, so it still elapses when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(customWaitTime);
        }

        var asyncScene = Addressables.LoadSceneAsync(sceneName, LoadSceneMode.Single, false);
        // Recorded as soon as loading starts, before the scene is loaded or activated.
        TG_Static.currentScene = sceneName;
        // This operation will NOT activate the scene when finisde

        bool canLoadNextScene = false;

        // canLoadNextScene is set only right before a break, so the loop ends through a break once
        // progress reaches 0.9 and, with usingInputToLoad, a key or button is pressed that frame.
        while (!asyncScene.IsDone || !canLoadNextScene)
        {
            yield return null;

            if (asyncScene.PercentComplete >= 0.9f)
            { 
                if(usingInputToLoad)
                {
                    transitionController.ShowPressToContinue();
                    if (InputUtils.anyKeyDown || InputManager.ActiveDevice.AnyButtonWasPressed)
                    {
                        canLoadNextScene = true;
                        break;
                    }
                }
                else
                {
                    canLoadNextScene = true;
                    break;
                }
            }
        }
        
        
        // Waits for the load to finish fully, since the loop may exit at 0.9 progress.
        yield return asyncScene;

        if (asyncScene.Status == AsyncOperationStatus.Succeeded)
        {
            // Activation is started but not awaited, so the fade-out begins in the same frame.
            asyncScene.Result.ActivateAsync();
        }
        
        if (fadeOutTime > 0)
        {
            yield return StartCoroutine(transitionController.StartTransitionOut(fadeOutTime));
        } else
        {
            transitionController.HideLoadingWithoutAnimation();
        }
       
        onLoadingTransition = false;
    }
}
