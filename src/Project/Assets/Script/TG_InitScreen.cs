/*
 * Drives the start screen after initialization. On first play it either applies the only
 * configured language directly or shows the language menu, whose select button calls
 * FinishChoosingLanguage. That method clears the first-play flag, saves the settings and starts
 * the splash. The splash coroutine waits for the shared initialized flag, then changes to the last
 * scene, the configured next scene or SplashScene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TG_InitScreen : TG_GenericSingelton<TG_InitScreen> {

    [Header("Pop Up Language Setting")]
    [SerializeField]
    public TG_InitLanguageSettingMenu languageSettingGO;

    [SerializeField]
    private string nextSceneName;

    private Coroutine doSplashCorutine;

    public void InitScreenStart() {
        languageSettingGO.gameObject.SetActive(false);

        if (TG_Static.isFirstPlay) {
            // With a single language there is nothing to choose, so it is applied and the choice
            // is finished at once; an empty list goes to the menu.
            if (TG_Static.languageList.Count == 1) {
                TG_Static.localizer.ChangeLanguage(TG_Static.languageList[0]);
                FinishChoosingLanguage();
            } else {
                InitLanguageSetting();
            }
        } else {
            Splash();
        }
    }

    public void InitLanguageSetting() {
        languageSettingGO.gameObject.SetActive(true);

        languageSettingGO.InitLanguageSelectUI();
        languageSettingGO.SelectButtonLanguageInit(FinishChoosingLanguage);
    }

    public void FinishChoosingLanguage() {
        TG_Static.isFirstPlay = false;
        TG_SaveLoadManager.CreateAndSaveSettingData();
        Splash();
    }

    public void Splash() {
        doSplashCorutine = StartCoroutine(DoSplash());
    }

    private IEnumerator DoSplash() {
        while (!TG_Static.haveBeenInitialized) {
            yield return null;
        }

        // fromSplashScreen is set for every target except SplashScene, and an empty nextSceneName
        // also falls back to SplashScene.
        if (TG_Static.lastScene != null) {
            TG_Static.fromSplashScreen = true;
            TG_ChangeScreen.Instance.ChangeScreen(TG_Static.lastScene);
        } else {
            if (!string.IsNullOrEmpty(nextSceneName)) {
                if (nextSceneName == "SplashScene") {
                    TG_ChangeScreen.Instance.ChangeScreen("SplashScene");
                } else {
                    TG_Static.fromSplashScreen = true;
                    TG_ChangeScreen.Instance.ChangeScreen(nextSceneName);
                }
            } else {
                TG_ChangeScreen.Instance.ChangeScreen("SplashScene");
            }
        }

        if(doSplashCorutine != null) {
            StopCoroutine(doSplashCorutine);
            doSplashCorutine = null;
        }
    }
}
