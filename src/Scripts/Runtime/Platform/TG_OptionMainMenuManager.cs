/*
 * Runs an options menu: volume sliders with step buttons for SFX, BGM and ambience and, only in
 * the main menu scene, fullscreen, resolution, language, auto-dialogue, skip-text and text-speed
 * selectors. Start loads current values from TG_Static.userSettingsData, wires each
 * TG_OptionButtonContent's plus and minus callbacks, and returns early outside the main menu.
 * Selectors cycle an index through a list with wraparound, write the result back to
 * userSettingsData and show it by setting a localization term on the label. Volumes go through the
 * TG_AudioManager singleton; display changes go through Screen.SetResolution.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FMOD.Studio;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine.PlayerLoop;
public class TG_OptionMainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Filled from TG_Static.languageList in InitLanguage; languageIdx indexes into it.
    /// </summary>
    private List<string> languageList = new List<string>();

    [Header("Resolution")]
    public TG_OptionButtonContent resolutionContent;
    /// <summary>
    /// Replaced by TG_Static.resolutionList in InitResolution; resolutionIdx indexes into it.
    /// </summary>
    public List<Resolution> resolutionList = new List<Resolution>();

    /// <summary>
    /// Cached in InitLanguage, so ChangeLanguage wraps correctly only after InitLanguage has run.
    /// </summary>
    private int languageListCount;

    [Header("Language")]
    public TG_OptionButtonContent languageContent;
    public Image flagImage;
    private int languageIdx;

    [Header("SFX")]
    public TG_OptionButtonContent sfxContent;

    [Header("BGM")]
    public TG_OptionButtonContent bgmContent;

    [Header("Ambience")]
    public TG_OptionButtonContent ambienceContent;

    [Header("Fullscreen")]
    public TG_OptionButtonContent fullScreenContent;
    /// <summary>
    /// Mirrors the chosen display mode; SetResolution copies it into userSettingsData.FullScreen on
    /// every call.
    /// </summary>
    public bool isFullScreen;

    [Header("TextSpeed")]
    public TG_OptionButtonContent textSpeedContent;

    [Header("AutoDialogue")]
    public TG_OptionButtonContent autoDialogueContent;

    [Header("SkipTextDialogue")]
    public TG_OptionButtonContent skipTextDialogueContent;

    /// <summary>
    /// Set by FindStartingResolution; if no list entry matches the current screen size it keeps its
    /// previous value, 0 by default.
    /// </summary>
    public int resolutionIdx;
    public int textSpeedIdx;
    /// <summary>
    /// List order is the cycle order for the text speed buttons.
    /// </summary>
    public List<DialogueSpeed> dialogueSpeedList;

    public void Start()
    {
        // Slider values are set before any listener is added, so these assignments neither push
        // volumes to the audio manager nor play the slider sound.
        sfxContent.sliderValue.value = TG_Static.userSettingsData.SFXVolume;
        bgmContent.sliderValue.value = TG_Static.userSettingsData.BGMVolume;
        ambienceContent.sliderValue.value = TG_Static.userSettingsData.AmbienceVolume;

        // Each press moves the slider by 0.1, which in turn fires the slider listeners below.
        sfxContent.InitPlusButton(() => SetSFXVolume(0.1f));
        sfxContent.InitMinusButton(() => SetSFXVolume(-0.1f));

        bgmContent.InitPlusButton(() => SetBGMVolume(0.1f));
        bgmContent.InitMinusButton(() => SetBGMVolume(-0.1f));

        ambienceContent.InitPlusButton(() => SetAmbienceVolume(0.1f));
        ambienceContent.InitMinusButton(() => SetAmbienceVolume(-0.1f));

        // Runs for drags and for button steps alike, so every change both applies the volume and
        // plays a sample at the new level.
        sfxContent.sliderValue.onValueChanged.AddListener((float value) =>
        {
            TG_GenericSingelton<TG_AudioManager>.Instance.SetSfxVolume(sfxContent.sliderValue.value);
            TG_GenericSingelton<TG_AudioManager>.Instance.PlaySliderSFX(sfxContent.sliderValue.value);
        });

        bgmContent.sliderValue.onValueChanged.AddListener((float value) =>
        {
            TG_GenericSingelton<TG_AudioManager>.Instance.SetBgmVolume(bgmContent.sliderValue.value);
            TG_GenericSingelton<TG_AudioManager>.Instance.PlaySliderSFX(bgmContent.sliderValue.value);
        });

        ambienceContent.sliderValue.onValueChanged.AddListener((float value) =>
        {
            TG_GenericSingelton<TG_AudioManager>.Instance.SetAmbienceVolume(ambienceContent.sliderValue.value);
            TG_GenericSingelton<TG_AudioManager>.Instance.PlaySliderSFX(ambienceContent.sliderValue.value);
        });

        // Outside the main menu only the volume controls are wired.
        if (TG_Static.currentScene != TG_Static.SCENE_MAIN_MENU)
        {
            return;
        }

        // Fullscreen goes first so isFullScreen holds the real mode before InitResolution's
        // SetResolution applies and saves it.
        InitFullScreen();
        InitResolution();

        InitLanguage();
        InitAutoDialogue();
        InitSkipTextDialogue();
        InitTextSpeed();
    }

    public void InitAutoDialogue()
    {
        // These selectors are optional; a missing content object skips its setup.
        if(autoDialogueContent) {
            // Both buttons toggle, since the setting has only two states.
            autoDialogueContent.InitMinusButton(() => ChangeAutoDialogue());
		    autoDialogueContent.InitPlusButton(() => ChangeAutoDialogue());
            SetAutoDialogueValueTerm(TG_Static.userSettingsData.AutoDialogue);
        }
    }

    public void InitSkipTextDialogue()
    {
        if(skipTextDialogueContent) {
            skipTextDialogueContent.InitPlusButton(() => ChangeSkipTextDialogue());
		    skipTextDialogueContent.InitMinusButton(() => ChangeSkipTextDialogue());
            SetSkipDialogueValueTerm(TG_Static.userSettingsData.SkipAllText);
        }
    }

    public void InitTextSpeed()
    {
            
        if(textSpeedContent) {
            textSpeedContent.InitPlusButton(() => ChangeTextSpeed(true));
            // The minus button relies on the default faster = false to step to the slower entry.
            textSpeedContent.InitMinusButton(() => ChangeTextSpeed());
            SetTextSpeedValueTerm(TG_Static.userSettingsData.DialogueSpeed);
        }
    }

    public void InitResolution()
    {
        // On consoles and mobile the selector is hidden and the list is never loaded.
        if (TG_Static.currentPlatform == TG_Static.Platform.SWITCH ||
            TG_Static.currentPlatform == TG_Static.Platform.PS4 ||
            TG_Static.currentPlatform == TG_Static.Platform.XBOXONE ||
            TG_Static.currentPlatform == TG_Static.Platform.ANDROID ||
            TG_Static.currentPlatform == TG_Static.Platform.IOS)
        {
            resolutionContent.gameObject.SetActive(false);
            return;
        }

        resolutionList = TG_Static.resolutionList;
        // Picks the entry matching the current screen size, then applies it and updates the label.
        FindStartingResolution();
        SetResolution();

        resolutionContent.InitPlusButton(() => ChangeResolution(true));
        resolutionContent.InitMinusButton(() => ChangeResolution(false));
    }

    public void InitLanguage()
    {

        languageList = TG_Static.languageList;
        // CurrentLanguage must appear in the list for the flag lookup below to index it.
        languageIdx = languageList.IndexOf(TG_Static.userSettingsData.CurrentLanguage);
        languageListCount = languageList.Count;

        Sprite flagSprite = null;
        // TryGetValue leaves flagSprite null when a language has no flag, which hides the image.
        TG_Static.flagImageList.TryGetValue(languageList[languageIdx], out flagSprite);
        if (flagSprite)
        {
            flagImage.sprite = flagSprite;
            flagImage.preserveAspect = true;
            flagImage.gameObject.SetActive(true);
        }
        else
        {
            flagImage.gameObject.SetActive(false);
        }

        languageContent.InitPlusButton(() => ChangeLanguage(true));
        languageContent.InitMinusButton(() => ChangeLanguage(false));
    }

    /// <summary>
    /// Flips the flag and refreshes the shown on/off term.
    /// </summary>
    public virtual void ChangeAutoDialogue()
    {
        if (TG_Static.userSettingsData.AutoDialogue)
        {
            TG_Static.userSettingsData.AutoDialogue = false;
        }
        else
        {
            TG_Static.userSettingsData.AutoDialogue = true;
        }
        SetAutoDialogueValueTerm(TG_Static.userSettingsData.AutoDialogue);
    }

    public void SetAutoDialogueValueTerm(bool value)
    {
        // Builds "generalUI/on" or "generalUI/off" as the localization term for the label.
        string text = "generalUI/";
        if (value)
        {
            text += "on";
        }
        else
        {
            text += "off";
        }

        autoDialogueContent.textValue.GetComponent<Localize>().Term = text;
    }

    public virtual void ChangeSkipTextDialogue()
    {
        if (TG_Static.userSettingsData.SkipAllText)
        {
            TG_Static.userSettingsData.SkipAllText = false;
        }
        else
        {
            TG_Static.userSettingsData.SkipAllText = true;
        }

        SetSkipDialogueValueTerm(TG_Static.userSettingsData.SkipAllText);
    }

    public void SetSkipDialogueValueTerm(bool value)
    {
        // True maps to the "all" term and false to the "read" term.
        string text = "generalUI/";
        if (value)
        {
            text += "all";
        }
        else
        {
            text += "read";
        }

        skipTextDialogueContent.textValue.GetComponent<Localize>().Term = text;
    }

    public virtual void ChangeTextSpeed(bool faster = false)
    {
        // The index is recomputed from the saved setting each time, so it follows changes made
        // elsewhere; if the setting is absent IndexOf gives -1, and stepping faster lands on entry
        // 0 while stepping slower wraps to the last entry.
        textSpeedIdx = dialogueSpeedList.IndexOf(TG_Static.userSettingsData.DialogueSpeed);
        Debug.Log("faster " + faster + " " + textSpeedIdx);

        var index = textSpeedIdx;
        if (faster)
        {
            // With three speeds, index 2 stepped faster becomes 3 and wraps to 0.
            index++;
            if (index >= dialogueSpeedList.Count)
            {
                index = 0;
            }
        }
        else
        {
            index--;
            if (index < 0)
            {
                index = dialogueSpeedList.Count - 1;
            }
        }

        textSpeedIdx = index;

        TG_Static.userSettingsData.DialogueSpeed = dialogueSpeedList[textSpeedIdx];

        SetTextSpeedValueTerm(TG_Static.userSettingsData.DialogueSpeed);
    }

    public void SetTextSpeedValueTerm(DialogueSpeed value)
    {
        string text = "generalUI/";
        // An enum member named Normal becomes the term "generalUI/normalTextSpeed".
        text += value.ToString().ToLower() + "TextSpeed";

        textSpeedContent.textValue.GetComponent<Localize>().Term = text;
    }

    public void ChangeLanguage(bool plus)
    {
        if (plus)
        {
            // With four languages, index 3 stepped forward wraps to 0; index 0 stepped back wraps
            // to 3.
            languageIdx++;
            if (languageIdx >= languageListCount)
            {
                languageIdx = 0;
            }
        }
        else
        {
            languageIdx--;
            if (languageIdx < 0)
            {
                languageIdx = languageListCount - 1;
            }
        }

        // The localizer switches first so the label refresh below shows text in the new language.
        TG_Static.localizer.ChangeLanguage(languageList[languageIdx]);

        Sprite flagSprite = null;
        TG_Static.flagImageList.TryGetValue(languageList[languageIdx], out flagSprite);
        if (flagSprite)
        {
            flagImage.sprite = flagSprite;
            flagImage.preserveAspect = true;
            flagImage.gameObject.SetActive(true);
        }
        else
        {
            flagImage.gameObject.SetActive(false);
        }

		RefreshLanguageContentUI();
    }

    public void ChangeResolution(bool plus)
    {
        if (plus)
        {
            // Same wraparound as the language selector, over resolutionList.
            resolutionIdx++;
            if (resolutionIdx >= resolutionList.Count)
            {
                resolutionIdx = 0;
            }
        }
        else
        {
            resolutionIdx--;
            if (resolutionIdx < 0)
            {
                resolutionIdx = resolutionList.Count - 1;
            }
        }

        SetResolution();
    }

    public void SetFullScreenValueTerm(bool value)
    {
        string text = "generalUI/";
        if (value)
        {
            text += "on";
        }
        else
        {
            text += "off";
        }

        fullScreenContent.textValue.GetComponent<Localize>().Term = text;
    }

    public void ChangeFullScreen()
    {
        // Toggles against the actual Screen.fullScreen rather than the stored flag, so the button
        // always flips the real mode.
        isFullScreen = !Screen.fullScreen;

        SetFullScreenValueTerm(isFullScreen);
        // fullscreenOnly keeps the current width and height and only changes the mode.
        SetResolution(fullscreenOnly: true);
    }

    public void SetResolution(bool fullscreenOnly = false)
    {
        // The mode is saved on every call, whichever branch runs.
        TG_Static.userSettingsData.FullScreen = isFullScreen;

        if (!fullscreenOnly)
        {
            var resolution = resolutionList[resolutionIdx];
            // The label and the saved ResolutionString update only when a text component exists;
            // the screen changes either way.
            if (resolutionContent.textValue != null)
            {
                // A 1920 by 1080 entry is shown and saved as "1920 X 1080".
                resolutionContent.textValue.text = resolution.width + " X " + resolution.height;
                TG_Static.userSettingsData.ResolutionString = resolutionContent.textValue.text;
            }
            Screen.SetResolution(resolution.width, resolution.height, isFullScreen);
        }
        else
        {
            Screen.SetResolution(Screen.width, Screen.height, isFullScreen);
        }

    }

    public void FindStartingResolution()
    {
        for (var i = 0; i < resolutionList.Count; i++)
        {
            // The first entry whose width and height match the current screen wins, then the loop
            // stops.
            if (Screen.width == resolutionList[i].width &&
            Screen.height == resolutionList[i].height)
            {
                resolutionIdx = i;
                SetResolution(TG_Static.userSettingsData.FullScreen);
                break;
            }
        }
    }

    public void SetBGMVolume(float value)
    {

        // The += writes the slider first, which fires its listener; the clamped sum then goes to
        // the audio manager as well, so 0.95 plus 0.1 gives 1.05, sent as 1.
        TG_GenericSingelton<TG_AudioManager>.Instance.SetBgmVolume(Mathf.Clamp(bgmContent.sliderValue.value += value, 0, 1));
    }

    public void SetSFXVolume(float value)
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.SetSfxVolume(Mathf.Clamp(sfxContent.sliderValue.value += value, 0, 1));
    }

    public void SetAmbienceVolume(float value)
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.SetAmbienceVolume(Mathf.Clamp(ambienceContent.sliderValue.value += value, 0, 1));
    }

    public void InitFullScreen()
    {
        if (TG_Static.currentPlatform == TG_Static.Platform.SWITCH ||
            TG_Static.currentPlatform == TG_Static.Platform.PS4 ||
            TG_Static.currentPlatform == TG_Static.Platform.XBOXONE ||
            TG_Static.currentPlatform == TG_Static.Platform.ANDROID ||
            TG_Static.currentPlatform == TG_Static.Platform.IOS)
        {
            fullScreenContent.gameObject.SetActive(false);
            return;
        }

        // The chained assignment syncs both the field and the saved setting to the real screen
        // mode.
        isFullScreen = TG_Static.userSettingsData.FullScreen = Screen.fullScreen;
        SetFullScreenValueTerm(isFullScreen);
        // Reapplies the current size with the synced mode.
        Screen.SetResolution(Screen.width, Screen.height, isFullScreen);
        fullScreenContent.InitPlusButton(() => ChangeFullScreen());
        fullScreenContent.InitMinusButton(() => ChangeFullScreen());
    }

    public void OpenGallery()
    {
        // The game state is set to TWEENING before the main menu manager opens the gallery.
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.TWEENING;
        TG_GenericSingelton<TG_MainMenuManager>.Instance.OpenGallery();
    }

	public void RefreshLanguageContentUI()
	{
		// Disabling and re-enabling each object reruns its OnEnable handlers, so the value text
		// and its layout redraw after a language change.
		languageContent.textValue.gameObject.SetActive(false);
		languageContent.textValue.gameObject.SetActive(true);
		languageContent.textRextTransform.gameObject.SetActive(false);
		languageContent.textRextTransform.gameObject.SetActive(true);
	}

}
