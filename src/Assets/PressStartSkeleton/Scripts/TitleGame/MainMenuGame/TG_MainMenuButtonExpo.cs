/*
 * Main menu button for one language. InitButtonExpo wires the click action through the base
 * InitButton and points the I2 Localize component at that language's UI term and font secondary
 * term. It also shows the matching flag from a shared lookup, or hides the flag when none exists.
 * Hovering shows the arrow and plays the hover sound only under joystick input.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class TG_MainMenuButtonExpo : TG_MainMenuButton
{
    private const string EXPOFONT_TERM = "mainMenuExpoFont/";

    private const string EXPOUI_TERM = "mainMenuExpoUI/";

    [SerializeField] private Localize localize;
    [SerializeField] private Text text;
    [SerializeField] private Image flagImage;

    void SetFlagImageSprite(Sprite sprite)
    {
        if (sprite)
        {
            flagImage.sprite = sprite;
            flagImage.gameObject.SetActive(true);
        }
        else
        {
            flagImage.gameObject.SetActive(false);
        }
    }

    void SetLocalizeText(string languageKey)
    {
        // For key "en" this sets the term mainMenuExpoUI/en and the secondary term
        // mainMenuExpoFont/en.
        localize.SetTerm(EXPOUI_TERM + languageKey);
        localize.SecondaryTerm = EXPOFONT_TERM + languageKey;
    }

    public override void MouseHover()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState ==
            TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            TG_GenericSingelton<TG_AudioManager>.Instance.PlayButtonHoverSFX();
        }

        arrowImage.gameObject.SetActive(true);
    }

    public override void MouseUnHover()
    {
        arrowImage.gameObject.SetActive(false);
    }

    public void InitButtonExpo(string languageKey, Action action)
    {
        InitButton(action);
        SetLocalizeText(languageKey);
        Sprite currentImage;
        // A missing key leaves currentImage null, which hides the flag.
        TG_Static.flagImageList.TryGetValue(languageKey, out currentImage);
        SetFlagImageSprite(currentImage);
        // Records the button and arrow local positions only the first time, so re-initialising
        // does not overwrite them.
        if (!initialized)
        {
            buttonPos = button.transform.localPosition;
            arrorwPos = arrowImage.transform.localPosition;
            initialized = true;
        }
    }
}
