/*
 * Holds at most one inventory item UI. With an item it shows the item plus the discard and proceed
 * buttons; when empty it shows only a back button. Button clicks are forwarded to the public
 * Action fields that the tray's owner assigns. SetUpUI shows the tray with its stored item, adds
 * an overlay while it is empty, and slides it in. The focus and invoke helpers pick whichever
 * button fits the current state.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// The tray an item is put on to give it while brewing: the item on it and its back, discard and proceed buttons.
public class TG_InventoryDropItemUI : MonoBehaviour
{
    public Action OnBackButtonOnclickEvent;
    public Action OnDiscardButtonOnclickEvent;
    public Action OnProceedButtonClickEvent;

    [SerializeField] private Image itemImage;
    [SerializeField] private GameObject overlayPanel;
    [SerializeField] private GameObject focusFrame;
    [SerializeField] private Button backButton;
    [SerializeField] private Button discardButton;
    [SerializeField] private Button proceedButton;

    private TG_InventoryItemUI currentInventoryItem;

    public RectTransform rectTransform => (RectTransform)transform;

    private void Awake()
    {
        // The lambdas read the Action fields at click time, so handlers assigned after Awake are
        // still called.
        backButton.onClick.AddListener(() => OnBackButtonOnclickEvent?.Invoke());
        discardButton.onClick.AddListener(() => OnDiscardButtonOnclickEvent?.Invoke());
        proceedButton.onClick.AddListener(() => OnProceedButtonClickEvent?.Invoke());
    }

    public TG_InventoryItemUI GetCurrentInventoryItem()
    {
        return currentInventoryItem;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetItem(TG_InventoryItemUI inventoryItemUI, bool setCurrentItem)
    {
        // With setCurrentItem false, the stored item is kept and only the display is refreshed;
        // passing null with true empties the tray.
        if (setCurrentItem)
        {
            currentInventoryItem = inventoryItemUI;
        }
        // Uses Unity's object-to-bool conversion, so a destroyed item UI also counts as no item.
        bool hasItem = currentInventoryItem;
        itemImage.sprite = hasItem ? currentInventoryItem.InventoryItem.ItemSprite : null;
        itemImage.gameObject.SetActive(hasItem);
        discardButton.gameObject.SetActive(hasItem);
        proceedButton.gameObject.SetActive(hasItem);
        backButton.gameObject.SetActive(!hasItem);
    }

    public void SetActiveOverlayPanel(bool active)
    {
        overlayPanel.SetActive(active);
    }

    // The tray shows only when the drawer opens while a drink waits to be served.
    public void SetUpUI(bool onBrewEvent)
    {
        SetActive(onBrewEvent);
        if (onBrewEvent)
        {
            SetItem(currentInventoryItem, false);
            // The overlay covers the tray only while it holds no item.
            SetActiveOverlayPanel(!currentInventoryItem);
            rectTransform.DOAnchorPosY(0, 0.3f);
        }
    }

    public void SetFocusOnTray(bool focus)
    {
        focusFrame.SetActive(focus);
        if (focus)
        {
            (currentInventoryItem ? proceedButton : backButton).Select();
        }
    }

    public void ResetUIFocusToKeyboardMouse()
    {
        focusFrame.SetActive(false);
    }

    public void InvokeProceedButton()
    {
        // Proceed is shown only while the tray holds an item, so on an empty tray this does
        // nothing.
        if (proceedButton.gameObject.activeInHierarchy)
        {
            proceedButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Discards when an item is held, otherwise acts as back.
    /// </summary>
    public void InvokeDiscardBackButton()
    {
        (currentInventoryItem ? discardButton : backButton).onClick.Invoke();
    }
}
