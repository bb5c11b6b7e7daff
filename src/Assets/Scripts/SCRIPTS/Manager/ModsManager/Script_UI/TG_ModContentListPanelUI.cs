/*
 * Builds and drives one scrollable list of mod items. Each item is created from a prefab, keyed by
 * mod name, and linked to its neighbours through explicit Up/Down navigation that wraps around.
 * Under a joystick, UpdateFunction reads input each frame to move the selection, scroll it into
 * view, reorder items by sibling index, or click every item. The dictionary, the maxUILength
 * counter, selectedButton and state are shared by all methods, and AddModListUI and
 * RemoveModListUI keep the counter in step with the dictionary. Init must run before use, and the
 * owner must call UpdateFunction every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TG_ModContentListPanelUI : MonoBehaviour
{
    /// <summary>
    /// When true, the X button starts reordering and GetModUI reads the child hierarchy directly,
    /// so sibling moves are reflected in the order.
    /// </summary>
    [SerializeField]
    private bool reorderable;
    [SerializeField]
    private TG_ModListItemUI modlistItemUIPrefab;
    [SerializeField]
    private Transform parentContentPanel;
    [SerializeField]
    private Button invokeAllButton;
    /// <summary>
    /// Keyed by ModData.Modname, so a second mod with the same name is never shown.
    /// </summary>
    public Dictionary<string,TG_ModListItemUI> ModListItemUIs
    {
        get { return modListItemUIs; }
        set { modListItemUIs = value; }
    }
    private Dictionary<string,TG_ModListItemUI> modListItemUIs = new Dictionary<string,TG_ModListItemUI>();
    /// <summary>
    /// Count of items added minus items removed; used as the list length for bounds checks instead
    /// of querying the hierarchy.
    /// </summary>
    private int maxUILength;
    public int MaxUILength
    {
        get { return maxUILength; }
        set {  maxUILength = value; }
    }
    /// <summary>
    /// Reordering disables Up/Down selection and tells the owner not to remove items until
    /// EndAdjustingPosition returns to Normal.
    /// </summary>
    public ModUIState state;
    public enum ModUIState
    {
        Normal,
        Reordering
    }
    [SerializeField]
    private ScrollRect myScrollRect;
    /// <summary>
    /// Item that scrolling and reordering act on, kept in step with the EventSystem selection by
    /// ButtonInput, SetFirstSelectedButton and removal.
    /// </summary>
    private TG_ModListItemUI selectedButton;
    public void Init()
    {
        if(invokeAllButton)
            invokeAllButton.onClick.AddListener(InvokeAllButton);

        // If input switches away from the joystick mid-reorder, reordering ends so the list does
        // not stay blurred with its navigation reset.
        TG_ControllerInputManager.Instance.InputChangedFunction += (a)=> 
        {
            if(TG_ControllerInputManager.Instance.CurrentTypeControllerState != TG_ControllerInputManager.ControllerType.JOYSTICK && state == ModUIState.Reordering)
            {
                EndAdjustingPosition();
            }
        };
    }
    public void AddModListUI(ModData modData,bool refreshNavigation,Action onButtonClick)
    {
        // A duplicate mod name is ignored silently, and the counter is not changed.
        if(!ModListItemUIs.ContainsKey(modData.Modname))
        {
            TG_ModListItemUI newModUIButton = Instantiate(modlistItemUIPrefab,parentContentPanel);
            // A new item starts blurred while a joystick is active.
            if(TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                newModUIButton.SetActiveBlurImage(true);

            newModUIButton.gameObject.name = modData.Modname;
            newModUIButton.SetModData(modData,onButtonClick);
            ModListItemUIs.Add(modData.Modname,newModUIButton);
            maxUILength++;

            // Passing false lets a caller add a batch and rebuild navigation once at the end, as
            // TG_ModManagerUI.Init does.
            if(refreshNavigation)
                SetNavigation();
        }
    } 
    public void RemoveModListUI(ModData modData)
    {
        if(ModListItemUIs.ContainsKey(modData.Modname))
        {
            TG_ModListItemUI newModUIButton = ModListItemUIs[modData.Modname];
            ModListItemUIs.Remove(modData.Modname);
            newModUIButton.enabled = false;
            // Neighbours are relinked before Destroy while they still point at this item;
            // maxUILength is decremented only afterwards, so the relink sees a count that still
            // includes the removed item.
            SetNevigationSelectedButtonBeforeDestroy(newModUIButton);
            Destroy(newModUIButton.gameObject);
            
            maxUILength--; 
        }
    }
    public TG_ModListItemUI[] GetModUI()
    {
        // GetComponentsInChildren follows hierarchy order, so the array is top to bottom and
        // includes moves made by MoveSelectedModule; inactive items are excluded.
        if(reorderable)
        {
            return parentContentPanel.GetComponentsInChildren<TG_ModListItemUI>(false);
        }else
        {
            // Dictionary order is unrelated to screen order, so values are sorted by sibling index
            // to get top to bottom.
            return ModListItemUIs.Values.OrderBy(ui => ui.transform.GetSiblingIndex()).ToArray();
        }
    }
    private TG_ModListItemUI GetLastUI()
    {
        // Indexes by the counter, e.g. with 3 items it returns GetModUI()[2].
        if(maxUILength > 0)
            return GetModUI()[maxUILength-1];
        else
            return null;
    }
    /// <summary>
    /// Returns the mod data in on-screen order, which the owner hands to the mods manager as the
    /// load order.
    /// </summary>
    public List<ModData> GetModOrderData()
    {
        TG_ModListItemUI[] modListItemUIs = GetModUI();
        List<ModData> modDatas = new List<ModData>();
        for(int i = 0;i < modListItemUIs.Length;i++)
        {
            modDatas.Add(modListItemUIs[i].ModData);
        }

        return modDatas;
    }
    TG_ControllerInputManager controllerInputManager;
    /// <summary>
    /// Runs once per frame from the owner. Up/Down in Normal accept held-stick repeats, but
    /// Reordering takes fresh presses only, so one press moves an item by one slot.
    /// </summary>
    public void UpdateFunction(float elapsedTime)
    {
        if(controllerInputManager == null)
        {
            controllerInputManager = TG_ControllerInputManager.Instance;
        }

        if(controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            // Scroll-follow also runs during reordering, which keeps the moved item in view.
            ScrollerAdjuster(myScrollRect,selectedButton);
        }

        if(state == ModUIState.Normal && controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if(controllerInputManager.playerActions.Up.WasPressed || controllerInputManager.playerActions.Up.WasRepeated)
            {
                ButtonInput(true);
            }else if(controllerInputManager.playerActions.Down.WasPressed || controllerInputManager.playerActions.Down.WasRepeated)
            {
                ButtonInput();
            }else if(controllerInputManager.playerActions.XButton.WasPressed && reorderable)
            {
                BeginAdjustingPosition();
            }else if(controllerInputManager.playerActions.YButton.WasPressed)
            {
                InvokeAllButton();
            }
        }else if(state == ModUIState.Reordering && controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if(controllerInputManager.playerActions.Up.WasPressed)
            {
                MoveSelectedModule();
            }else if(controllerInputManager.playerActions.Down.WasPressed)
            {
                MoveSelectedModule(false);
            }else if(controllerInputManager.playerActions.XButton.WasPressed)
            {
                EndAdjustingPosition();
            }
        }
    }
    /// <summary>
    /// Eases the scroll so the selected item stays inside the viewport. It works in world y, with
    /// viewport and content edges inset by 10 units. 1 - InverseLerp(contentMax, contentMin, y)
    /// maps content top to 1 and bottom to 0, matching verticalNormalizedPosition. Example: content
    /// 1000 tall, viewport 400, item bottom 100 below viewport bottom: the offset is -0.1,
    /// contentPointLength is 1 - 400/1000 = 0.6, and the scroll target moves by -0.167; each frame
    /// covers 40% of the remaining gap.
    /// </summary>
    protected void ScrollerAdjuster(ScrollRect scrollRect,TG_ModListItemUI selectedButton)
    {
        if(scrollRect && selectedButton != null)
        {
            RectTransform rectTransform = selectedButton.transform as RectTransform;
            float selectButtonMaxPoint = rectTransform.TransformPoint(0f,rectTransform.rect.yMax,0).y;
            float selectButtonMinPoint = rectTransform.TransformPoint(0f,rectTransform.rect.yMin,0).y;

            float viewPortMaxPoint = scrollRect.viewport.TransformPoint(0,scrollRect.viewport.rect.yMax-10,0).y;
            float viewPortMinPoint = scrollRect.viewport.TransformPoint(0,scrollRect.viewport.rect.yMin + 10,0).y;

            float contentMaxPoint = scrollRect.content.TransformPoint(0f,scrollRect.content.rect.yMax-10,0).y;
            float contentMinPoint = scrollRect.content.TransformPoint(0f,scrollRect.content.rect.yMin + 10,0).y;

            float diferentPositionNormalized = 0;

            float newScrollPositionNormalized = scrollRect.verticalNormalizedPosition;

            // The adjustment runs only when the item's pivot, converted to a screen point with no
            // camera, falls inside the content rect.
            if(RectTransformUtility.RectangleContainsScreenPoint(scrollRect.content,RectTransformUtility.WorldToScreenPoint(null,rectTransform.position)))
            {
                if(selectButtonMinPoint < viewPortMinPoint)
                {
                    diferentPositionNormalized = 1 - Mathf.InverseLerp(contentMaxPoint,contentMinPoint,selectButtonMinPoint) - (1 - Mathf.InverseLerp(contentMaxPoint,contentMinPoint,viewPortMinPoint));
                }
                // Checked second, so an item taller than the viewport is aligned by its top edge.
                if(selectButtonMaxPoint > viewPortMaxPoint)
                {
                    diferentPositionNormalized = 1 - Mathf.InverseLerp(contentMaxPoint,contentMinPoint,selectButtonMaxPoint) - (1 - Mathf.InverseLerp(contentMaxPoint,contentMinPoint,viewPortMaxPoint));
                }
                // The scrollable range is content length minus viewport length; dividing turns a
                // content fraction into a scroll fraction.
                float contentPointLength = 1 - (viewPortMaxPoint - viewPortMinPoint) / (contentMaxPoint - contentMinPoint);
                newScrollPositionNormalized += diferentPositionNormalized/contentPointLength;
                scrollRect.verticalNormalizedPosition +=  (newScrollPositionNormalized - scrollRect.verticalNormalizedPosition) * 0.4f;
            }
        }
    }

    /// <summary>
    /// Rebuilds Up/Down links from the current on-screen order with wrap-around. With 3 items, item
    /// 0's Up is item 2 and item 2's Down is item 0; a single item points to itself, and an empty
    /// list is left untouched.
    /// </summary>
    public void SetNavigation()
    {
        TG_ModListItemUI[] modListItemUIs = GetModUI();
        int modListItemUIsLength = modListItemUIs.Length;

        for(int i = 0;i < modListItemUIsLength;i++)
        {
            int next = i+1;
            int before = i-1;

            TG_ModListItemUI modListItemUI = modListItemUIs[i];

            // Starts from default so left/right stay null, leaving only vertical links.
            Navigation newNavigation = default;
            newNavigation.mode = Navigation.Mode.Explicit;

            if(next < modListItemUIs.Length)
            {
                newNavigation.selectOnDown = modListItemUIs[next].Button;
            }else
            {
                newNavigation.selectOnDown = modListItemUIs[0].Button;
            }

            if(before >= 0)
            {
                newNavigation.selectOnUp = modListItemUIs[before].Button;
            }else
            {
                newNavigation.selectOnUp = modListItemUIs[modListItemUIsLength-1].Button;
            }

            modListItemUI.Button.navigation = newNavigation;
        }
    }

    /// <summary>
    /// Does nothing without a selected item; otherwise enters Reordering and blurs every other item
    /// so only the one being moved stands out.
    /// </summary>
    public void BeginAdjustingPosition()
    {
        if(selectedButton != null)
        {
            selectedButton.ResetNavigation();
            state = ModUIState.Reordering;

            SetBlurImageExceptCurrentButton();
        }
    }
    /// <summary>
    /// Moves the selected transform one sibling slot (Up stops at index 0). Navigation links are
    /// left stale until EndAdjustingPosition rebuilds them.
    /// </summary>
    public void MoveSelectedModule(bool moveUp = true)
    {
        if(selectedButton)
        {
            int selectedButtonIndex = selectedButton.transform.GetSiblingIndex();
            int nextSelectedButtonIndex = selectedButtonIndex - 1;
            int beforeSelectedButtonIndex = selectedButtonIndex + 1;
       
            if(moveUp)
            {
                if(nextSelectedButtonIndex >= 0)
                {
                    selectedButton.transform.SetSiblingIndex(nextSelectedButtonIndex);
                }
            }else
            {
                if(beforeSelectedButtonIndex <= maxUILength)
                {
                    selectedButton.transform.SetSiblingIndex(beforeSelectedButtonIndex);
                }
            }
        }
    }
    /// <summary>
    /// SetNavigation re-derives the links from the new sibling order after a reorder.
    /// </summary>
    public void EndAdjustingPosition()
    {
        state = ModUIState.Normal;

        ClearBlurImage();

        SetNavigation();
    }
    /// <summary>
    /// Syncs selectedButton from the EventSystem selection, falls back to the first item when
    /// nothing is selected, then follows the explicit Up or Down link so selectedButton names the
    /// neighbour the move lands on and ScrollerAdjuster follows it.
    /// </summary>
    public void ButtonInput(bool isUp = false)
    {
        GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
        if(selectedObject)
        {
            selectedButton = selectedObject.GetComponent<TG_ModListItemUI>();
        }
        if(selectedButton == null)
        {
            if(maxUILength > 0)
            {
                selectedButton = GetModUI()?[0];
                EventSystem.current.SetSelectedGameObject(selectedButton.gameObject);
            }
        }

        if(selectedButton != null)
        {
            if(isUp){
                selectedButton = selectedButton.Button.navigation.selectOnUp?.gameObject.GetComponent<TG_ModListItemUI>();
            }else
            {
                selectedButton = selectedButton.Button.navigation.selectOnDown?.gameObject.GetComponent<TG_ModListItemUI>();
            }
        }
    }
    /// <summary>
    /// GetModUI returns a new array, so clicks that add or remove items while this loops do not
    /// disturb the iteration.
    /// </summary>
    public void InvokeAllButton()
    {
        TG_ModListItemUI[] modListItemUIs = GetModUI();
        foreach(TG_ModListItemUI modListItemUI in modListItemUIs)
        {
            modListItemUI.Button.onClick.Invoke();
        }
    }
    /// <summary>
    /// Splices the removed item out of the navigation ring and moves the selection to its Up
    /// neighbour. The count still includes the removed item here, so 2 means one item will remain,
    /// and 1 only clears the selection.
    /// </summary>
    public void SetNevigationSelectedButtonBeforeDestroy(TG_ModListItemUI modListItemUI)
    {        
        // The selection is cleared first so the EventSystem does not keep the object that is about
        // to be destroyed.
        EventSystem.current.SetSelectedGameObject(null);
        selectedButton = null;
        
        // Example: ring A,B,C with B removed: A gets Down=C and keeps Up=C, and C gets Up=A and
        // keeps Down=A.
        if(maxUILength >= 3)
        {
            Selectable selectOnUp = null;
            selectOnUp = modListItemUI.Button.navigation.selectOnUp;
            Selectable selectOnDown = null;
            selectOnDown = modListItemUI.Button.navigation.selectOnDown;


            Navigation newSelectOnUpNavigation = default;
            newSelectOnUpNavigation.mode = Navigation.Mode.Explicit;
            newSelectOnUpNavigation.selectOnDown = selectOnDown;
            newSelectOnUpNavigation.selectOnUp = selectOnUp?.navigation.selectOnUp;
            selectOnUp.navigation = newSelectOnUpNavigation;

            Navigation newSelectOnDownNavigation = default;
            newSelectOnDownNavigation.mode = Navigation.Mode.Explicit;
            newSelectOnDownNavigation.selectOnDown = selectOnDown?.navigation.selectOnDown;
            newSelectOnDownNavigation.selectOnUp = selectOnUp;
            selectOnDown.navigation = newSelectOnDownNavigation;

            selectedButton = selectOnUp?.gameObject.GetComponent<TG_ModListItemUI>();
            if(selectedButton && TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                EventSystem.current.SetSelectedGameObject(selectedButton.gameObject);
            }

        }else if(maxUILength == 2)
        {
            // With one item left, it becomes its own Up and Down neighbour.
            Selectable reSelectButtonSelectable = modListItemUI.Button?.navigation.selectOnDown;

            Navigation newNavigation = default;
            newNavigation.mode = Navigation.Mode.Explicit;
            newNavigation.selectOnDown = reSelectButtonSelectable;
            newNavigation.selectOnUp = reSelectButtonSelectable;
            reSelectButtonSelectable.navigation = newNavigation;

            selectedButton = reSelectButtonSelectable.gameObject.GetComponent<TG_ModListItemUI>();
            
            if(selectedButton && TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                EventSystem.current.SetSelectedGameObject(selectedButton.gameObject);
            }
        }
    }
    /// <summary>
    /// Inserts the added item after lastModListItemUI in the wrap-around ring. Example: a lone L
    /// (Up=Down=L) first gets Down=added; added gets Up=L, Down=L; then L is rewritten with
    /// Down=added, Up=added, giving a two-item ring. Without a last item, the added one links to
    /// itself.
    /// </summary>
    public void SetNevigationAfterAddNewButton(TG_ModListItemUI lastModListItemUI,TG_ModListItemUI addedModListItemUI)
    {
        if(lastModListItemUI)
        {
            Selectable selectOnDown = lastModListItemUI.Button.navigation.selectOnDown;

            Selectable lastSelectableButton = lastModListItemUI.Button;

            Navigation newSelectOnDownNavigation = default;
            newSelectOnDownNavigation.mode = Navigation.Mode.Explicit;
            newSelectOnDownNavigation.selectOnDown = addedModListItemUI.Button;
            newSelectOnDownNavigation.selectOnUp = lastSelectableButton.navigation.selectOnUp;
            lastModListItemUI.Button.navigation = newSelectOnDownNavigation;

            Navigation newSelecblabableNavigation= default;
            newSelecblabableNavigation.mode = Navigation.Mode.Explicit;
            newSelecblabableNavigation.selectOnDown = selectOnDown;
            newSelecblabableNavigation.selectOnUp = lastSelectableButton;
            addedModListItemUI.Button.navigation = newSelecblabableNavigation;

            Navigation newSelectOnUpNavigation = default;
            newSelectOnUpNavigation.mode = Navigation.Mode.Explicit;
            newSelectOnUpNavigation.selectOnDown = selectOnDown.navigation.selectOnDown;
            newSelectOnUpNavigation.selectOnUp = addedModListItemUI.Button;
            selectOnDown.navigation = newSelectOnUpNavigation;
        }else
        {
            Navigation newNavigation = default;
            newNavigation.mode = Navigation.Mode.Explicit;
            newNavigation.selectOnDown = addedModListItemUI.Button;
            newNavigation.selectOnUp = addedModListItemUI.Button;
            addedModListItemUI.Button.navigation = newNavigation;
        }
    }
    public void SetFirstSelectedButton()
    {
        if(maxUILength > 0)
        {
            // Selects the top item in on-screen order; an empty list leaves the selection alone.
            selectedButton = GetModUI()?[0];
            EventSystem.current.SetSelectedGameObject(selectedButton.gameObject);
        }
    }
    /// <summary>
    /// Reselects the remembered item when returning to this list, otherwise the first one.
    /// </summary>
    public void SetLastSelectedButton()
    {
        if(selectedButton && maxUILength > 0)
        {
            EventSystem.current.SetSelectedGameObject(selectedButton.gameObject);
        }else
        {
            SetFirstSelectedButton();
        }
    }
    /// <summary>
    /// Blurs everything and then unblurs the exception; the order matters, because the loop would
    /// otherwise re-blur it.
    /// </summary>
    public void SetBlurImage(TG_ModListItemUI exceptionUI = null)
    {
        TG_ModListItemUI[] modListItemUIs = GetModUI();
        foreach(TG_ModListItemUI modListItemUI in modListItemUIs)
        {
            modListItemUI.SetActiveBlurImage(true);
        }
        if(exceptionUI)
        {
            exceptionUI.SetActiveBlurImage(false);
        }
    }
    public void SetBlurImageExceptCurrentButton()
    {
        SetBlurImage(selectedButton);
    }
    public void ClearBlurImage()
    {
        TG_ModListItemUI[] modListItemUIs = GetModUI();
        foreach(TG_ModListItemUI modListItemUI in modListItemUIs)
        {
            modListItemUI.SetActiveBlurImage(false);
        }
    }
}
