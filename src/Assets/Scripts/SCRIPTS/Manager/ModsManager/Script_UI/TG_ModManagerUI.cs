/*
 * Opens and closes the mod manager screen, which pairs a list of all mods with a list of active
 * mods. Clicking an item in the all-mods list adds it to the active list, and clicking an active
 * item removes it unless that list is reordering. The first Open builds both lists through Init;
 * later Opens only refresh navigation. Update forwards frames to two delegates: ControllerHandle
 * for close and tab switching, and the focused list's UpdateFunction. Close clears both delegates,
 * sends the active list's order to the mods manager, saves, and fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TG_ModManagerUI : MonoBehaviour
{
    [SerializeField]
    private GameObject canvas;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private TG_ModContentListPanelUI allModListUI;
    [SerializeField]
    private TG_ModContentListPanelUI currentActiveModListUI;
    [SerializeField]
    private Image blackCoverPanel;
    [SerializeField]
    private GameObject informationControllerPanel;
    /// <summary>
    /// The list receiving joystick input; its UpdateFunction is the one installed in
    /// tabContentUpdateFunction.
    /// </summary>
    [HideInInspector]
    public TG_ModContentListPanelUI lastUITabActive;
    private bool initComplete;
    
    public void Init()
    {
        if(controllerInputManager == null)
        {
            controllerInputManager = TG_ControllerInputManager.Instance;
        }
        
        List<ModData> allModDatas = TG_ModsManager.Instance.GetAllModDatas();
        for(int i = 0;i < allModDatas.Count;i++)
        {
            // The copy gives each lambda its own index; a for loop variable is shared, so without
            // the copy every closure would read its final value.
            int x = i;
            // Navigation is built once after the loop instead of per item.
            allModListUI.AddModListUI(allModDatas[x],false,()=>
            {
                AddModToCurrentActiveModList(allModDatas[x]);
            });
        }
        allModListUI.SetNavigation();


        List<ModData> currentActiveModDatas = TG_ModsManager.Instance.GetCurrentActiveModDatas();
        for(int i = 0;i < currentActiveModDatas.Count;i++)
        {
            int x = i;
            currentActiveModListUI.AddModListUI(currentActiveModDatas[x],false,()=>
            {
                RemoveModFromCurrentActiveModList(currentActiveModDatas[x]);
            });
        }
        currentActiveModListUI.SetNavigation();

        closeButton.onClick.AddListener(Close);

        allModListUI.Init();
        currentActiveModListUI.Init();

        // The blur and controller-help panel are re-applied whenever the input device type
        // changes.
        TG_ControllerInputManager.Instance.InputChangedFunction += (a)=>ChangeUI();
        
        ChangeUI();

        StartCoroutine(RefreshControllerInfoText());
        initComplete = true;
    }
    /// <summary>
    /// Both delegates are null while the screen is closed, so Update does nothing then.
    /// </summary>
    protected UpdateFunction updateFunction;
    protected UpdateFunction tabContentUpdateFunction;
    protected delegate void UpdateFunction(float elapsedTime);
    private void Update() {
        updateFunction?.Invoke(Time.deltaTime);
        tabContentUpdateFunction?.Invoke(Time.deltaTime);
    }
    public void Open()
    {
        // The game state stays TWEENING during the half-second fade and becomes MOD_MENU only in
        // the fade's completion callback, which also makes the first joystick selection.
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
        blackCoverPanel.gameObject.SetActive(true);
        canvas.SetActive(true);
        if(!initComplete)
        {
            Init();
        }else
        {
            Refresh();
        }
        blackCoverPanel.DOFade(0,0.5f).SetEase(Ease.Linear).OnComplete(()=>
        {
            blackCoverPanel.gameObject.SetActive(false);
            if(TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                allModListUI.SetFirstSelectedButton();
            }
            TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.MOD_MENU;
        });

        // Each opening starts focused on the all-mods list.
        lastUITabActive = allModListUI;
        if(TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            allModListUI.ClearBlurImage();
            currentActiveModListUI.SetBlurImage();
        }

        updateFunction = ControllerHandle;
        tabContentUpdateFunction = lastUITabActive.UpdateFunction;
    }
    public void Close()
    {
        updateFunction = null;
        tabContentUpdateFunction = null;
        // The on-screen order of the active list becomes the mod load order, and it is saved
        // before leaving.
        LoadCurrentActiveMod();
        EventSystem.current.SetSelectedGameObject(null);
        TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.TWEENING;
        TG_MainMenuManager.Instance.BackToMainMenu();
        blackCoverPanel.gameObject.SetActive(true);
        // new Color() is transparent black, so the fade goes from clear to opaque before the
        // canvas is hidden.
        blackCoverPanel.color = new Color();
        blackCoverPanel.DOFade(1,0.5f).SetEase(Ease.Linear).OnComplete(()=>
        {
            canvas.SetActive(false);
        });
    }
    private void LoadCurrentActiveMod()
    {
        TG_ModsManager.Instance.RefreshMod(currentActiveModListUI.GetModOrderData());
        TG_MainMenuManager.Instance.optionMainMenuManager.InitLanguage();
        TG_SaveLoadModManager.SaveModSettingData();
    }
    private void Refresh()
    {
        StartCoroutine(RefreshControllerInfoText());

        allModListUI.SetNavigation();
        currentActiveModListUI.SetNavigation();
    }
    private void AddModToCurrentActiveModList(ModData modData)
    {
        currentActiveModListUI.AddModListUI(modData,true,()=>
        {
            RemoveModFromCurrentActiveModList(modData);
        });
    }
    private void RemoveModFromCurrentActiveModList(ModData modData)
    {
        // Removal is refused while the active list is reordering, so the item being moved is not
        // destroyed.
        if(currentActiveModListUI.state == TG_ModContentListPanelUI.ModUIState.Normal)
        {
            currentActiveModListUI.RemoveModListUI(modData);
        }
    }
    private TG_ControllerInputManager controllerInputManager;

    /// <summary>
    /// Screen-level buttons are read only while the focused list is in Normal, so B, LB and RB
    /// cannot interrupt a reorder. RB switches only when the active list has items to select.
    /// </summary>
    private void ControllerHandle(float elapsedTime)
    {
        if(controllerInputManager == null)
        {
            controllerInputManager = TG_ControllerInputManager.Instance;
        }
        
        if(controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if(lastUITabActive.state == TG_ModContentListPanelUI.ModUIState.Normal)
            {

                if(controllerInputManager.playerActions.BButton.WasPressed)
                {
                    closeButton.onClick.Invoke();
                }
                else if(controllerInputManager.playerActions.LBButton.WasPressed)
                {
                    allModListUI.ClearBlurImage();
                    currentActiveModListUI.SetBlurImage();
                    lastUITabActive = allModListUI;
                    tabContentUpdateFunction = lastUITabActive.UpdateFunction;
                    lastUITabActive.SetFirstSelectedButton();
                }else if(controllerInputManager.playerActions.RBButton.WasPressed)
                {
                    if(currentActiveModListUI.MaxUILength > 0)
                    {
                        allModListUI.SetBlurImage();
                        currentActiveModListUI.ClearBlurImage();
                        lastUITabActive = currentActiveModListUI;
                        tabContentUpdateFunction = lastUITabActive.UpdateFunction;
                        lastUITabActive.SetFirstSelectedButton();
                    }
                }
            }
        }

    }
    private void ChangeUI()
    {
        if(TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            SetActiveUIController(true);
            // Lists are told apart by game object name, so the two panels need distinct names.
            if(lastUITabActive && lastUITabActive.name == currentActiveModListUI.name)
            {
                if(currentActiveModListUI.state == TG_ModContentListPanelUI.ModUIState.Normal)
                {
                    currentActiveModListUI.ClearBlurImage();
                    allModListUI.SetBlurImage();
                }else
                {
                    // While reordering, the item being moved stays unblurred.
                    currentActiveModListUI.SetBlurImageExceptCurrentButton();
                    allModListUI.SetBlurImage();
                }
            }else
            {
                allModListUI.ClearBlurImage();
                currentActiveModListUI.SetBlurImage();
            }
        }else
        {
            SetActiveUIController(false);
            allModListUI.ClearBlurImage();
            currentActiveModListUI.ClearBlurImage();
        }
    }
    public void SetActiveUIController(bool setActive)
    {
        informationControllerPanel.SetActive(setActive);
    }
    /// <summary>
    /// Reads the controllerInputManager field, which Init sets first. Under a joystick it shows the
    /// panel, waits for end of frame, then hides and shows it again.
    /// </summary>
    IEnumerator RefreshControllerInfoText()
    {
        if(controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            SetActiveUIController(true);
            yield return new WaitForEndOfFrame();
            SetActiveUIController(false);
            SetActiveUIController(true);
        }
    }
}
