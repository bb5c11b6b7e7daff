/*
 * Drives one expandable drink entry in a list: a click toggles its description panel and rotates a
 * triangle arrow to match. Opening runs a coroutine that shows the panel and forces a layout
 * rebuild over the next frames. Closing hides the panel at once.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TG_DrinkItemUI : MonoBehaviour
{
    public Text drinkName;
    public Text drinkIngredients;
    public Text drinkDescription;
    public Button openDescButton;
    public TG_DrinkRecipeCupUI drinkRecipeCupUI;
    public Image triangleImage;
    public Image notificationImage;
    public GameObject drinkDescriptionObject;

    private RectTransform rectTransform;
    private Coroutine doCorutineRefreshSizeFitter;

    public void SetActiveNotification(bool setactive)
    {
        notificationImage.gameObject.SetActive(setactive);
    }

    public bool GetActiveNotification()
    {
        return notificationImage.gameObject.activeSelf;
    }

    /// <summary>
    /// Returns true when the description is being opened and false when it is being closed. The
    /// RectTransform is fetched lazily, on the first click.
    /// </summary>
    public bool OnButtonClick()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        if (drinkDescriptionObject.activeSelf)
        //説明文がある状態でボタンが押された場合
        {
            CloseButtonDescription();
            return false;
        }
        else
        {
            RefreshContentSizeFitter();

            // Rotating to -180 on Z with duration 0 flips the arrow at once.
            // CloseButtonDescription sets it back to 0.
            var euler = new Vector3(0, 0, -180);
            triangleImage.transform.DORotate(euler, 0);
        }
        return true;
    }

    private void RefreshContentSizeFitter()
    {
        // Stops any refresh still in progress, so rapid clicks never leave two coroutines toggling
        // the same panel.
        if (doCorutineRefreshSizeFitter != null)
        {
            StopCoroutine(doCorutineRefreshSizeFitter);
            doCorutineRefreshSizeFitter = null;
        }
        doCorutineRefreshSizeFitter = StartCoroutine(DoRefreshContentSizeFitter());
    }

    private IEnumerator DoRefreshContentSizeFitter()
    {
        // Waits for the end of the frame, then switches the panel on and off. After a second end
        // of frame it shows the panel for good and rebuilds this item's layout immediately, so the
        // entry is sized with the description visible.
        yield return new WaitForEndOfFrame();

        drinkDescriptionObject.SetActive(true);
        drinkDescriptionObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        drinkDescriptionObject.SetActive(true);

        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }

    public void CloseButtonDescription()
    {
        drinkDescriptionObject.SetActive(false);
        var euler = new Vector3(0, 0, 0);
        triangleImage.transform.DORotate(euler, 0);
    }
}
