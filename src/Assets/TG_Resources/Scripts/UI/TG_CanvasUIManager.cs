/*
 * Switches the game's canvases and in-game button groups, reached through the generic singleton.
 * The mode methods toggle the background and canvases for latte art and glass brew modes. The
 * button methods set interactable at once, fade the CanvasGroup over 0.3 s, and copy the result
 * into the two public flags for other code to read. SetActiveIngameButton covers three groups,
 * while the brew-mode variant leaves the main button group alone.
 */
using DG.Tweening;




using UnityEngine;

using UnityEngine.UI;



public class TG_CanvasUIManager : TG_GenericSingelton<TG_CanvasUIManager>

{

    [SerializeField] private Canvas canvasIngame;

    [SerializeField] private Canvas canvasUI;

    [SerializeField] private Canvas canvasUIGamePause;

    [SerializeField] private Canvas latteArtCanvas;

    [SerializeField] private GameObject inGameBackground;



    [SerializeField] private CanvasGroup ingameButtonUI;

    [SerializeField] private CanvasGroup fastFowardButton;

    [SerializeField] private CanvasGroup autoDialogueButton;

    [SerializeField] private GameObject ingameSystemButtonUI;



    public bool ingameButtonInteractable = true;

    public bool ingameSystemButtonInteractable = true;



    /// <summary>
    /// Turns the background and the three other canvases on or off together, and leaves
    /// latteArtCanvas itself unchanged.
    /// </summary>
    public void SetActiveAnotherCanvasLatteArtMode(bool setactive)

    {

        inGameBackground.SetActive(setactive);

        canvasIngame.enabled = setactive;

        canvasUI.enabled = setactive;

        canvasUIGamePause.enabled = setactive;

    }



    public void SetActiveAnotherCanvasGlassBrewMode(bool setactive)

    {

        inGameBackground.SetActive(setactive);

    }



    public void SetActiveIngameButtonBrewMode(bool setactive)

    {

        SetActiveFastFowardButton(setactive);

        SetActiveAutoDialogueButton(setactive);

    }



    public void SetActiveIngameButton(bool setactive)

    {        

        SetActiveIngameButtonUIGlassMode(setactive);

        SetActiveFastFowardButton(setactive);

        SetActiveAutoDialogueButton(setactive);

    }



    /// <summary>
    /// Does nothing when the group is unassigned. Hiding moves the button to local Y 1000 in zero
    /// time, then fades it out over 0.3 s. Showing first restores its position through
    /// TG_FastFowardButton.ResetPosition, when that component is present, and then fades it in.
    /// </summary>
    public void SetActiveFastFowardButton(bool setactive)

    {

        if (fastFowardButton != null)

        {

            fastFowardButton.interactable = setactive;



            if (setactive)

            {

                fastFowardButton.GetComponent<TG_FastFowardButton>()?.ResetPosition();

                fastFowardButton.DOFade(1f, 0.3f);

            }

            else

            {

                fastFowardButton.transform.DOLocalMoveY(1000, 0f);

                fastFowardButton.DOFade(0f, 0.3f);

            }

        }

    }



    /// <summary>
    /// Follows the same show and hide steps as SetActiveFastFowardButton, but uses
    /// TG_AutoDialogueButton to restore the position.
    /// </summary>
    public void SetActiveAutoDialogueButton(bool setactive)

    {

        if (autoDialogueButton != null)

        {

            autoDialogueButton.interactable = setactive;



            if (setactive)

            {

                autoDialogueButton.GetComponent<TG_AutoDialogueButton>()?.ResetPosition();

                autoDialogueButton.DOFade(1f, 0.3f);

            }

            else

            {

                autoDialogueButton.transform.DOLocalMoveY(1000, 0f);

                autoDialogueButton.DOFade(0f, 0.3f);

            }

        }

    }



    public void SetActiveIngameSystemButton(bool setactive)

    {

        if (ingameSystemButtonUI == null)

            return;



        ingameSystemButtonUI.SetActive(setactive);

        ingameSystemButtonInteractable = setactive;

    }



    /// <summary>
    /// Unlike the other button methods this has no null guard, so ingameButtonUI must be assigned.
    /// </summary>
    public void SetActiveIngameButtonUIGlassMode(bool setactive)

    {

        ingameButtonUI.interactable = setactive;

        ingameButtonInteractable = setactive;



        if (setactive)

            ingameButtonUI.DOFade(1f, 0.3f);

        else

            ingameButtonUI.DOFade(0f, 0.3f);

    }

}
