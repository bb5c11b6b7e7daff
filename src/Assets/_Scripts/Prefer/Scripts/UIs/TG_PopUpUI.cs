using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TG_PopUpUI : MonoBehaviour
{
    /*
    * Set text on pop up title txt
    */
    public Text popUpText;

    /*
    * set button on pop up
    * */
    public Button yesButton;
    public Button noButton;

    /*
    * set group alpha on pop ups that will fade when other show
    * */
    public CanvasGroup popUpCanvasGroup;

    /*
    * Method for change yes button event
    */
    public void SetYesButtonEvent (Action action)
    {
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(() =>
        {
            EventSystem.current.SetSelectedGameObject(null);
            gameObject.SetActive(false);
            action?.Invoke();
        });
    }

    /*
    * Method for change no button event
    */
    public void SetNoButtonEvent(Action action)
    {
        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(() =>
        {
            EventSystem.current.SetSelectedGameObject(null);
            gameObject.SetActive(false);
            action?.Invoke();
        });
    }

    /*
  * Set text when show pop up
  */
    public void SetPopUpTitleText (string text)
    {
        popUpText.text = text;
    }

    public void SetTextTerm(string term)
    {
        popUpText.text = TG_Static.localizer.DirectLocalization(term);
    }
}
