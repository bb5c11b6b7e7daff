/*
 * Base class for the phone's apps, built around a stack of open panels. OpenItem pushes a panel
 * with the game state it needs and an optional back action, and slides it in when it is not the
 * first. BackButton pops the top panel, slides it out if others remain, and restores the state of
 * the new top. When the last panel is popped, Close hides it and returns the game to the phone
 * home. Derived apps override Init, UpdateFunction and CheckNotification. They also use the scroll
 * helper and the notification badge setters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System;
using InControl;
using UnityEngine.EventSystems;

public class TG_SmartPhoneApps : MonoBehaviour
{
    //---------- Start Input Manager ---------------//
    protected TG_ControllerInputManager controllerInputManager;
    //---------- End Input Manager ---------------//

    //---------- Start Game State Manager ---------------//
    protected TG_GameStateManager gameStateManager;
    //---------- End Game State Manager ---------------//


    //---------- Start Back Button ---------------//
    public Action BackToHomeAction;


    /// <summary>
    /// One entry of the panel stack: the panel, its RectTransform used for slide tweens, the
    /// controller state to restore when it is on top, and the action run once it is popped.
    /// </summary>
    [Serializable]
    public class HistoryBackButtonData
    {
        public GameObject gameObjectPanel;
        public RectTransform rectTransform;
        public TG_GameStateManager.State state;
        public Action backButtonAction;

        public HistoryBackButtonData()
        {

        }

        /// <summary>
        /// The RectTransform is read from the panel here, so gameObjectPanel must not be null and
        /// should carry a RectTransform for the slide tweens to work.
        /// </summary>
        public HistoryBackButtonData(GameObject gameObjectPanel, TG_GameStateManager.State state , Action backButtonAction)
        {
            this.gameObjectPanel = gameObjectPanel;
            this.rectTransform = gameObjectPanel.GetComponent<RectTransform>();
            this.state = state;
            this.backButtonAction = backButtonAction;
        }
    }
    /// <summary>
    /// The top of the stack is the last element; index 0 is the app's root panel pushed by Open.
    /// </summary>
    [Header("HISTORY BACK BUTTONS")]
    [SerializeField]
    public List<HistoryBackButtonData> historyBackButton = new List<HistoryBackButtonData>();

    //---------- End Back Button ---------------//

    //---------- Start Notification  ---------------//
    [SerializeField]
    private TG_NotificationUI _notificationUI;
    /// <summary>
    /// Shown as the text of the main badge by SetNotification; derived apps set it.
    /// </summary>
    protected int newNotificationCounter;

    [SerializeField]
    private TG_NotificationUI _notificationUI_post;

    [SerializeField]
    private TG_NotificationUI _notificationUI_tag;

    [SerializeField]
    private TG_NotificationUI _notificationUI_friend;

    [SerializeField]
    private TG_NotificationUI _notificationUI_recipe;

    [SerializeField]
    private TG_NotificationUI _notificationUI_music;

    public int NewNotificationCounter { get { return newNotificationCounter; } }

    //---------- End Notification  ---------------//

    [SerializeField]
    public Sprite splashScreenLogo;

    public Color splashScreenColor;

    public TG_GameStateManager.State previousState;

    public virtual void Init()
    {
        
    }

    /// <summary>
    /// Reads the last entry, so the stack must hold at least one panel or the indexer throws.
    /// </summary>
    public virtual void SwitchToPhone()
    {
        EventSystem.current.SetSelectedGameObject(null);
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(historyBackButton[historyBackButton.Count - 1].state);
    }

    /// <summary>
    /// Tab closes the whole phone from any app; the result is always true in this base version.
    /// </summary>
    public virtual bool UpdateFunction(float elapsedTime)
    {
        if (InputUtils.GetKeyDownLegacy(KeyCode.Tab))
        {
            TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.CloseSmartPhone(true);
        }

        return true;
    }

    /// <summary>
    /// If the app was opened before and its stack is still filled, the same panels are shown again
    /// and the top panel's state comes back. Otherwise the app's root object is pushed as the first
    /// panel, with BackToHomeAction as its back action. onComplete runs right away, not after any
    /// tween.
    /// </summary>
    public virtual void Open(TG_GameStateManager.State state , Action onComplete = null)
    {
        int historyBackButtonLastIndex = historyBackButton.Count;

        if (historyBackButtonLastIndex >= 1)
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(historyBackButton[historyBackButtonLastIndex-1].state);
        }
        else
        {
            OpenItem(gameObject, state , BackToHomeAction);
            transform.SetAsLastSibling();
        }

        if(onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Only hides the panel; removing it from the stack is left to the caller.
    /// </summary>
    public virtual void Close(HistoryBackButtonData historyBackButtonData)
    {
        historyBackButtonData.gameObjectPanel.SetActive(false);
        ChangeGameState(GameState.SMART_PHONE_HOME);
    }


    /// <summary>
    /// Ignored while the controller can't take input. This also blocks repeated presses while a
    /// slide tween runs.
    /// </summary>
    public virtual void BackButton()
    {
        if (!TG_GenericSingelton<TG_ControllerInputManager>.Instance.IsControllerCanReceiveInput())
        {
            return;
        }

        EventSystem.current.SetSelectedGameObject(null);

        // TWEENING holds the controller state during the slide; with an empty stack nothing else
        // happens after this switch.
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);


        int historyBackButtonLastIndex = historyBackButton.Count - 1;

        if (historyBackButtonLastIndex >= 0)
        {
            var currentHistoryBackButtonData = historyBackButton[historyBackButtonLastIndex];

            // With two or more panels, the top one slides right by its own width over 0.2 s. When
            // the slide finishes it is hidden and removed, the panel under it restores its state,
            // and then the popped entry's action runs.
            if (historyBackButtonLastIndex >= 1)
            {
                currentHistoryBackButtonData.rectTransform.DOLocalMoveX(currentHistoryBackButtonData.rectTransform.rect.width , 0.2f).OnComplete(() => {

                    int tempBackButtonCounter = historyBackButtonLastIndex;
                    historyBackButton[tempBackButtonCounter].gameObjectPanel.SetActive(false);
                    historyBackButton.RemoveAt(tempBackButtonCounter);

                    // Checked again because the index came from the list before the tween; here
                    // the panel under the popped one is restored.
                    if(tempBackButtonCounter - 1 >= 0)
                    {
                        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(historyBackButton[historyBackButtonLastIndex - 1].state);
                    }

                    currentHistoryBackButtonData.backButtonAction?.Invoke();

                });

            }
            else
            {
                // The last panel (the app's root) closes without animation and the game switches
                // to SMART_PHONE_HOME; the pushed state is not restored.
                Close(historyBackButton[historyBackButtonLastIndex]);
                historyBackButton.RemoveAt(historyBackButtonLastIndex);

                currentHistoryBackButtonData.backButtonAction?.Invoke();
            }



        }
    }

    /// <summary>
    /// Pushes a panel onto the stack. It returns without pushing while the controller can't take
    /// input, and in that case the panel is not shown.
    /// </summary>
    public void OpenItem(GameObject gameObject , TG_GameStateManager.State state , Action onBackAction = null)
    {
        if (!TG_GenericSingelton<TG_ControllerInputManager>.Instance.IsControllerCanReceiveInput())
        {
            return;
        }


        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.TWEENING);


        var currentHistoryBackButtonData = new HistoryBackButtonData(gameObject, state, onBackAction);

        int historyBackButtonCount = historyBackButton.Count;

        // Any panel after the first is first put off-screen to the right (a zero-length tween by
        // its width). It is then shown and slides to x = 0 over 0.4 s, and only then is its state
        // applied. The first panel appears at once.
        if (historyBackButtonCount >= 1)
        {
            var lastHistoryBackButtonData = currentHistoryBackButtonData;

            lastHistoryBackButtonData.rectTransform.DOLocalMoveX(lastHistoryBackButtonData.rectTransform.rect.width, 0).OnComplete(() =>
            {
                gameObject.SetActive(true);

                lastHistoryBackButtonData.rectTransform.DOLocalMoveX(0, 0.4f).OnComplete(() =>
                {
                    TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(state);
                });
            });


        }
        else
        {
            gameObject.SetActive(true);
            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(state);
        }

       

        // Added before the tween ends, so BackButton sees the new panel as the top even mid-slide.
        historyBackButton.Add(currentHistoryBackButtonData);
    }

    /// <summary>
    /// Scrolls so that the selected button stays inside the viewport during controller navigation;
    /// it does nothing with a missing ScrollRect or no selection.
    /// </summary>
    protected void ScrollerAdjuster(ScrollRect scrollRect, GameObject selectedButton)
    {
        if (!scrollRect || selectedButton == null)
            return;

        RectTransform currentSelectedButtonTransform = selectedButton.transform as RectTransform;
        float selectedButtonMaxY = currentSelectedButtonTransform.TransformPoint(0f, currentSelectedButtonTransform.rect.yMax, 0f).y;
        float selectedButtonMinY = currentSelectedButtonTransform.TransformPoint(0f, currentSelectedButtonTransform.rect.yMin, 0f).y;
        // Viewport and content edges are inset by 10 units, so a button counts as off-view
        // slightly before it truly leaves.
        float viewportScreenMaxY = scrollRect.viewport.TransformPoint(0f, scrollRect.viewport.rect.yMax - 10f, 0f).y;
        float viewportScreenMinY = scrollRect.viewport.TransformPoint(0f, scrollRect.viewport.rect.yMin + 10f, 0f).y;
        float contentScreenMaxY = scrollRect.content.TransformPoint(0f, scrollRect.content.rect.yMax - 10f, 0f).y;
        float contentScreenMinY = scrollRect.content.TransformPoint(0f, scrollRect.content.rect.yMin + 10f, 0f).y;

        float moveScrollAmount = 0f;
        float scrollValue = scrollRect.verticalNormalizedPosition;

        // Acts only when the button's pivot lies within the content's screen rectangle (null
        // camera, so screen-space overlay).
        if (RectTransformUtility.RectangleContainsScreenPoint(scrollRect.content, RectTransformUtility.WorldToScreenPoint(null, currentSelectedButtonTransform.position)))
        {
            if (selectedButtonMinY < viewportScreenMinY)
            {
                // InverseLerp from content top to bottom gives 0 at the top, so 1 minus it is a
                // normalised position with 1 at the top, like verticalNormalizedPosition. Example:
                // with a content span of 1000 and the button bottom 60 below the viewport bottom,
                // this gives −0.06.
                moveScrollAmount = 1 - Mathf.InverseLerp(contentScreenMaxY, contentScreenMinY, selectedButtonMinY) - (1 - Mathf.InverseLerp(contentScreenMaxY, contentScreenMinY, viewportScreenMinY));
            }

            // When a button is taller than the viewport, both tests hold and this top-edge result
            // replaces the bottom one.
            if (selectedButtonMaxY > viewportScreenMaxY)
            {
                moveScrollAmount = 1 - Mathf.InverseLerp(contentScreenMaxY, contentScreenMinY, selectedButtonMaxY) - (1 - Mathf.InverseLerp(contentScreenMaxY, contentScreenMinY, viewportScreenMaxY));
            }

            // The part of the content that can be scrolled. Example: viewport 400 over content
            // 1000 gives 0.6, so −0.06 / 0.6 = −0.1 of scroll range.
            float heightValueOfScroll = 1 - ((viewportScreenMaxY - viewportScreenMinY) / (contentScreenMaxY - contentScreenMinY));

            scrollValue = scrollValue + (moveScrollAmount / heightValueOfScroll);
            // Moves only 40% of the way to the target each call, so calling this every frame eases
            // the scroll; in the example, −0.04 now.
            scrollRect.verticalNormalizedPosition += ((scrollValue - scrollRect.verticalNormalizedPosition) * 0.4f);
        }
    }

    /// <summary>
    /// Sends the state to the endless-mode manager in that scene and to the game manager elsewhere,
    /// skipping either when no instance exists.
    /// </summary>
    public void ChangeGameState(GameState state)
    {
        if(TG_Static.currentScene == "EndlessModeScene")
        {
            if (TG_GenericSingelton<TG_EndlessModeManager>.Instance)
            {
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.ChangeInGameState(state);
            }

        }
        else
        {
            if (TG_GenericSingelton<TG_GameManager>.Instance)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.ChangeGameState(state);
            }
        }
    }
    public virtual bool CheckNotification() { return false; }

    /// <summary>
    /// The main badge shows newNotificationCounter; it is skipped when no badge is assigned.
    /// </summary>
    protected void SetNotification(bool setActive)
    {
        if (!_notificationUI)
        {
            return;
        }
        
        if(setActive)
        {
            _notificationUI.EnableNotification(NewNotificationCounter.ToString());
        }
        else
        {
            _notificationUI.DisableNotification();
        }
    }

    /// <summary>
    /// With setActive true, a negative counter leaves the badge as it is. So the default of −1 from
    /// the wrappers below enables nothing, while false always disables the badge.
    /// </summary>
    void SetNotifications(bool setActive, TG_NotificationUI ui, int counter)
    {
        if (!ui)
        {
            return;
        }

        if (setActive)
        {
            if (counter >= 0)
            {
                ui.EnableNotification(counter.ToString());
            }
        }
        else
        {
            ui.DisableNotification();
        }
    }

    /// <summary>
    /// Each wrapper passes a fixed per-category badge to SetNotifications; callers must pass a
    /// counter of 0 or more to show it.
    /// </summary>
    protected void SetNotificationPost(bool setActive, int counter = -1)
    {
        SetNotifications(setActive, this._notificationUI_post, counter);
    }
    protected void SetNotificationTag(bool setActive, int counter = -1)
    {
        SetNotifications(setActive, this._notificationUI_tag, counter);
    }

    protected void SetNotificationFriend(bool setActive, int counter = -1)
    {
        SetNotifications(setActive, this._notificationUI_friend, counter);
    }

    protected void SetNotificationRecipe(bool setActive, int counter = -1)
    {
        SetNotifications(setActive, this._notificationUI_recipe, counter);
    }

    protected void SetNotificationMusic(bool setActive, int counter = -1)
    {
        SetNotifications(setActive, this._notificationUI_music, counter);
    }
}
