/*
 * Drives the panel shown after a brew: it fills in the drink picture, name and hot/cold indicator,
 * enables or hides the serve, trash, latte-art and give-item buttons, and slides the top and
 * bottom button panels on and off screen with DOTween. Clicks are not handled here; each button
 * forwards to a public Action that the owning code assigns. Init has to run before Start, because
 * Start reads the hide distance that Init computes. InitUI also subscribes to controller input
 * changes, so the buttons' animator triggers follow the current input type.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_BrewResultPanelUI : SerializedMonoBehaviour
{
    /// <summary>
    /// Each of these four callbacks is invoked through ?.Invoke, so a click with no handler
    /// assigned does nothing.
    /// </summary>
    [HideInInspector]
    public Action OnServeItButtonClick;
    [HideInInspector]
    public Action OnTrashItButtonClick;
    [HideInInspector]
    public Action OnLatteArtButtonClick;
    [HideInInspector]
    public Action OnGiveItemButtonClick;

    public RectTransform rootPanel;
    public RectTransform topButtonPanel;
    public RectTransform bottomButtonPanel;
    /// <summary>
    /// SetButtonForJoystick walks this array and indexes reverseButtonPanel with the same index, so
    /// both arrays need the same length.
    /// </summary>
    [SerializeField]
    private GameObject[] normalButtonPanel;
    [SerializeField]
    private GameObject[] reverseButtonPanel;

    //Button Trash It
    public TG_TrashItButton currentButtonTrashIt;
    /// <summary>
    /// trashItButton and serveItButton are paired by index in InitUI and
    /// SetInteractableGlassOptionsButton, so both arrays need the same length.
    /// </summary>
    [SerializeField]
    private TG_TrashItButton[] trashItButton;
    [SerializeField]
    private Sprite trashIcon;
    [SerializeField]
    private Sprite trashDecreaseIcon;

    //Button Serve It
    public Button currentButtonServeItButton;
    [SerializeField]
    private Button[] serveItButton;
    [SerializeField]
    public Button giveItemButton;
    [SerializeField]
    private Image giveItemImage;
    //Button Latte Art
    [SerializeField]
    public Button latteArtButton;


    [SerializeField]
    private TG_DrinkImageUI _drinkImageUI;
    [SerializeField]
    private Text drinkNameText;
    [SerializeField]
    private TG_BrewIndicatorUI brewHotColdUI;

    public TG_InventoryItemUI CurrentSelectedInventory;

    private readonly string NORMALJOYSTICK_ANIMATIONNAME = "NormalJoystick";
    private readonly string NORMAL_ANIMATIONNAME = "Normal";

    /// <summary>
    /// Pixels added beyond half the screen height so a hidden panel clears the screen edge
    /// completely.
    /// </summary>
    private const int OFFSET = 10;

    //Digunakan UI slide buttom to top
    private float hideButtonPanelPosition;
    /// <summary>
    /// ShowHideButton uses this as the off-screen distance: the bottom panel goes to minus this
    /// value and the top panel to plus this value.
    /// </summary>
    public float HideButtonPanelPosition
    {
        get
        {
            return hideButtonPanelPosition;
        }
    }

    private TG_ControllerInputManager controllerInputManager;

    public void Init()
    {
        // Screen.height is an int, but dividing by 2f keeps the half pixel; a 1080 px screen gives
        // 540 + 10 = 550, and 1081 px gives 550.5.
        hideButtonPanelPosition = Screen.height / 2f + OFFSET;
        InitUI();
    }

    private void InitUI()
    {
        // Each pass wires serve button i and trash button i, so every copy in the arrays reaches
        // the same callbacks, not only the current ones.
        for (int i = 0; i < serveItButton.Length; i++)
        {
            serveItButton[i].onClick.AddListener(() =>
            {
                OnServeItButtonClick?.Invoke();
            });

            trashItButton[i].AddButtonOnClick(() =>
            {
                OnTrashItButtonClick?.Invoke();
            }, true);
        }

        latteArtButton.onClick.AddListener(() =>
        {
            OnLatteArtButtonClick?.Invoke();
        });

        // giveItemButton may be left unassigned, so it is only wired when present; the other
        // methods guard it the same way.
        if (giveItemButton)
        {
            giveItemButton.onClick.AddListener(() =>
            {
                OnGiveItemButtonClick?.Invoke();
            });
        }

        controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;

        if (controllerInputManager)
        {
            // The new input value is ignored; ChangeUILatteArt reads CurrentTypeControllerState
            // again itself.
            controllerInputManager.InputChangedFunction += (controllerInput) =>
            {
                ChangeUILatteArt();
            };
        }
        // Runs last because ChangeUILatteArt needs controllerInputManager, and
        // SetButtonForJoystick must first choose the current serve and trash buttons.
        SetButtonForJoystick();
    }

    private void Start()
    {
        //Hide top and bottom button panel
        rootPanel.anchoredPosition = new Vector2(rootPanel.rect.width, 0);
        bottomButtonPanel.anchoredPosition = new Vector2(0, -hideButtonPanelPosition);
        topButtonPanel.anchoredPosition = new Vector2(0, hideButtonPanelPosition);
    }

    public void SetUpLatteArtDrinkImage(bool setActive, Texture texture = null)
    {
        _drinkImageUI.SetUpLatteArtDrinkImage(setActive, texture);
    }

    public void SetDrinkNameText(string drinkName)
    {
        drinkNameText.text = drinkName;
    }

    public void SetRemainingTrashText(int remainingTrash, bool withAnimation = false)
    {
        currentButtonTrashIt.SetRemainingTrashText(remainingTrash, withAnimation);
    }

    public void SetActiveRemainingTrashText(bool isActive)
    {
        currentButtonTrashIt.SetActiveRemainingText(isActive);
    }

    private void SetTrashIcon(bool available)
    {
        currentButtonTrashIt.SetImage(available ? trashIcon : trashDecreaseIcon);
    }

    // Fungsi animasi trash / sampah - Trash
    public void PlayAnimationTrash(int trashCounter, IEnumerator enumerator)
    {
        StartCoroutine(DoAnimationTrash(trashCounter, enumerator));
    }
    public IEnumerator DoAnimationTrash(int trashCounter, IEnumerator enumerator)
    {
        // Each step waits for the previous one: first the counter shake, then the caller's
        // coroutine, and the normal trash icon is restored only after both have finished.
        yield return StartCoroutine(DoRemainingTextAnimation(trashCounter));
        yield return StartCoroutine(enumerator);
        currentButtonTrashIt.SetImage(trashIcon);
    }

    public IEnumerator DoRemainingTextAnimation(int trashCounter)
    {
        // The label counts down from 5; with trashCounter 2 the label becomes "x3".
        SetRemainingTrashText(5 - trashCounter, true);
        currentButtonTrashIt.SetImage(trashDecreaseIcon);

        Image trashImage = currentButtonTrashIt.trashImage;
        float localXPos = trashImage.transform.localPosition.x;

        // The shake goes to +5, -5, +10 and -10 around the x captured above, then back to it, at
        // 0.1 s per move, so it lasts 0.5 s in total.
        yield return trashImage.transform.DOLocalMoveX(localXPos + 5, .1f).SetEase(Ease.OutBounce).WaitForCompletion();
        yield return trashImage.transform.DOLocalMoveX(localXPos - 5, .1f).SetEase(Ease.OutBounce).WaitForCompletion();
        yield return trashImage.transform.DOLocalMoveX(localXPos + 10, .1f).SetEase(Ease.OutBounce).WaitForCompletion();
        yield return trashImage.transform.DOLocalMoveX(localXPos - 10, .1f).SetEase(Ease.OutBounce).WaitForCompletion();
        yield return trashImage.transform.DOLocalMoveX(localXPos, .1f).SetEase(Ease.OutBounce).WaitForCompletion();

        yield return new WaitForSeconds(.3f); // Wait for trash remaining text finish
    }

    public void SetDrinkImage(BrewDrinkData brewDrinkData)
    {
        // Hides the leftover give-item image and latte-art picture from the previous drink before
        // the new one is shown.
        SetActiveGiveItem(false);
        SetUpLatteArtDrinkImage(false);

        _drinkImageUI.SetDrinkImage(brewDrinkData);
        SetDrinkNameText(brewDrinkData.DrinkName);

        latteArtButton.gameObject.SetActive(brewDrinkData.CanLatteArt);

        if (brewHotColdUI)
        {
            // Indicator index 0 stands for a hot drink and 1 for a cold one.
            brewHotColdUI.SetBrewIndicator(brewDrinkData.IsHotDrink ? 0 : 1);
        }
    }

    public void ResetDrinkImage()
    {
        _drinkImageUI.ResetDrinkImage();
    }

    // Chat: Fungsi Membuat Buttom Interactable, pada Panel Buttom
    public void SetInteractableGlassOptionsButton(bool value)
    {
        // Toggles every copy of the serve and trash buttons, plus latte art and give item. Use
        // SetActive*Button to change only the current button.
        if (giveItemButton)
        {
            giveItemButton.interactable = value;
        }
        latteArtButton.interactable = value;
        for (int i = 0; i < trashItButton.Length; i++)
        {
            trashItButton[i].Interactable = value;
            serveItButton[i].interactable = value;
        }
    }

    // Chat: Fungsi set active / non active buttom Trash
    public void SetActiveTrashButton(bool setActive, bool hideObject = false)
    {
        // A disabled trash button gets the decrease icon. hideObject defaults to false here,
        // unlike for serve and give item, so by default the button stays visible but inactive.
        SetTrashIcon(setActive);
        SetActiveButton(setActive, hideObject, currentButtonTrashIt.button);
    }

    // Chat: Fungsi set active / non active buttom Give Item
    public void SetActiveGiveItemButton(bool setActive, bool hideObject = true)
    {
        if (giveItemButton)
        {
            SetActiveButton(setActive, hideObject, giveItemButton);
        }
    }

    // Chat: Fungsi set active / non active buttom Serve
    public void SetActiveServeButton(bool setActive, bool hideObject = true)
    {
        SetActiveButton(setActive, hideObject, currentButtonServeItButton);
    }

    private void SetActiveButton(bool setActive, bool hideObject, params Button[] button)
    {
        // enabled stops the Button component from taking clicks and interactable drives its visual
        // state. hideObject also toggles the whole GameObject.
        for (int i = 0; i < button.Length; i++)
        {
            button[i].enabled = setActive;
            button[i].interactable = setActive;
            if (hideObject)
            {
                button[i].gameObject.SetActive(setActive);
            }
        }
    }

    // Chat: Fungsi set active / non active buttom Latte Art
    private void SetUpLatteArtButton(bool setActive)
    {
        // Always hides or shows the button object as well as disabling it.
        SetActiveButton(setActive, true, latteArtButton);
    }

    public void SetActiveGiveItem(bool setActive)
    {
        // Only the image object is toggled; its sprite and CurrentSelectedInventory are left as
        // they are.
        giveItemImage?.gameObject.SetActive(setActive);
    }

    public void SetGiveItemImage(TG_InventoryItemUI inventoryItem)
    {
        // The selection is stored even when giveItemImage is unassigned.
        CurrentSelectedInventory = inventoryItem;

        if (giveItemImage)
        {
            giveItemImage.sprite = inventoryItem.InventoryItem.GiveItemSprite;
            giveItemImage.SetNativeSize();
            // The sprite converts to bool, so the image is shown only when the item provides a
            // sprite; SetNativeSize first sizes the rect to that sprite.
            giveItemImage.gameObject.SetActive(giveItemImage.sprite);
        }
    }

    public void ResetGiveItemImage()
    {
        if (giveItemImage)
        {
            // Only the picture is cleared; CurrentSelectedInventory keeps the last item.
            giveItemImage.sprite = null;
            giveItemImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reset bottom and top button panel (When player in Joystick state, buttok Serve:Trash in the reverse panel
    /// need to return in normal panel)
    /// </summary>
    public void ResetButtonPanelPosition()
    {
        // Snaps the panels to the hidden positions at once, with no tween, the same as Start.
        bottomButtonPanel.anchoredPosition = new Vector2(0, -hideButtonPanelPosition);
        topButtonPanel.anchoredPosition = new Vector2(0, hideButtonPanelPosition);
    }


    // Chat: Set Button Serve, Trash, dan Latte Art menjadi tombol di joystik
    private void SetButtonForJoystick()
    {
        for (int i = 0; i < normalButtonPanel.Length; i++)
        {
            // Shows every normal panel and hides its reverse counterpart with the same index.
            normalButtonPanel[i].gameObject.SetActive(true);
            reverseButtonPanel[i].gameObject.SetActive(false);
        }

        // From here on, the serve and trash calls act on the first entry of each array.
        currentButtonServeItButton = serveItButton[0];
        currentButtonTrashIt = trashItButton[0];

        ChangeUILatteArt();
    }


    // Chat: Setting animation button Trash dan Serve pada controller Joystick
    private void ChangeUILatteArt()
    {
        // Any controller type other than JOYSTICK gets the "Normal" trigger.
        if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            SetNormalAnimationButton(currentButtonTrashIt.button, NORMALJOYSTICK_ANIMATIONNAME);
            SetNormalAnimationButton(currentButtonServeItButton, NORMALJOYSTICK_ANIMATIONNAME);
            if(giveItemButton)
            SetNormalAnimationButton(giveItemButton, NORMALJOYSTICK_ANIMATIONNAME);

            SetNormalAnimationButton(latteArtButton, NORMALJOYSTICK_ANIMATIONNAME);
        }
        else
        {
            SetNormalAnimationButton(currentButtonTrashIt.button, NORMAL_ANIMATIONNAME);
            SetNormalAnimationButton(currentButtonServeItButton, NORMAL_ANIMATIONNAME);
            if (giveItemButton)
                SetNormalAnimationButton(giveItemButton, NORMAL_ANIMATIONNAME);

            SetNormalAnimationButton(latteArtButton, NORMAL_ANIMATIONNAME);
        }
    }

    // Chat: Mengatur normal animasi End sesuai dari inputan Joystick atau Mouse
    private void SetNormalAnimationButton(Button button, string animationName)
    {
        // Replacing the normal trigger changes which animation later normal-state transitions
        // play, and SetTrigger applies it right away.
        button.animationTriggers.normalTrigger = animationName;
        button.animator.SetTrigger(animationName);
    }

    /// <summary>
    /// Show or hide button serve, trash, give, and latte
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowHideButton(bool isShow)
    {
        if(isShow)
        {
            // The WaitForCompletion result is discarded, so this method returns at once and both
            // 0.9 s tweens run in the background.
            bottomButtonPanel.DOAnchorPosY(0, 0.9f).WaitForCompletion();
            topButtonPanel.DOAnchorPosY(0, 0.9f).WaitForCompletion();
        }
        else
        {
            bottomButtonPanel.DOAnchorPosY(-HideButtonPanelPosition, 0.9f).WaitForCompletion();
            topButtonPanel.DOAnchorPosY(HideButtonPanelPosition, 0.9f).WaitForCompletion();
        }
    }


    /// <summary>
    /// Serializable holder pairing two Image references so they appear as one entry in the
    /// Inspector.
    /// </summary>
    [Serializable]
    public class DrinkDecorationImage
    {
        public Image decorationNormalImage;
        public Image decorationTransparantImage;
    }
}
