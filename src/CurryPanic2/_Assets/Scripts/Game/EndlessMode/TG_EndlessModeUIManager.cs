/*
 * Runs the endless-mode screens: the in-game timer and order counts, the mode-select menu, the
 * result panel and the end-run confirmation. The owning game code wires behaviour in through the
 * Init*Button methods, which add listeners that call the given actions. The methods that unlock
 * modes and build navigation should be called in that order, because navigation is built from each
 * button's current interactable state. Coroutines handle the black loading fade, the sliding
 * time-added notice and a delayed button selection for joystick users.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_EndlessModeUIManager : MonoBehaviour
{
    [SerializeField] public GameObject blackPanel;
    [SerializeField] public TG_EndlessModeStatusPanel inGameStatusPanel;
    [SerializeField] Text timerAdedText;
    [SerializeField] RectTransform timerAddedPanel;
    [SerializeField] Text timerText;
    [SerializeField] Text correctOrderText;
    [SerializeField] Text wrongOrderText;
    [SerializeField] Image timerBar;

    [Header("Select Mode UI")]
    [SerializeField] public GameObject otptionsGameModePanel;
    [SerializeField] TG_SelectModeEndlessModeButton freeBrewModeButton;
    [SerializeField] TG_SelectModeEndlessModeButton challengeModeButton;
    [SerializeField] Button backToMainMenuButton;

    [Header("Result UI")]
    [SerializeField] public GameObject resultPanel;
    [SerializeField] Text correctOrderResultText;
    [SerializeField] Text wrongOrderResultText;
    [SerializeField] Button backToSelectModeButton;
    [SerializeField] Button continueNextLevelButton;

    [Header("End Run Options")]
    [SerializeField] Button endRunButton;
    public const string CONFIRM_SELECT_MODE_POPUP = "popUpUI/confirmationSelectModePopUp";

    Coroutine coroutineDoanimationAddTime;

    public void SetTimerText(float timer, bool useStripes = false)
    {
        // For example, 3725.9 seconds gives 1 hour, 2 minutes and 5 seconds, shown as "01:02:05".
        int hours = (int)timer / 3600;
        int minutes = (int)(timer / 60) % 60;
        int seconds = (int)timer % 60;
        if (useStripes)
        {
            // The "00" format does not apply to strings, so this prints "--:--:--".
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", "--", "--", "--");
        }
        else
        {
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
    }

    public void SetCorrectOrder(int correctOrder)
    {
        correctOrderText.text = correctOrder.ToString("00");
    }

    public void SetWrongOrderText(int wrongOrder)
    {
        wrongOrderText.text = wrongOrder.ToString("00");
    }

    public void SetResult(int correctOrder, int wrongOrder)
    {
        // Switches the game state to the result state first, then fills and shows the result
        // panel.
        TG_GameStateManager.Instance.ChangeGameState(TG_GameStateManager.State.ENDLESS_RESULT);
        correctOrderResultText.text = "= " + correctOrder.ToString("00");
        wrongOrderResultText.text = "= " + wrongOrder.ToString("00");
        resultPanel.SetActive(true);
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            SelectBackToSelectModeButton();
        }

        // Adds the correct-order count to the profile's serve-drink statistic under the "Survival"
        // key.
        TG_Static.profileData.AddGameStatisticProgress(TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.SERVE_DRINK, "Survival"), correctOrder);
    }

    public void InitContinueNextLevelButton(Action action)
    {
        // Each call adds another listener, and none are removed here, so wiring twice runs the
        // action twice.
        continueNextLevelButton.onClick.AddListener(delegate ()
        {
            action();
        });
    }

    public void InitBackToSelectModeButton(Action action)
    {
        backToSelectModeButton.onClick.AddListener(delegate ()
        {
            action();
        });
    }

    public void InitFreeBrewModeButton(Action action)
    {
        freeBrewModeButton.AddButtonOnClick(action);
    }

    public void InitChallengeModeButton(Action action)
    {
        challengeModeButton.AddButtonOnClick(action);
    }

    public void InitEndRunButton(Action action)
    {
        endRunButton.onClick.AddListener(delegate ()
        {
            action();
        });
    }

    public void InitBackToMainMenuButton(Action action)
    {
        backToMainMenuButton.onClick.AddListener(delegate ()
        {
            action();
        });
    }

    public void UnlockFreeBrewMode()
    {
        freeBrewModeButton.button.interactable = true;
        freeBrewModeButton.lockPanel.SetActive(false);
    }

    public void UnlockChallengeMode()
    {
        challengeModeButton.button.interactable = true;
        challengeModeButton.lockPanel.SetActive(false);
    }

    public void SetSelectModeNavigation()
    {
        SetChallengeModeButtonNavigation();
        SetFreeBrewModeButtonNavigation();
        SetBacktoMainMenuButtonNavigation();
    }

    /// <summary>
    /// Only an interactable button gets explicit navigation. Left and right both lead to the other
    /// mode button when that one can be used, and down leads to the back button.
    /// </summary>
    private void SetChallengeModeButtonNavigation()
    {
        Navigation navigation = new Navigation();
        if (challengeModeButton.button.interactable)
        {
            navigation.mode = Navigation.Mode.Explicit;
            navigation.selectOnDown = backToMainMenuButton;
            if (freeBrewModeButton.button.interactable)
            {
                navigation.selectOnLeft = freeBrewModeButton.button;
                navigation.selectOnRight = freeBrewModeButton.button;
            }
        }
        else
        {
            navigation.mode = Navigation.Mode.None;
        }
        challengeModeButton.button.navigation = navigation;
    }

    private void SetFreeBrewModeButtonNavigation()
    {
        Navigation navigation = new Navigation();
        if (freeBrewModeButton.button.interactable)
        {
            navigation.mode = Navigation.Mode.Explicit;
            navigation.selectOnDown = backToMainMenuButton;
            if (challengeModeButton.button.interactable)
            {
                navigation.selectOnLeft = challengeModeButton.button;
                navigation.selectOnRight = challengeModeButton.button;
            }
        }
        else
        {
            navigation.mode = Navigation.Mode.None;
        }
        freeBrewModeButton.button.navigation = navigation;
    }

    private void SetBacktoMainMenuButtonNavigation()
    {
        Navigation navigation = new Navigation();

        bool isMainButton = false;
        if (freeBrewModeButton.button.interactable)
        {
            navigation.mode = Navigation.Mode.Explicit;
            navigation.selectOnUp = freeBrewModeButton.button;
            isMainButton = true;
        }
        if (challengeModeButton.button.interactable)
        {
            navigation.mode = Navigation.Mode.Explicit;
            // When both mode buttons are usable, this later assignment wins, so up from the back
            // button goes to the challenge button.
            navigation.selectOnUp = challengeModeButton.button;
            isMainButton = true;
        }

        // With no mode unlocked, the back button is the only target. A joystick user gets it
        // selected straight away.
        if (!isMainButton)
        {
            navigation.mode = Navigation.Mode.None;
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                backToMainMenuButton.Select();
                backToMainMenuButton.OnSelect(null);
            }
        }

        backToMainMenuButton.navigation = navigation;
    }

    public IEnumerator DoLoadingBlackPanel(Action onProgressAction = null, Action onComplate = null)
    {
        Image blackPanelImage = blackPanel.GetComponent<Image>();
        blackPanel.SetActive(true);
        blackPanelImage.color = new Color(0f, 0f, 0f, 0f);
        // Fades to opaque in 0.3 seconds and holds black for 0.3 seconds, so onProgressAction runs
        // while the screen is fully covered.
        yield return blackPanelImage.DOFade(1f, 0.3f).WaitForCompletion();
        yield return new WaitForSeconds(0.3f);
        if (onProgressAction != null)
            onProgressAction();
        yield return blackPanelImage.DOFade(0f, 0.9f).OnComplete(() =>
        {
            blackPanel.SetActive(false);
            // Alpha is set back to opaque after hiding the panel; the next run resets it to
            // transparent before fading in.
            blackPanelImage.color = new Color(0f, 0f, 0f, 1f);
            if (onComplate != null)
                onComplate();
        });
    }

    public void SetTimeAddedNotification(float time)
    {
        // For example, 5 gives "+5s".
        timerAdedText.text = "+" + time.ToString() + "s";
        if (coroutineDoanimationAddTime != null)
        {
            // Restarts the slide animation so that a new time bonus is shown from the beginning
            // rather than overlapping the last one.
            StopCoroutine(coroutineDoanimationAddTime);
            coroutineDoanimationAddTime = null;
        }
        coroutineDoanimationAddTime = StartCoroutine(DoAnimationTimeAddedNotification());
    }

    public void UpdateCountDownBar(float anchorMaxX)
    {
        Vector2 anchorMax = timerBar.rectTransform.anchorMax;
        // anchorMaxX is the bar's fill fraction of its parent. Zeroing the offsets makes the rect
        // follow the anchors exactly, so 0.5 puts its right edge at half the parent's width.
        timerBar.rectTransform.anchorMax = new Vector2(anchorMaxX, anchorMax.y);
        timerBar.rectTransform.offsetMax = new Vector2(0, 0);
        timerBar.rectTransform.offsetMin = new Vector2(0, 0);
    }

    /// <summary>
    /// Selects the first usable choice, in this order: free brew, challenge, then the back button.
    /// </summary>
    public void SelectFreeModeButton()
    {
        if (freeBrewModeButton.button.interactable)
        {
            freeBrewModeButton.SelectButton();
            return;
        }

        if (challengeModeButton.button.interactable)
        {
            challengeModeButton.SelectButton();
            return;
        }

        backToMainMenuButton.Select();
        backToMainMenuButton.OnSelect(null);
    }

    public void SelectBackToSelectModeButton()
    {
        StartCoroutine(DoSelectBackToSelectModeButton());
    }

    IEnumerator DoSelectBackToSelectModeButton()
    {
        // A realtime wait still finishes when the time scale is zero. Calling OnSelect as well
        // shows the selected state right away.
        yield return new WaitForSecondsRealtime(0.1f);
        backToSelectModeButton.Select();
        backToSelectModeButton.OnSelect(null);
    }

    IEnumerator DoAnimationTimeAddedNotification()
    {
        // Kills any running tween on the panel and snaps it back to its start, so restarts begin
        // from the same place.
        timerAddedPanel.DOKill();
        timerAddedPanel.anchoredPosition = new Vector2(0f, 0f);
        // Slides the notice down by its own height, holds it for one second, then slides it back.
        yield return timerAddedPanel.DOAnchorPosY(-timerAddedPanel.rect.height, 0.3f).WaitForCompletion();
        yield return new WaitForSeconds(1f);
        yield return timerAddedPanel.DOAnchorPosY(0f, 0.3f);

    }

    public void HideEndrunButton()
    {
        // Toggles the button's parent object, hiding or showing the whole container.
        endRunButton.transform.parent.gameObject.SetActive(false);
    }

    public void ShowEndrunButton()
    {
        endRunButton.transform.parent.gameObject.SetActive(true);
    }

    public void InitEndRunPopUp(Action yesAction, Action noAction)
    {
        // Opens the confirmation pop-up with the localized select-mode text, routing its yes and
        // no answers to the given actions.
        TG_PopUpManager.Instance.SetPopUpConfirmation(() =>
        {
            yesAction();
        },
        () =>
        {
            noAction();
        }, TG_Static.localizer.DirectLocalization(CONFIRM_SELECT_MODE_POPUP), true, TG_PopUpManager.ConfirmationButton.NO);
    }
}
