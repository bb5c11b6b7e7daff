/*
 * Shows one of three pop-up panels: confirmation, load, or load-last-played. The Set and Open
 * methods fill a panel's text, images and (for Set) Yes/No callbacks, then pass it to
 * SetActiveDelay. SetActiveDelay starts a coroutine that activates the panel unseen for one frame,
 * applies its final visibility, switches the game state, and on joystick input selects the
 * requested button. Only one such coroutine runs at a time. The panel last shown and its chosen
 * button are stored, so LastSelectButtonPopUp and InvokeYesButton/InvokeNoButton act on it later.
 */
using System;
using System.Collections;
using InControl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_PopUpManager : TG_GenericSingelton<TG_PopUpManager>
{
    [SerializeField] private TG_PopUpUI popUpConfirmationUI;
    [SerializeField] private TG_PopUpLoadUI popUpLoadUI;
    [SerializeField] private TG_PopUpLoadLastPlayedUI popUpLoadLastPlayedUI;

    /// <summary>
    /// These strings are only compared in DoSetActiveDelay to pick the game state; the
    /// load-last-played panel also uses LOAD_TYPE, so it sets POP_UP_LOAD.
    /// </summary>
    private const string LOAD_TYPE = "LOAD";
    private const string CONFIRMATION_TYPE = "CONFIRMATION";


    public enum ConfirmationButton
    {
        YES,
        NO
    }
    
    /// <summary>
    /// Written only when a panel finishes showing; LastSelectButtonPopUp uses it to focus the same
    /// button again.
    /// </summary>
    public ConfirmationButton lastConfirmationButtonSelected;

    /// <summary>
    /// Stays null until some panel has been shown with setActive true, so the Invoke methods do
    /// nothing before that.
    /// </summary>
    private TG_PopUpUI _lastPopUpUI;

    /// <summary>
    /// Handle of the pending show/hide coroutine, kept so a newer request can stop it.
    /// </summary>
    private Coroutine activeDelayCorutine;

    /// <summary>
    /// Only replaces the title text; Yes/No callbacks set earlier on this panel stay in place.
    /// </summary>
    public void OpenPopUpConfirmationUI(string text, ConfirmationButton confirmationButton = ConfirmationButton.YES)
    {
        popUpConfirmationUI.SetPopUpTitleText(text);
        SetActiveDelay(popUpConfirmationUI, true, CONFIRMATION_TYPE, confirmationButton);
    }
    
    public void OpenPopUpLoadUI(Sprite[] listCharacterAppearing, string titleText, string infoText,
        ConfirmationButton confirmationButton = ConfirmationButton.YES)
    {
        popUpLoadUI.SetPopUpTitleText(titleText);
        popUpLoadUI.SetInfoText(infoText);
        popUpLoadUI.SetCharacterAppearingImage(listCharacterAppearing);
        
        SetActiveDelay(popUpLoadUI, true, LOAD_TYPE, confirmationButton);
    }

    /// <summary>
    /// With showPopUp false the panel still gets the one-frame invisible activation, ends inactive,
    /// and neither the game state nor the stored last panel changes.
    /// </summary>
    public void SetPopUpConfirmation(Action yesButtonAction, Action noButtonAction, string text,
        bool showPopUp = true, ConfirmationButton confirmationButton = ConfirmationButton.YES)
    {
        popUpConfirmationUI.SetYesButtonEvent(yesButtonAction);
        popUpConfirmationUI.SetNoButtonEvent(noButtonAction);
        
        popUpConfirmationUI.SetPopUpTitleText(text);
        
        // setActive after all data insert to UI
        SetActiveDelay(popUpConfirmationUI, showPopUp, CONFIRMATION_TYPE, confirmationButton);
    }

    public void SetPopUpLoad(Action yesButtonAction, Action noButtonAction, Sprite[] listCharacterAppearing,
        string titleText, string infoText, bool showPopUp = true,
        ConfirmationButton confirmationButton = ConfirmationButton.YES)
    {
        popUpLoadUI.SetYesButtonEvent(yesButtonAction);
        popUpLoadUI.SetNoButtonEvent(noButtonAction);
        
        popUpLoadUI.SetPopUpTitleText(titleText);
        popUpLoadUI.SetInfoText(infoText);
        popUpLoadUI.SetCharacterAppearingImage(listCharacterAppearing);
        
        // setActive after all data insert to UI
        SetActiveDelay(popUpLoadUI, showPopUp, LOAD_TYPE, confirmationButton);
    }
    
    public void SetPopUpLoadLastPlayed(Action yesButtonAction, Action noButtonAction, Sprite preview,
        string titleText, string infoText, bool showPopUp = true,
        ConfirmationButton confirmationButton = ConfirmationButton.YES)
    {
        popUpLoadLastPlayedUI.SetYesButtonEvent(yesButtonAction);
        popUpLoadLastPlayedUI.SetNoButtonEvent(noButtonAction);
            
        popUpLoadLastPlayedUI.SetPopUpTitleText(titleText);
        popUpLoadLastPlayedUI.SetInfoText(infoText);
        popUpLoadLastPlayedUI.SetPreviewSaveImage(preview);
            
        // setActive after all data insert to UI
        SetActiveDelay(popUpLoadLastPlayedUI, showPopUp, LOAD_TYPE, confirmationButton);
    }

    public void LastSelectButtonPopUp()
    {
        SelectButtonPopUp(_lastPopUpUI, lastConfirmationButtonSelected);
    }

    public void SelectButtonPopUpConfirmation(ConfirmationButton confirmationButton)
    {
        SelectButtonPopUp(popUpConfirmationUI, confirmationButton);
    }
    
    /// <summary>
    /// Returns early unless the current controller is a joystick, so calls from any caller are
    /// harmless for other input types.
    /// </summary>
    public void SelectButtonPopUp(TG_PopUpUI popUpUI, ConfirmationButton confirmationButton)
    {
        if(TG_ControllerInputManager.Instance.CurrentTypeControllerState != TG_ControllerInputManager.ControllerType.JOYSTICK) return;
        
        switch (confirmationButton)
        {
            case ConfirmationButton.YES:
                popUpUI.yesButton.OnSelect(null);
                popUpUI.yesButton.Select();
                break;
            case ConfirmationButton.NO:
                popUpUI.noButton.OnSelect(null);
                popUpUI.noButton.Select();
                break;
        }
    }
    
    public void InvokeYesButton()
    {
        // The ?. guards only against no panel having been shown yet.
        _lastPopUpUI?.yesButton.InvokeButton();
    }
    public void InvokeNoButton()
    {
        _lastPopUpUI?.noButton.InvokeButton();
    }
    
    private void SetActiveDelay(TG_PopUpUI popUpUI, bool setActive, string type, ConfirmationButton confirmationButton)
    {
        // A request that is still pending is stopped before the new one starts, so with rapid
        // calls only the latest request runs to the end.
        if(activeDelayCorutine != null)
        {
            StopCoroutine(activeDelayCorutine);
            activeDelayCorutine = null;
        }
        activeDelayCorutine = StartCoroutine(DoSetActiveDelay(popUpUI, setActive, type, confirmationButton));
    }
    
    private IEnumerator DoSetActiveDelay(TG_PopUpUI popUpUI, bool setActive, string type, ConfirmationButton confirmationButton)
    {
        // The panel is made active at alpha 0 for one frame, so it is enabled once without being
        // seen, then switched off and made opaque again before its final state is applied.
        popUpUI.popUpCanvasGroup.alpha = 0;
        popUpUI.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        popUpUI.gameObject.SetActive(false);
        popUpUI.popUpCanvasGroup.alpha = 1;
        
        // When setActive is false the coroutine ends here with the panel hidden.
        popUpUI.gameObject.SetActive(setActive);
        if (setActive)
        {
            // The extra frame after changing state comes before button selection; if type matches
            // neither constant, no state is set and selection happens at once.
            if(type == LOAD_TYPE)
            {
                TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.POP_UP_LOAD;
                yield return new WaitForEndOfFrame();
            }
            else if(type == CONFIRMATION_TYPE)
            {
                TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.POP_UP_CONFIRMATION;
                yield return new WaitForEndOfFrame();
            }
            
            if(TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                SelectButtonPopUp(popUpUI, confirmationButton);
            
            // Stored last, only for panels that ended up visible.
            lastConfirmationButtonSelected = confirmationButton;
            _lastPopUpUI = popUpUI;
        }
    }
}
