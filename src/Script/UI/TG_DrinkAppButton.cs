/*
 * Drives one ingredient button in the drink app. It can swap the button's sprite and show or hide
 * a notification badge. It also toggles a "selected" look, which enlarges the button and changes
 * its highlight colour. Init must run first, because it records the starting size and colour block
 * that later calls scale from and restore.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_DrinkAppButton : MonoBehaviour
{
    [SerializeField]
    public Button button;

    [SerializeField]
    public RectTransform rectTransform;

    [SerializeField]
    public TG_Static.Ingredients type;

    [SerializeField]
    public Image notificationImage;

    private Color defaultHiglightedColor;
    private Color whiteColor;
    private ColorBlock colorBlock;
    private Rect defaultRectTransform;

    /// <summary>
    /// Fills in a missing Button or RectTransform from this GameObject, then caches the base rect
    /// and highlight colour. SelectedButton and DeselectedButton depend on these cached values.
    /// </summary>
    public void Init()
    {
        if (button == null)
        {
            button = gameObject.GetComponent<Button>();
        }
        if (rectTransform == null)
        {
            rectTransform = gameObject.GetComponent<RectTransform>();
        }
        defaultRectTransform = rectTransform.rect;
        colorBlock = button.colors;
        defaultHiglightedColor = colorBlock.highlightedColor;
        whiteColor = new Color(255, 255, 255);
    }

    public void ChangeButtonSprite(Sprite sprite)
    {
        button.image.sprite = sprite;
    }

    public void SetActiveNotification(bool setactive)
    {
        notificationImage.gameObject.SetActive(setactive);
    }

    public bool GetActiveNotification()
    {
        return notificationImage.gameObject.activeSelf;
    }

    public void SelectedButton()
    {
        // Resizes to 115% of the size cached in Init, with no animation because the duration is 0.
        // For example, 200x100 becomes 230x115. The size is computed from the cached rect, so
        // calling this twice does not make the button grow further.
        rectTransform.DOSizeDelta(new Vector2(defaultRectTransform.width + defaultRectTransform.width * 0.15f, defaultRectTransform.height + defaultRectTransform.height * 0.15f), 0);
        colorBlock.highlightedColor = whiteColor;
        button.colors = colorBlock;
        // With a joystick, the EventSystem's current selection is cleared after highlighting.
        if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
    }

    public void DeselectedButton()
    {
        // Restores the exact size captured by Init, undoing the 115% scale.
        rectTransform.DOSizeDelta(new Vector2(defaultRectTransform.width, defaultRectTransform.height), 0);
        colorBlock.highlightedColor = defaultHiglightedColor;
        button.colors = colorBlock;
    }
}
