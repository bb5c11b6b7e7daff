/*
 * Builds the smartphone drink recipe list, which a tab for each base ingredient can filter, and
 * draws it either into a pooled set of item views inside a ScrollRect or into model lists handed
 * to a list adapter, chosen by useOSA. Open restarts a coroutine that rebuilds the list for the
 * last opened tab and calls base.Open one frame later. Init must run first, because it wires the
 * tab listeners and loads the localization dictionaries the item texts need. Joystick input moves
 * selection through explicit wrap-around navigation. New-drink flags from the profile drive badges
 * on items, on tabs and on the app.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using _TorroVia.CoffeeTalk2.Smartphone.DrinkApp;

public class TG_DrinkRecipesApp : TG_SmartPhoneApps
{

    /// <summary>
    /// Tab buttons in the order ButtonLeft and ButtonRight cycle through them; selectedTabIdx
    /// indexes this list.
    /// </summary>
    public List<TG_DrinkAppButton> listTabButton = new List<TG_DrinkAppButton>();
    /// <summary>
    /// Rebuilt on every DisplayDrinks by SortLockedDrink: predefined drinks with no save data in
    /// the profile.
    /// </summary>
    private List<TG_DrinkRecipesApp.DrinkData> _lockedDrinkList = new List<TG_DrinkRecipesApp.DrinkData>();
    /// <summary>
    /// Rebuilt by SortLockedDrink: predefined drinks that the profile has save data for.
    /// </summary>
    private List<TG_DrinkRecipesApp.DrinkData> _unlockedDrinkList = new List<TG_DrinkRecipesApp.DrinkData>();
    /// <summary>
    /// Filled only in pooled (non-adapter) mode, with the views given locked placeholders during
    /// the last DisplayDrinks.
    /// </summary>
    [SerializeField] public List<TG_DrinkItemUI> lockedDrinkItem = new List<TG_DrinkItemUI>();
    [SerializeField] public List<TG_DrinkItemUI> unlockedDrinkItem = new List<TG_DrinkItemUI>();

    /// <summary>
    /// Pairs a predefined drink with whether its new-drink badge should show; locked drinks always
    /// carry false.
    /// </summary>
    private class DrinkData
    {
        public TG_ScriptablePredefinedDrink drinkSO;
        public bool notification;
    }

    [Header("UI")]
    [SerializeField] private TG_DrinkItemUI drinkItemUI;
    [SerializeField] private GameObject drinkItemPrefab;
    [SerializeField] private RectTransform drinkContentContainer;
    /// <summary>
    /// Pooled views in display order, unlocked first and then locked; SetNavigation links their
    /// buttons in this order, and it stays empty in adapter mode.
    /// </summary>
    public List<TG_DrinkItemUI> combinedDrinkItemList = new List<TG_DrinkItemUI>();
    /// <summary>
    /// Pool indexed by display position; entries are hidden, never destroyed, and the pool grows
    /// one prefab at a time.
    /// </summary>
    public List<TG_DrinkItemUI> objectPoolingdrinkUI = new List<TG_DrinkItemUI>();
    [SerializeField] private Sprite defaultDrinkColorSprite;

    public Image coffeeIcon, teaIcon, matchaIcon, cocoaIcon, milkIcon, butterflypeaIcon, hibiscusIcon, hojichaIcon;
    public int selectedTabIdx;
    public Dictionary<string, string> drinkDescriptions = new Dictionary<string, string>();
    public Dictionary<string, string> ingredientsName = new Dictionary<string, string>();
    public Dictionary<string, string> predifiendDrinkNameLocDic = new Dictionary<string, string>();
    /// <summary>
    /// Filter of the last displayed list; none means every drink, and RefreshList reopens this
    /// filter.
    /// </summary>
    private TG_Static.Ingredients lastOpenedList;
    public Sprite selectedButtonSprite;
    public Sprite deselectedButtonSprite;
    public string lockedThingsText;
    [SerializeField] private bool useOSA;
    [SerializeField] private DrinkAppListAdapter _drinkAppListAdapter;
    [SerializeField] private ScrollRect myScrollRect;
    /// <summary>
    /// Index in combinedDrinkItemList recorded by ButtonInput and restored by SwitchToPhone;
    /// IndexOf can leave it at -1.
    /// </summary>
    private int idxSelected;
    private GameObject selectedButton;
    private TG_DrinkItemUI selectedUI;
    /// <summary>
    /// Localization key for the placeholder shown as name, ingredients and description of every
    /// locked drink.
    /// </summary>
    private const string LOCKED_THINGS_TERM = "appsUI/undiscoveredDrinkRecipes";

    private const string COFFEE_CONST = "coffee";
    private const string TEA_CONST = "tea";
    private const string MATCHA_CONST = "matcha";
    private const string COCOA_CONST = "cocoa";
    private const string MILK_CONST = "milk";
    private const string DESCRIPTION_TERM = "Description";
    private Coroutine openCorutine;

    /// <summary>
    /// Runs in the editor when inspector values change and keeps the two display modes exclusive:
    /// adapter mode enables the adapter, turns off the layout group and size fitter on its content
    /// and disables the ScrollRect, while pooled mode does the reverse for the ScrollRect content.
    /// </summary>
    private void OnValidate()
    {
        if (useOSA)
        {
            if (_drinkAppListAdapter)
            {
                _drinkAppListAdapter.enabled = true;
                if (_drinkAppListAdapter.Content.TryGetComponent<LayoutGroup>(out LayoutGroup _layoutGroup))
                    _layoutGroup.enabled = false;
                if (_drinkAppListAdapter.Content.TryGetComponent<ContentSizeFitter>(out ContentSizeFitter _contentSize))
                    _contentSize.enabled = false;
            }
            if (myScrollRect)
            {
                myScrollRect.enabled = false;
            }
        }
        else
        {
            if (_drinkAppListAdapter)
            {
                _drinkAppListAdapter.enabled = false;
            }
            if (myScrollRect)
            {
                myScrollRect.enabled = true;
                if (myScrollRect.content.TryGetComponent<LayoutGroup>(out LayoutGroup _layoutGroup))
                    _layoutGroup.enabled = true;
                if (myScrollRect.content.TryGetComponent<ContentSizeFitter>(out ContentSizeFitter _contentSize))
                    _contentSize.enabled = true;
            }
        }
    }

    /// <summary>
    /// Any pending refresh is stopped before a new one starts, so two Open calls in a row never run
    /// two rebuilds or call base.Open twice from stale coroutines.
    /// </summary>
    public override void Open(TG_GameStateManager.State state, Action onComplete = null)
    {
        gameObject.SetActive(true);
        if (openCorutine != null)
        {
            StopCoroutine(openCorutine);
            openCorutine = null;
        }
        // base.Open, with the caller's onComplete, runs only after RefreshList has rebuilt the
        // list and waited one frame.
        openCorutine = StartCoroutine(
            RefreshList(
                () =>
                {
                    base.Open(state, onComplete);
                })
            );
    }

    /// <summary>
    /// The order matters: the filter resets to all drinks, tab listeners are wired before anything
    /// can invoke them, and localization loads before any text is built; the pool is hidden last.
    /// </summary>
    public override void Init()
    {
        base.Init();
        lastOpenedList = TG_Static.Ingredients.none;
        selectedTabIdx = 0;
        InitButtons();
        InitLocalization();
        CheckNotification();
        InitObjectPoolingUI();
    }

    public override bool UpdateFunction(float elapsedTime)
    {

        // Only in joystick mode does selectedButton, set by ButtonInput and SelectFirstButton, get
        // passed to the scroll adjustment each frame.
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            ScrollerAdjuster(myScrollRect, selectedButton);
        }

        return base.UpdateFunction(elapsedTime);
    }


    /// <summary>
    /// Sums the rendered line counts of every pooled item whose description is expanded; for
    /// example, two open descriptions of 3 and 2 lines give 5.
    /// </summary>
    private int GetOpenDescriptionLines()
    {
        int count = 0;
        for (int i = 0; i < combinedDrinkItemList.Count; i++)
        {
            if (combinedDrinkItemList[i].drinkDescriptionObject.activeSelf)
                count += combinedDrinkItemList[i].drinkDescription.cachedTextGenerator.lineCount;
        }
        return count;
    }

    private void InitLocalization()
    {
        // These dictionaries are referenced, not copied, from the drink manager and the localizer.
        ingredientsName = TG_DrinkManager.ingredientsLocList;
        predifiendDrinkNameLocDic = TG_DrinkManager.predifiendDrinkLocList;
        drinkDescriptions = TG_Static.localizer.DrinkDescriptionLocalization();
        lockedThingsText = TG_Static.localizer.DirectLocalization(LOCKED_THINGS_TERM);
    }

    /// <summary>
    /// temp is declared inside the loop body, so each listener captures its own button and filters
    /// by that tab's type.
    /// </summary>
    private void InitButtons()
    {
        for (int i = 0; i < listTabButton.Count; i++)
        {
            TG_DrinkAppButton temp = listTabButton[i];
            temp.Init();
            temp.button.onClick.AddListener(
                () =>
                {
                    // Every tab is reset to the deselected sprite first, so only the clicked tab
                    // ends highlighted.
                    DeselectAllButtons();

                    if (useOSA)
                        _drinkAppListAdapter.SetFilter(temp.type);
                    else
                        DisplayDrinks(temp.type);

                    temp.ChangeButtonSprite(selectedButtonSprite);
                    temp.SelectedButton();
                });
        }
    }

    public void DeselectAllButtons()
    {
        for (int i = 0; i < listTabButton.Count; i++)
        {
            TG_DrinkAppButton temp = listTabButton[i];
            temp.ChangeButtonSprite(deselectedButtonSprite);
            temp.DeselectedButton();
        }
    }

    /// <summary>
    /// Rebuilds the list for lastOpenedList, then clicks that tab's button so its listener
    /// reapplies the filter and highlight, refreshes badges, and waits one frame before running the
    /// callback.
    /// </summary>
    private IEnumerator RefreshList(Action action)
    {
        DisplayDrinks(lastOpenedList);
        TG_DrinkAppButton tabButton = GetTabButtonByType(lastOpenedList);
        if (tabButton.button != null)
            tabButton.button.onClick.Invoke();
        CheckNotification();

        yield return null;

        action?.Invoke();
    }

    /// <summary>
    /// Maps a base ingredient to its icon's sprite: greentea uses the matcha icon and chocolate the
    /// cocoa icon, while none or any other value gives null.
    /// </summary>
    private Sprite GetIngredientSprite(TG_Static.Ingredients ingredient)
    {
        if (ingredient == TG_Static.Ingredients.coffee)
            return coffeeIcon.sprite;
        if (ingredient == TG_Static.Ingredients.tea)
            return teaIcon.sprite;
        if (ingredient == TG_Static.Ingredients.greentea)
            return matchaIcon.sprite;
        if (ingredient == TG_Static.Ingredients.chocolate)
            return cocoaIcon.sprite;
        if (ingredient == TG_Static.Ingredients.milk)
            return milkIcon.sprite;
        if (ingredient == TG_Static.Ingredients.butterflypea)
            return butterflypeaIcon.sprite;
        if (ingredient == TG_Static.Ingredients.hibiscus)
            return hibiscusIcon.sprite;
        if (ingredient == TG_Static.Ingredients.hojicha)
            return hojichaIcon.sprite;
        else
            return null;
    }

    /// <summary>
    /// Clears the previous content, re-sorts drinks from the profile, then emits unlocked drinks
    /// before locked ones, keeping only those whose base ingredient matches the filter unless the
    /// filter is none.
    /// </summary>
    public void DisplayDrinks(TG_Static.Ingredients ingredient)
    {
        // Counts only the drinks that are emitted, so pool indices stay contiguous: with a coffee
        // filter, unlocked [coffee A, tea B, coffee C] and locked [coffee D] give A=0, C=1, D=2.
        int indexUI = 0;
        DeleteDrinkItemContent();

        SortLockedDrink();
        // Stored so that a later Open reopens the same tab.
        lastOpenedList = ingredient;

        for (int i = 0; i < _unlockedDrinkList.Count; i++)
        {
            TG_DrinkRecipesApp.DrinkData temp = _unlockedDrinkList[i];
            if (ingredient != TG_Static.Ingredients.none)
            {
                if (ingredient != temp.drinkSO.baseIngredient)
                    continue;
                InstantiateDrinkUI(indexUI, false, temp.notification, temp.drinkSO);
            }
            else
            {
                InstantiateDrinkUI(indexUI, false, temp.notification, temp.drinkSO);
            }
            indexUI++;
        }

        for (int i = 0; i < _lockedDrinkList.Count; i++)
        {
            TG_DrinkRecipesApp.DrinkData temp = _lockedDrinkList[i];
            if (ingredient != TG_Static.Ingredients.none)
            {
                if (ingredient != temp.drinkSO.baseIngredient)
                    continue;
                InstantiateDrinkUI(indexUI, true, temp.notification, temp.drinkSO);
            }
            else
            {
                InstantiateDrinkUI(indexUI, true, temp.notification, temp.drinkSO);
            }
            indexUI++;
        }

        // In adapter mode the models were only appended to lists, so the adapter is told to
        // refresh here.
        if (useOSA)
            _drinkAppListAdapter.RefreshDataHelper();

        // Wires up/down links between the views and selects the first one for a joystick; with the
        // adapter this finds no views.
        SetNavigation();
    }

    /// <summary>
    /// Adapter mode builds a model into the adapter's locked or unlocked list and returns before
    /// touching the pool, so combinedDrinkItemList gets nothing; pooled mode fills the view at
    /// indexUI and appends it to combinedDrinkItemList.
    /// </summary>
    private void InstantiateDrinkUI(int indexUI, bool locked, bool notification, TG_ScriptablePredefinedDrink temp)
    {
        if (useOSA)
        {
            DrinkAppListItemModel model = new DrinkAppListItemModel();
            model.IsLocked = locked;
            model.Notification = notification;
            model.BaseIngredient = temp.baseIngredient;
            model.Drink = temp;

            if (locked)
            {
                model.DrinkName = lockedThingsText;
                model.DrinkIngredients = lockedThingsText;
                model.DrinkDescription = lockedThingsText;
                // A drink with no color image falls back to defaultDrinkColorSprite, here and in
                // every other branch.
                model.DrinkSprite = temp.drinkColorImage ? temp.drinkColorImage : defaultDrinkColorSprite;
                _drinkAppListAdapter.lockedData.Add(model);
            }
            else
            {
                string _nameDrink;
                // TryGetValue leaves the name null on a missing key, so a missing or empty
                // localized name falls back to the asset's drinkName.
                predifiendDrinkNameLocDic.TryGetValue(temp.drinkID, out _nameDrink);
                model.DrinkName = string.IsNullOrEmpty(_nameDrink) ? temp.drinkName : _nameDrink;
                model.DrinkIngredients = GenerateIngredientInDescription(temp);
                model.DrinkDescription = GetDrinkDescription(temp);
                model.DrinkSprite = temp.drinkColorImage ? temp.drinkColorImage : defaultDrinkColorSprite;
                _drinkAppListAdapter.unlockedData.Add(model);
            }
            return;
        }



        // Indices come in ascending order from 0, so this either reuses pool slot indexUI or
        // appends a new view at exactly that index.
        TG_DrinkItemUI itemUI = GetDrinkItemUI(indexUI);
        if (locked)
        {
            itemUI.drinkName.text = lockedThingsText;
            itemUI.drinkIngredients.text = lockedThingsText;
            itemUI.drinkDescription.text = lockedThingsText;

            // Whatever the reused view's previous state, its description ends hidden, so every
            // item starts collapsed.
            itemUI.drinkDescriptionObject.SetActive(true);
            itemUI.drinkDescriptionObject.SetActive(false);

            Sprite colorSprite = temp.drinkColorImage ? temp.drinkColorImage : defaultDrinkColorSprite;
            itemUI.drinkRecipeCupUI.SetLocked(colorSprite, temp.enable_hot);

            itemUI.SetActiveNotification(notification);

            lockedDrinkItem.Add(itemUI);

            // Pooled views are reused, so old listeners are removed first; without this, each
            // rebuild would add another handler to the same button.
            itemUI.openDescButton.onClick.RemoveAllListeners();
            itemUI.openDescButton.onClick.AddListener(
                () =>
                {
                    itemUI.OnButtonClick();
                });
        }
        else
        {
            string _nameDrink;
            predifiendDrinkNameLocDic.TryGetValue(temp.drinkID, out _nameDrink);
            itemUI.drinkName.text = string.IsNullOrEmpty(_nameDrink) ? temp.drinkName : _nameDrink;
            itemUI.drinkIngredients.text = GenerateIngredientInDescription(temp);
            itemUI.drinkDescription.text = GetDrinkDescription(temp);
            itemUI.drinkDescriptionObject.SetActive(true);
            itemUI.drinkDescriptionObject.SetActive(false);

            Sprite colorSprite = temp.drinkColorImage ? temp.drinkColorImage : defaultDrinkColorSprite;
            itemUI.drinkRecipeCupUI.SetUnlocked(colorSprite, temp.enable_hot);

            itemUI.SetActiveNotification(notification);

            unlockedDrinkItem.Add(itemUI);

            itemUI.openDescButton.onClick.RemoveAllListeners();
            itemUI.openDescButton.onClick.AddListener(
                () =>
                {
                    itemUI.OnButtonClick();
                    // Only drinks still flagged new in the profile react to opening; the rest just
                    // toggle their description.
                    if (TG_Static.profileData.CheckAndGetDrinkUnlocked(temp.drinkID) != null && TG_Static.profileData.CheckAndGetDrinkUnlocked(temp.drinkID).newDrink)
                    {
                        // The assignment clears the profile's newDrink flag and its value, false,
                        // hides this item's badge; the tab badges are then recomputed.
                        itemUI.SetActiveNotification(TG_Static.profileData.CheckAndGetDrinkUnlocked(temp.drinkID).newDrink = false);
                        CheckNewDrinkNotification();
                    }
                });
        }

        combinedDrinkItemList.Add(itemUI);
    }

    /// <summary>
    /// Hides every pooled view without removing it, so later rebuilds reuse them.
    /// </summary>
    public void InitObjectPoolingUI()
    {
        for (int i = 0; i < objectPoolingdrinkUI.Count; i++)
        {
            objectPoolingdrinkUI[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A reused view has its description closed and is reactivated; a new one is instantiated from
    /// the prefab under the content container and added to the pool.
    /// </summary>
    public TG_DrinkItemUI GetDrinkItemUI(int indexItem)
    {
        if (indexItem < objectPoolingdrinkUI.Count)
        {
            objectPoolingdrinkUI[indexItem].CloseButtonDescription();
            objectPoolingdrinkUI[indexItem].gameObject.SetActive(true);
            return objectPoolingdrinkUI[indexItem];
        }

        TG_DrinkItemUI temp = Instantiate(drinkItemPrefab, drinkContentContainer).GetComponent<TG_DrinkItemUI>();
        objectPoolingdrinkUI.Add(temp);

        return temp;
    }

    /// <summary>
    /// Gives each view's button explicit navigation with wrap-around: with 3 items, item 0 goes up
    /// to item 2 and item 2 goes down to item 0; a single item links to itself, and an empty list
    /// sets nothing.
    /// </summary>
    private void SetNavigation()
    {
        for (int i = 0; i < combinedDrinkItemList.Count; i++)
        {
            int idxDown = i + 1;
            int idxTop = i - 1;

            TG_DrinkItemUI _item = combinedDrinkItemList[i];

            Navigation _nav = new Navigation();
            _nav.mode = Navigation.Mode.Explicit;

            if (idxDown < combinedDrinkItemList.Count)
                _nav.selectOnDown = combinedDrinkItemList[idxDown].openDescButton;
            else
                _nav.selectOnDown = combinedDrinkItemList[0].openDescButton;

            if (idxTop >= 0)
                _nav.selectOnUp = combinedDrinkItemList[idxTop].openDescButton;
            else
                _nav.selectOnUp = combinedDrinkItemList[combinedDrinkItemList.Count - 1].openDescButton;

            _item.openDescButton.navigation = _nav;
        }

        SelectFirstButton();
    }

    /// <summary>
    /// Splits every predefined drink by whether the profile returns save data for its ID; the order
    /// follows the dictionary's Values enumeration.
    /// </summary>
    private void SortLockedDrink()
    {
        _unlockedDrinkList = new List<TG_DrinkRecipesApp.DrinkData>();
        _lockedDrinkList = new List<TG_DrinkRecipesApp.DrinkData>();

        // The dictionary values are copied into a list so they can be walked by index.
        List<TG_ScriptablePredefinedDrink> temPrefedinedDrink = new List<TG_ScriptablePredefinedDrink>(TG_Static.allPredefinedDrinkList.Values);

        for (int i = 0; i < temPrefedinedDrink.Count; i++)
        {
            TG_DrinkSaveData temp = TG_Static.profileData.CheckAndGetDrinkUnlocked(temPrefedinedDrink[i].drinkID);
            TG_DrinkRecipesApp.DrinkData drink = new TG_DrinkRecipesApp.DrinkData();
            drink.drinkSO = temPrefedinedDrink[i];
            if (TG_Static.profileData != null && temp != null)
            {
                drink.notification = temp.newDrink;
                _unlockedDrinkList.Add(drink);
            }
            else
            {
                drink.notification = false;
                _lockedDrinkList.Add(drink);
            }
        }
    }

    /// <summary>
    /// Joins the localized names of the base, primary and secondary ingredients; any missing key
    /// throws inside the indexer and falls back to the raw enum names for all three.
    /// </summary>
    public string GenerateIngredientInDescription(TG_ScriptablePredefinedDrink temp)
    {
        string txt = "";
        try
        {
            txt = ingredientsName[temp.baseIngredient.ToString()] + ", " + ingredientsName[temp.primaryIngredient.ToString()] + ", " + ingredientsName[temp.secondaryIngredient.ToString()];
        }
        catch
        {
            txt = temp.baseIngredient.ToString() + ", " + temp.primaryIngredient.ToString() + ", " + temp.secondaryIngredient.ToString();
            Debug.Log(temp.drinkName + "description key not found");
        }

        // Title-cased with the current culture, so "coffee, milk, chocolate" becomes "Coffee,
        // Milk, Chocolate"; words that are all capitals stay as they are.
        txt = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(txt);
        return txt;
    }

    public string GetDrinkDescription(TG_ScriptablePredefinedDrink temp)
    {
        // The key is built as "drinkList/" + drinkID + "Description"; an ID of "latte" looks up
        // "drinkList/latteDescription".
        string _termDescription = "drinkList/" + temp.drinkID + DESCRIPTION_TERM;
        if (drinkDescriptions.ContainsKey(_termDescription))
            return drinkDescriptions[_termDescription];
        else
        {
            Debug.Log(_termDescription + " description key not found");
            // Without a localized entry, the description stored on the drink asset is shown.
            return temp.description;
        }
    }

    /// <summary>
    /// Resets both displays: adapter model lists are swapped for new empty ones, pooled views are
    /// hidden but kept, and the tracking lists are replaced rather than cleared.
    /// </summary>
    public void DeleteDrinkItemContent()
    {
        if (useOSA)
        {
            _drinkAppListAdapter.lockedData = new List<DrinkAppListItemModel>();
            _drinkAppListAdapter.unlockedData = new List<DrinkAppListItemModel>();
        }

        for (int i = 0; i < objectPoolingdrinkUI.Count; i++)
        {
            objectPoolingdrinkUI[i].gameObject.SetActive(false);
        }
        unlockedDrinkItem = new List<TG_DrinkItemUI>();
        lockedDrinkItem = new List<TG_DrinkItemUI>();
        combinedDrinkItemList = new List<TG_DrinkItemUI>();
    }

    /// <summary>
    /// Joystick only: the adapter is scrolled to its first item, and then the first pooled view's
    /// button is selected unless that view is already the selected object.
    /// </summary>
    public void SelectFirstButton()
    {
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if (useOSA)
            {
                _drinkAppListAdapter.ScrollTo(0, 0.5f, 0.5f);
            }

            if (combinedDrinkItemList.Count >= 1 && EventSystem.current.currentSelectedGameObject != combinedDrinkItemList[0].gameObject)
            {
                selectedButton = combinedDrinkItemList[0].gameObject;
                // OnSelect with a null event is called before Select on the first item's button.
                combinedDrinkItemList[0].openDescButton.OnSelect(null);
                combinedDrinkItemList[0].openDescButton.Select();
            }
        }
    }

    /// <summary>
    /// Steps the tab index left with wrap-around (0 goes to the last tab) and clicks that tab, so
    /// its listener filters and highlights.
    /// </summary>
    public void ButtonLeft()
    {
        selectedTabIdx--;
        if (selectedTabIdx < 0)
            selectedTabIdx = listTabButton.Count - 1;

        listTabButton[selectedTabIdx].button.onClick.Invoke();
    }

    /// <summary>
    /// Steps right with wrap-around, going from the last tab back to 0, then clicks that tab.
    /// </summary>
    public void ButtonRight()
    {
        selectedTabIdx++;
        if (selectedTabIdx >= listTabButton.Count)
            selectedTabIdx = 0;

        listTabButton[selectedTabIdx].button.onClick.Invoke();
    }

    /// <summary>
    /// Parameter "isUp" for know the stick button is Up
    /// </summary>
    public void ButtonInput(bool isUp = false)
    {
        // Adapter mode clears the EventSystem selection and smooth-scrolls to the neighbour of the
        // adapter's SelectedIndex, wrapping at both ends; with 5 items, down from 4 gives 5, which
        // equals the count, so it becomes 0.
        if (useOSA)
        {
            EventSystem.current.SetSelectedGameObject(null);
            int _nextIndex;
            if (isUp)
            {
                _nextIndex = _drinkAppListAdapter.SelectedIndex - 1;
                if (_nextIndex < 0)
                    _nextIndex = _drinkAppListAdapter.Data.Count - 1;

                _drinkAppListAdapter.SmoothScrollTo(
                    _nextIndex,
                    0.15f,
                    0.5f,
                    0.5f);
                return;
            }
            else
            {
                _nextIndex = _drinkAppListAdapter.SelectedIndex + 1;
                if (_nextIndex == _drinkAppListAdapter.Data.Count)
                    _nextIndex = 0;

                _drinkAppListAdapter.SmoothScrollTo(
                    _nextIndex,
                    0.15f,
                    0.5f,
                    0.5f);
                return;
            }
        }

        // The selected object is the item's button, so its parent is taken as the item view.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            selectedButton = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
        }
        else
        {
            selectedButton = null;
        }

        // With nothing selected, the first item's view becomes the selection.
        if (selectedButton == null)
        {
            selectedButton = combinedDrinkItemList[0].gameObject;
            EventSystem.current.SetSelectedGameObject(selectedButton);
        }

        // This branch only records the neighbour's view in selectedButton, through the button's up
        // or down link, for the joystick scroll adjustment; it does not change the EventSystem
        // selection.
        selectedUI = selectedButton.GetComponent<TG_DrinkItemUI>();
        if (selectedUI != null)
        {
            idxSelected = combinedDrinkItemList.IndexOf(selectedUI);
            if (isUp)
            {
                selectedButton = selectedUI.openDescButton.navigation.selectOnUp.transform.parent.gameObject;
                return;
            }
            else
            {
                selectedButton = selectedUI.openDescButton.navigation.selectOnDown.transform.parent.gameObject;
                return;
            }
        }
    }

    /// <summary>
    /// Refreshes the tab badges first, then shows the app badge if any tab has one, and passes the
    /// new-drink count set there along with it.
    /// </summary>
    public override bool CheckNotification()
    {
        bool activeNotif = false;

        CheckNewDrinkNotification();

        for (int i = 0; i < listTabButton.Count; i++)
        {
            if (listTabButton[i].GetActiveNotification())
            {
                activeNotif = true;
                break;
            }
        }

        SetNotification(activeNotif);
        SetNotificationRecipe(activeNotif, newNotificationCounter);

        return activeNotif;
    }

    //Mengecek new notification dari masing-masing Drink UI
    public void CheckNewDrinkNotification()
    {
        newNotificationCounter = 0;
        bool allActiveNotif = false;
        bool coffeeActiveNotif = false;
        bool teaActiveNotif = false;
        bool matchaActiveNotif = false;
        bool chocolateActiveNotif = false;
        bool milkActiveNotif = false;
        bool butterflypeaActiveNotif = false;
        bool hibiscusActiveNotif = false;
        bool hojichaActiveNotif = false;

        for (int i = 0; i < TG_Static.profileData.UnlockedDrinkList.Count; i++)
        {
            TG_DrinkSaveData _tempSaveData = TG_Static.profileData.UnlockedDrinkList[i];
            TG_ScriptablePredefinedDrink _tempDrink = TG_Static.GetPredefinedDrinkScriptableObject(_tempSaveData.drinkKey);

            // Saved drinks with no matching asset are skipped, so they neither count nor light a
            // tab.
            if (_tempDrink == null)
                continue;

            if (_tempSaveData.newDrink)
            {
                newNotificationCounter++;
                allActiveNotif = true;
                switch (_tempDrink.baseIngredient)
                {
                    case TG_Static.Ingredients.coffee:
                        coffeeActiveNotif = true;
                        break;
                    case TG_Static.Ingredients.tea:
                        teaActiveNotif = true;
                        break;
                    case TG_Static.Ingredients.greentea:
                        matchaActiveNotif = true;
                        break;
                    case TG_Static.Ingredients.milk:
                        milkActiveNotif = true;
                        break;
                    case TG_Static.Ingredients.chocolate:
                        chocolateActiveNotif = true;
                        break;
                    case TG_Static.Ingredients.butterflypea:
                        butterflypeaActiveNotif = true;
                        break;
                    case TG_Static.Ingredients.hibiscus:
                        hibiscusActiveNotif = true;
                        break;
                    case TG_Static.Ingredients.hojicha:
                        hojichaActiveNotif = true;
                        break;
                }
            }
        }

        for (int i = 0; i < listTabButton.Count; i++)
        {
            if (listTabButton[i].type == TG_Static.Ingredients.none)
            {
                listTabButton[i].SetActiveNotification(allActiveNotif);
            }
            else if (listTabButton[i].type == TG_Static.Ingredients.coffee)
            {
                listTabButton[i].SetActiveNotification(coffeeActiveNotif);
            }
            else if (listTabButton[i].type == TG_Static.Ingredients.tea)
            {
                listTabButton[i].SetActiveNotification(teaActiveNotif);
            }
            else if (listTabButton[i].type == TG_Static.Ingredients.greentea)
            {
                listTabButton[i].SetActiveNotification(matchaActiveNotif);
            }
            else if (listTabButton[i].type == TG_Static.Ingredients.milk)
            {
                listTabButton[i].SetActiveNotification(milkActiveNotif);
            }
            else if (listTabButton[i].type == TG_Static.Ingredients.chocolate)
            {
                listTabButton[i].SetActiveNotification(chocolateActiveNotif);
            }
            else if (listTabButton[i].type == TG_Static.Ingredients.butterflypea)
            {
                listTabButton[i].SetActiveNotification(butterflypeaActiveNotif);
            }
            else if (listTabButton[i].type == TG_Static.Ingredients.hibiscus)
            {
                listTabButton[i].SetActiveNotification(hibiscusActiveNotif);
            }
            else if (listTabButton[i].type == TG_Static.Ingredients.hojicha)
            {
                listTabButton[i].SetActiveNotification(hojichaActiveNotif);
            }
            else
            {
                // Tabs of any other ingredient type never show a badge.
                listTabButton[i].SetActiveNotification(false);
            }
        }
    }

    /// <summary>
    /// Returns the first tab whose type matches, or null when none matches.
    /// </summary>
    private TG_DrinkAppButton GetTabButtonByType(TG_Static.Ingredients ingredients)
    {
        for (int i = 0; i < listTabButton.Count; i++)
        {
            if (listTabButton[i].type == ingredients)
                return listTabButton[i];
        }

        return null;
    }

    /// <summary>
    /// Restores the list position when returning to the phone: the adapter jumps at once to its
    /// selected index, while pooled mode reselects the remembered view's button only if idxSelected
    /// is still within the current list.
    /// </summary>
    public override void SwitchToPhone()
    {
        base.SwitchToPhone();
        if (useOSA)
        {
            _drinkAppListAdapter.ScrollTo(_drinkAppListAdapter.SelectedIndex, 0f, 0f);
        }
        else
        {
            if (idxSelected >= 0 && idxSelected < combinedDrinkItemList.Count)
                EventSystem.current.SetSelectedGameObject(combinedDrinkItemList[idxSelected].openDescButton.gameObject);
        }
    }
}
