/*
 * Fills the inherited blinking text with the localized skip prompt at start, and refreshes it each
 * time the controller input manager reports an input change.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_PressAnyToSkipBlinkTextUI : TG_BlinkingText
{
    // Start is called before the first frame update
    private void Start()
    {
        TG_GenericSingelton<TG_ControllerInputManager>.Instance.InputChangedFunction += (_) => {
            SetTextLocalization();
        };

        SetTextLocalization();
    }

    public void SetTextLocalization()
    {
        blinkTextArea.text = TG_Static.localizer.GetLocalizationPressAnyTextToSkip();
    }
}
