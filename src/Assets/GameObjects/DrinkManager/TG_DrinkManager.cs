/*
 * Keeps one cup being brewed and drives its screens. AddIngredient checks CanAddIngredient against
 * the cup's next slot and the brew event's limits, appends to arrIngredient and brewList in step,
 * adds the ingredient's per-slot stats, and refreshes the slots, bars and buttons. When nothing
 * more can be added, SetUpResultDrink builds the drink data and animates the glass in. From the
 * glass, trash runs DoTrashBrewAnimation and empties the cup, latte art hands over to the latte
 * art manager, and serving passes the ingredients, art flags, temperature, name and tiers to the
 * dialogue manager. ToggleBrewCanvas opens a brew with the event's limits and closes it by
 * continuing the dialogue, and every state change goes to whichever of the story or endless
 * manager exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The brewing: ingredients chosen by button into a cup of up to three (base, primary, secondary), hot or cold;
/// the drink's four stats and their tiers; its name (a predefined drink's, or one made from its ingredients) and
/// colour; the glass shown with serve, trash and latte art; and the drink handed to the dialogue's branching rules.
/// TG_EndlessModeDrinkManager brews the same way for endless mode.
/// </summary>
public class TG_DrinkManager : MonoBehaviour
{
    /// <summary>
    /// Cup size; it also bounds the slot index used to pick each ingredient's per-slot stat values.
    /// </summary>
    public const int MAX_INGREDIENTS = 3;
    /// <summary>
    /// trashCounter is counted against this limit and reset to 0 each time ToggleBrewCanvas opens a
    /// brew.
    /// </summary>
    public const int MAX_TRASH = 5;

    // Stat tiers, as DrinkStatRules and TG_SpecificBranchingRule name them
    public const int TIER_NOT = 0;
    public const int TIER_LESS = 10;
    public const int TIER_NORMAL = 20;
    public const int TIER_EXTRA = 30;

    // Localized names by id: ingredients, ingredients as brewing names them, predefined drinks
    public static Dictionary<string, string> ingredientsLocList = new Dictionary<string, string>();
    public static Dictionary<string, string> ingredientsBrewingLocList = new Dictionary<string, string>();
    public static Dictionary<string, string> predifiendDrinkLocList = new Dictionary<string, string>();

    /// <summary>
    /// The alpha the black layer fades up to behind the glass; the trash and close slide fade it
    /// back to 0.
    /// </summary>
    private const float BLACK_LAYER_ALPHA = 0.8f;

    [Header("Brew Canvas")]
    [SerializeField] protected GameObject canvasBrew;
    [SerializeField] protected RectTransform brewCanvas;
    [SerializeField] protected RectTransform brewingPanel;
    [SerializeField] protected RectTransform ingredientsCanvas;
    [SerializeField] protected RectTransform chatBallonCanvas;
    [SerializeField] protected Text chatBallonBrewingText;
    [SerializeField] protected Image backgroundBlackLayerBrewImage;
    [SerializeField] protected float brewanimationTime = 0.6f;
    [SerializeField] protected Ease brewPanelAniamtionEasing = Ease.OutQuart;

    [Header("Ingredients")]
    [SerializeField] protected Button[] ingredientsButtons = new Button[0];
    [SerializeField] protected Image[] ingredientSlotImages = new Image[0];
    [SerializeField] protected TG_BarStatsUIManager barStatsUIManager;
    [SerializeField] protected TG_BrewIndicatorUI hotColdIndicatorUI;
    public Button resetBrewingButton;
    public TG_Button hotcoldButton;

    [Header("Result")]
    public TG_BrewResultPanelUI brewResultPanelUI;

    [Header("Brewing")]
    public List<TG_Static.Ingredients> arrIngredient = new List<TG_Static.Ingredients>();
    public List<TG_ScriptableIngredient> brewList = new List<TG_ScriptableIngredient>();
    public List<TG_Static.Ingredients> disableIngredientList = new List<TG_Static.Ingredients>();
    /// <summary>
    /// Running stat totals, each the sum of the added ingredients' values taken at the slot each
    /// ingredient went into.
    /// </summary>
    public int warmth;
    public int coolness;
    public int sweetness;
    public int bitterness;
    public bool isHotNormal = true;
    public string drinkName = "";
    public BrewDrinkData brewDrinkData;
    public bool isBrewing;
    public bool isTutorial;
    public bool latteArtMade;
    public bool stencilArtMade;
    /// <summary>
    /// Trashes used in the current brew; SetTrashButton and TrashBrewAnimation compare it against
    /// MAX_TRASH.
    /// </summary>
    public int trashCounter;

    // A brew event's hot/cold lock: 0 none, 1 hot disabled (cold only), 2 cold disabled (hot only)
    protected int disableHotCold;

    public virtual void Init()
    {
        // Without a localizer, the three tables keep their earlier contents, which are empty at
        // the start, and names fall back to the scriptable objects' own fields.
        if (TG_Static.localizer != null)
        {
            ingredientsLocList = TG_Static.localizer.IngredientsLocalization();
            ingredientsBrewingLocList = TG_Static.localizer.IngredientsLocalization("Brewing");
            predifiendDrinkLocList = TG_Static.localizer.PredifiendDrinkNameLocalization();
        }

        brewResultPanelUI.Init();
        brewResultPanelUI.OnServeItButtonClick += ServeGlassButtonClick;
        brewResultPanelUI.OnTrashItButtonClick += TrashBrewAnimation;
        brewResultPanelUI.OnLatteArtButtonClick += OpenLatteArt;
        // Wrapped in a lambda because ResetIngredients has an optional parameter, while onClick
        // needs a parameterless call.
        resetBrewingButton.onClick.AddListener(() => ResetIngredients());
        hotcoldButton.Init();
        hotcoldButton.AddButtonOnClick(ToggleHotCold);
        // Pushes the current temperature to the indicator before the first brew.
        SetHotCold(isHotNormal);
        ResetIngredients();
    }

    #region Ingredients
    public void AddIngredient(TG_Static.Ingredients ingredient, Button button)
    {
        if (!CanAddIngredient(ingredient))
        {
            return;
        }

        TG_ScriptableIngredient ingredientSO = TG_Static.GetIngredientScriptableObject(ingredient);
        // The slot is the count before adding: 0 for the base, then 1, then 2. For example, an
        // ingredient with sweetness {2, 1, 0} added second adds 1.
        int slot = arrIngredient.Count;
        arrIngredient.Add(ingredient);
        brewList.Add(ingredientSO);
        // An ingredient's spiciness and sourness are its warm and cool values, as the endless requests read them
        warmth += StatAt(ingredientSO.spiciness, slot);
        coolness += StatAt(ingredientSO.sourness, slot);
        sweetness += StatAt(ingredientSO.sweetness, slot);
        bitterness += StatAt(ingredientSO.bitterness, slot);
        RefreshBrewUI();

        // Once no ingredient in the table can be added, because the cup is full or every remaining
        // choice is refused at the next slot, the drink is finished without a further click.
        if (!TG_Static.ingredientList.Keys.Any(CanAddIngredient))
        {
            SetUpResultDrink();
        }
        else if (button && !button.interactable)
        {
            SelectAnyInteractableIngredient();
        }
    }

    // The base must be allowed as one; a later ingredient from its mix_allow slot on; none past the third
    protected bool CanAddIngredient(TG_Static.Ingredients ingredient)
    {
        TG_ScriptableIngredient ingredientSO = TG_Static.GetIngredientScriptableObject(ingredient);
        int slot = arrIngredient.Count;
        // Ingredients with no scriptable object, and those the brew event disabled, are refused at
        // every slot.
        if (!ingredientSO || slot >= MAX_INGREDIENTS || disableIngredientList.Contains(ingredient))
        {
            return false;
        }
        // Example: mix_allow 2 refuses an ingredient at slot 1 (2 <= 1 is false) but allows it at
        // slot 2. base_allow is read only for slot 0.
        return slot == 0 ? ingredientSO.base_allow > 0 : ingredientSO.mix_allow <= slot;
    }

    /// <summary>
    /// A null or too-short array counts as 0, so an ingredient with no value for a slot adds
    /// nothing there.
    /// </summary>
    private static int StatAt(int[] values, int slot)
    {
        return values != null && slot < values.Length ? values[slot] : 0;
    }

    /// <summary>
    /// Clears the cup, stats, name and drink data, but keeps the temperature and the brew event's
    /// disabled ingredients. RefreshBrewUI then re-enables the panel's buttons for slot 0.
    /// </summary>
    public virtual void ResetIngredients(bool instantReset = true)
    {
        arrIngredient.Clear();
        brewList.Clear();
        warmth = coolness = sweetness = bitterness = 0;
        drinkName = "";
        brewDrinkData = null;
        RefreshBrewUI();
    }

    private void RefreshBrewUI()
    {
        for (int i = 0; i < ingredientSlotImages.Length; i++)
        {
            // Slot i shows brewList[i]'s icon; slots past the cup's count are hidden.
            ingredientSlotImages[i].sprite = i < brewList.Count ? brewList[i].icon : null;
            ingredientSlotImages[i].gameObject.SetActive(i < brewList.Count);
        }
        barStatsUIManager.SetIndicatorAllStasBars(sweetness, bitterness, warmth, coolness);
        // Re-checks every ingredient button against the new next slot, so buttons refused there
        // grey out.
        SetInteractableInGameButton(true);
    }

    public void SetDisableIngredientList(List<TG_Static.Ingredients> ingredients, int hotColdLock)
    {
        // A new list is made, so later changes to the brew event's list do not reach this brew.
        disableIngredientList = ingredients != null ? new List<TG_Static.Ingredients>(ingredients) : new List<TG_Static.Ingredients>();
        disableHotCold = hotColdLock;
        if (hotColdLock != 0)
        {
            // Lock 2 (cold disabled) forces hot, and lock 1 forces cold; with 0 the current choice
            // stays.
            SetHotCold(hotColdLock == 2);
        }
    }

    protected void ResetDisableIngredientList()
    {
        SetDisableIngredientList(null, 0);
    }

    public void SelectAnyInteractableIngredient()
    {
        // Takes the first interactable button in inspector order; when none is found, the
        // selection stays as it is.
        int index = Array.FindIndex(ingredientsButtons, button => button.interactable);
        if (index >= 0)
        {
            SelectCocoa(index);
        }
    }

    protected virtual void SelectCocoa(int index = 0)
    {
        // Selection moves only for joystick users; with mouse or keyboard nothing changes.
        if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            ingredientsButtons[index].Select();
        }
    }

    private void ToggleHotCold()
    {
        // Ignored while a brew event locks the temperature.
        if (disableHotCold == 0)
        {
            SetHotCold(!isHotNormal);
        }
    }

    private void SetHotCold(bool isHot)
    {
        isHotNormal = isHot;
        hotColdIndicatorUI.SetBrewIndicator(isHot ? TG_BrewTemperature.Hot : TG_BrewTemperature.Cold);
    }

    // The brew panel's buttons: reset, hot/cold and the ingredients that may go in the cup now
    protected void SetInteractableInGameButton(bool interactable)
    {
        resetBrewingButton.interactable = interactable;
        // Under a temperature lock the hot/cold button stays off even when the panel is enabled.
        hotcoldButton.Interactable = interactable && disableHotCold == 0;
        foreach (Button button in ingredientsButtons)
        {
            TG_IngredientButton ingredientButton = button.GetComponent<TG_IngredientButton>();
            // A button without TG_IngredientButton is disabled in every case.
            button.interactable = interactable && ingredientButton && CanAddIngredient(ingredientButton.value);
        }
    }
    #endregion

    #region Stats
    // Each hovered ingredient's values at the next slot, in the bars' order: sweet, bitter, warm, cool
    public void SetPreviewStatsDrinkUI(int[] sweetnessValues, int[] bitternessValues, int[] warmthValues, int[] coolnessValues)
    {
        // Previews at the slot the hovered ingredient would take, from each current total to that
        // total plus the ingredient's value. For example, sweetness 3 and hovered values {2, 1, 0}
        // at slot 1 preview 3 to 4. With a full cup nothing is previewed.
        int slot = arrIngredient.Count;
        if (slot < MAX_INGREDIENTS)
        {
            barStatsUIManager.PreviewIndicatorSweetnessStatsBar(sweetness, sweetness + StatAt(sweetnessValues, slot));
            barStatsUIManager.PreviewIndicatorBitternessStatsBar(bitterness, bitterness + StatAt(bitternessValues, slot));
            barStatsUIManager.PreviewIndicatorWarmthStatsBar(warmth, warmth + StatAt(warmthValues, slot));
            barStatsUIManager.PreviewIndicatorCoolnessStatsBar(coolness, coolness + StatAt(coolnessValues, slot));
        }
    }

    /// <summary>
    /// Passes the same from and to values as the preview, so the bars can stop the animation it
    /// started.
    /// </summary>
    public void KillAnimationPreviewStatsDrinkUI(int[] sweetnessValues, int[] bitternessValues, int[] warmthValues, int[] coolnessValues)
    {
        int slot = arrIngredient.Count;
        if (slot < MAX_INGREDIENTS)
        {
            barStatsUIManager.KillAnimationIndicatorSweetnessStatsBar(sweetness, sweetness + StatAt(sweetnessValues, slot));
            barStatsUIManager.KillAnimationIndicatorBitternessStatsBar(bitterness, bitterness + StatAt(bitternessValues, slot));
            barStatsUIManager.KillAnimationIndicatorWarmthStatsBar(warmth, warmth + StatAt(warmthValues, slot));
            barStatsUIManager.KillAnimationIndicatorCoolnessStatsBar(coolness, coolness + StatAt(coolnessValues, slot));
        }
    }

    /// <summary>
    /// Thresholds: 0 or below is NOT, up to 2 is LESS, up to 4 is NORMAL, above 4 is EXTRA. So
    /// totals of 1, 3 and 5 give LESS, NORMAL and EXTRA.
    /// </summary>
    public static int GetTier(float value)
    {
        if (value <= 0)
        {
            return TIER_NOT;
        }
        if (value <= 2)
        {
            return TIER_LESS;
        }
        return value <= 4 ? TIER_NORMAL : TIER_EXTRA;
    }

    // The tiers in the order the branching rules read them: warm, cool, sweet, bitter
    public static List<int> GetDrinkTierList(int warmth, int coolness, int sweetness, int bitterness)
    {
        return new List<int> { GetTier(warmth), GetTier(coolness), GetTier(sweetness), GetTier(bitterness) };
    }
    #endregion

    #region Drink
    /// <summary>
    /// A plain average that includes alpha: red (1,0,0,1) and blue (0,0,1,1) give (0.5,0,0.5,1). An
    /// empty array gives white.
    /// </summary>
    public static Color CombineColors(Color[] colors)
    {
        Color result = Color.clear;
        foreach (Color color in colors)
        {
            result += color;
        }
        return colors.Length > 0 ? result / colors.Length : Color.white;
    }

    public static BrewDrinkData GenerateBrewDrinkData(List<TG_ScriptableIngredient> ingredients, bool isHot)
    {
        // Null entries, meaning ingredients with no scriptable object, are dropped before matching
        // and naming.
        List<TG_ScriptableIngredient> list = ingredients.FindAll(ingredient => ingredient);
        List<TG_Static.Ingredients> types = list.ConvertAll(ingredient => ingredient.ingredientType);
        // The predefined match depends on both the ingredient types and the temperature.
        TG_ScriptablePredefinedDrink drink = TG_Static.GetPredefinedDrinkScriptableObject(types, isHot);

        BrewDrinkData data = new BrewDrinkData();
        data.DrinkKey = drink ? drink.drinkID : "";
        data.DrinkName = GenerateDrinkName(list, isHot);
        data.DrinkIngredientsList = types;
        data.DrinkIngredientsSOList = list;
        data.IsPredefinedDrink = drink;
        data.IsHotDrink = isHot;
        // A custom drink is never fill-full and carries no sprite or animator.
        data.IsFillFull = drink && drink.fillFull;
        data.DrinkSprite = drink ? drink.drinkColorImage : null;
        data.drinkAnimatorOverrideController = drink ? drink.drinkAnimationController : null;
        // A predefined drink's sprite carries its own colour, so the tint stays white; a custom
        // drink is tinted with the average of its ingredients' colours.
        data.DrinkColor = data.DrinkSprite ? Color.white : CombineColors(list.ConvertAll(ingredient => ingredient.drinkColor).ToArray());
        // Latte art needs a hot drink, and then either the predefined drink's flag or, for a
        // custom drink, milk among the ingredients.
        data.CanLatteArt = isHot && (drink ? drink.enableLatteArt : types.Contains(TG_Static.Ingredients.milk));
        return data;
    }

    /// <summary>
    /// The predefined drink's name when the ingredients make one at this temperature, else a name made from the
    /// ingredients' names by the localized formula: mix-ins like the base add nothing, milk among them makes a
    /// latte, two equal ones a double.
    /// </summary>
    public static string GenerateDrinkName(List<TG_ScriptableIngredient> ingredients, bool isHot)
    {
        List<TG_ScriptableIngredient> list = ingredients.FindAll(ingredient => ingredient);
        // The match is the same as in GenerateBrewDrinkData, here looked up from the scriptable
        // objects instead of their types.
        TG_ScriptablePredefinedDrink drink = TG_Static.GetPredefinedDrinkScriptableObject(list, isHot);
        if (drink)
        {
            // Uses the localized predefined name when it exists and is not empty, otherwise the
            // asset's drinkName.
            return predifiendDrinkLocList.TryGetValue(drink.drinkID, out string name) && !string.IsNullOrEmpty(name) ? name : drink.drinkName;
        }
        if (list.Count == 0)
        {
            return "";
        }

        // Every ingredient equal to the base is left out, not just the first one. For example,
        // base A with A and B leaves mix-ins [B].
        List<TG_ScriptableIngredient> mixIns = list.FindAll(ingredient => ingredient != list[0]);
        string formulaTerm = TG_Localizer.GENERAL_DRINKNAMEFORMULA;
        // RemoveAll returns how many milk entries it removed, so any milk switches to the latte
        // formula and milk itself fills no placeholder.
        if (mixIns.RemoveAll(ingredient => ingredient.ingredientType == TG_Static.Ingredients.milk) > 0)
        {
            formulaTerm = TG_Localizer.LATTE_DRINKNAMEFORMULA;
        }
        else if (mixIns.Count == 2 && mixIns[0] == mixIns[1])
        {
            // For base A with B and B, [PRIMARY] becomes B and [SECONDARY] stays empty.
            mixIns.RemoveAt(1);
            formulaTerm = TG_Localizer.SAMEINGREDIENT_DRINKNAMEFORMULA;
        }
        // A placeholder with no mix-in for it is replaced by an empty string.
        string result = TG_Static.localizer.DirectLocalization(formulaTerm)
            .Replace("[BASE]", IngredientName(list[0]))
            .Replace("[PRIMARY]", mixIns.Count > 0 ? IngredientName(mixIns[0]) : "")
            .Replace("[SECONDARY]", mixIns.Count > 1 ? IngredientName(mixIns[1]) : "");
        // Collapses runs of spaces left by empty placeholders into single spaces and drops leading
        // and trailing spaces.
        result = string.Join(" ", result.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        // Title-cased with the current culture's rules.
        return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(result);
    }

    private static string IngredientName(TG_ScriptableIngredient ingredient)
    {
        // Reads the general ingredient table, not the brewing one, and falls back to the asset's
        // ingredientName.
        return ingredientsLocList.TryGetValue(ingredient.ingredientID, out string name) && !string.IsNullOrEmpty(name) ? name : ingredient.ingredientName;
    }

    // The drink in the cup: its data, name and colour, shown in the result panel
    protected void GetDrinkNameAndColor(List<TG_Static.Ingredients> ingredients)
    {
        // Types are mapped back to scriptable objects; unknown ones become null and are dropped
        // inside GenerateBrewDrinkData.
        brewDrinkData = GenerateBrewDrinkData(ingredients.ConvertAll(TG_Static.GetIngredientScriptableObject), isHotNormal);
        // Subclasses can veto latte art through CanEnableLatteArt; this class allows it whenever
        // the drink does.
        brewDrinkData.CanLatteArt = brewDrinkData.CanLatteArt && CanEnableLatteArt();
        drinkName = brewDrinkData.DrinkName;
        brewResultPanelUI.SetDrinkImage(brewDrinkData);
    }

    protected void SetImageAnimationBrew()
    {
        // Swaps each filled slot's icon for the ingredient's animation image, bounded by both the
        // cup and the slot images.
        for (int i = 0; i < brewList.Count && i < ingredientSlotImages.Length; i++)
        {
            ingredientSlotImages[i].sprite = brewList[i].ingredientAnimationImage;
        }
    }

    /// <summary>
    /// Order: switch state, reset the latte art image, compute the drink, disable the brew buttons,
    /// then animate the glass in. Only after the animation do the state become
    /// SERVE_OPTIONS_BREW_MODE and the glass buttons turn usable.
    /// </summary>
    public virtual void SetUpResultDrink()
    {
        ChangeGameState(GameState.TWINNING);
        SetUpLatteArtDrinkImage();
        SetImageAnimationBrew();
        GetDrinkNameAndColor(arrIngredient);
        SetInteractableInGameButton(false);
        StartCoroutine(DoBrewAnimation(() =>
        {
            ChangeGameState(GameState.SERVE_OPTIONS_BREW_MODE);
            SetInteractableGlassOptionsButton(true);
        }));
    }

    // The glass comes up over the brew panel, with its serve, trash and latte art buttons
    protected IEnumerator DoBrewAnimation(Action onComplete)
    {
        DisableSmartPhoneBrewMode();
        SetTrashButton();
        backgroundBlackLayerBrewImage.gameObject.SetActive(true);
        // The brew panel slides down by its own height while the black layer fades, but the
        // coroutine waits only for the fade. After that the other canvases are hidden, and the
        // glass slides to x 0 and is awaited before its buttons appear.
        brewingPanel.DOAnchorPosY(-brewingPanel.rect.height, brewanimationTime).SetEase(brewPanelAniamtionEasing);
        yield return backgroundBlackLayerBrewImage.DOFade(BLACK_LAYER_ALPHA, brewanimationTime).WaitForCompletion();
        TG_GenericSingelton<TG_CanvasUIManager>.Instance.SetActiveAnotherCanvasGlassBrewMode(false);
        yield return brewResultPanelUI.rootPanel.DOAnchorPosX(0f, brewanimationTime).SetEase(brewPanelAniamtionEasing).WaitForCompletion();
        brewResultPanelUI.ShowHideButton(true);
        onComplete?.Invoke();
    }

    // The glass goes away and the brew panel comes back
    public IEnumerator DoTrashBrewAnimation(float time, Action onComplete)
    {
        // The glass buttons are hidden first; the glass then slides out right by its width while
        // the brew panel returns to y 0.
        brewResultPanelUI.ShowHideButton(false);
        brewResultPanelUI.rootPanel.DOAnchorPosX(brewResultPanelUI.rootPanel.rect.width, time).SetEase(brewPanelAniamtionEasing);
        brewingPanel.DOAnchorPosY(0f, time).SetEase(brewPanelAniamtionEasing);
        yield return backgroundBlackLayerBrewImage.DOFade(0f, time).WaitForCompletion();
        backgroundBlackLayerBrewImage.gameObject.SetActive(false);
        // Latte art is deactivated on whichever manager exists; if neither exists, this step is
        // skipped.
        LatteArtManager latteArt = LatteArt;
        if (latteArt)
        {
            latteArt.DeactivateLatteArt();
        }
        TG_GenericSingelton<TG_CanvasUIManager>.Instance.SetActiveAnotherCanvasGlassBrewMode(true);
        EnableSmartPhoneBrewMode();
        // The caller decides what follows: trashing empties the cup, while closing hides the
        // canvas and continues the dialogue.
        onComplete?.Invoke();
    }

    protected void SetInteractableGlassOptionsButton(bool interactable)
    {
        brewResultPanelUI.SetInteractableGlassOptionsButton(interactable);
    }

    // The story allows five trashes a brew
    protected virtual void SetTrashButton()
    {
        // The trash button is hidden at MAX_TRASH. The text shows what is left, so after 2 trashes
        // it shows 3.
        brewResultPanelUI.SetActiveTrashButton(trashCounter < MAX_TRASH);
        brewResultPanelUI.SetActiveRemainingTrashText(true);
        brewResultPanelUI.SetRemainingTrashText(MAX_TRASH - trashCounter);
    }

    protected virtual void TrashBrewAnimation()
    {
        // Refused at the limit, or while the state manager reports a tween.
        if (trashCounter >= MAX_TRASH || TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
        {
            return;
        }
        ChangeGameState(GameState.TWINNING);
        SetInteractableGlassOptionsButton(false);
        // Counted before the animation; the result panel's trash animation receives the new count
        // and the slide-out coroutine to run.
        trashCounter++;
        brewResultPanelUI.PlayAnimationTrash(trashCounter, DoTrashBrewAnimation(brewanimationTime, () =>
        {
            // Empties the cup once the glass has left; the brew event's disabled ingredients and
            // temperature lock stay.
            ResetIngredients(false);
            ChangeGameState(GameState.BREW_MODE);
        }));
    }

    private void ServeGlassButtonClick()
    {
        LatteArtManager latteArt = LatteArt;
        // The art flags come from the latte art manager's draw status; without a manager both are
        // false.
        ServeGlassDrink(latteArt && latteArt.LatteArtDrawStatus, latteArt && latteArt.StencilArtDrawStatus, isHotNormal);
    }

    public virtual void ServeGlassDrink(bool latteArt, bool stencilArt, bool is_hot_normal)
    {
        if (TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
        {
            return;
        }
        // Serves the cup's own arrIngredient list.
        GiveBrewedDrink(arrIngredient, latteArt, stencilArt, is_hot_normal);
    }

    // The story's drink: unlocked if new, saved for its brew event, and its branch chosen by the dialogue
    public virtual void GiveBrewedDrink(List<TG_Static.Ingredients> arrIngredient, bool latteart, bool stencilart, bool is_hot_normal)
    {
        latteArtMade = latteart;
        stencilArtMade = stencilart;
        isHotNormal = is_hot_normal;
        SetInteractableGlassOptionsButton(false);
        // A newly unlocked drink refreshes the smartphone notification.
        if (TG_Static.CheckUnlockDrink(arrIngredient, is_hot_normal))
        {
            TG_GameManager.Instance.smartPhoneManager.RefreshSmartPhoneNotification();
        }

        TG_DialogueManager dialogueManager = TG_GameManager.Instance.dialogueManager;
        // Tiers come from the running totals in warm, cool, sweet, bitter order, and are set
        // before the drink is saved and checked.
        dialogueManager.SetActualTierList(GetDrinkTierList(warmth, coolness, sweetness, bitterness));
        dialogueManager.SaveBrewedDrink(arrIngredient, latteart, stencilart, is_hot_normal, drinkName);
        dialogueManager.CheckDrink(arrIngredient, latteart, stencilart, is_hot_normal);
        // The brew event's limits are cleared once the drink is given; the next opening sets them
        // again.
        ResetDisableIngredientList();
    }
    #endregion

    #region Latte Art
    /// <summary>
    /// Prefers the story manager, then the endless manager; returns null when neither exists.
    /// </summary>
    protected LatteArtManager LatteArt
    {
        get
        {
            if (TG_GameManager.Instance)
            {
                return TG_GameManager.Instance.latteArtManager;
            }
            return TG_EndlessModeManager.Instance ? TG_EndlessModeManager.Instance.latteArtManager : null;
        }
    }

    /// <summary>
    /// A hook for subclasses; here latte art is allowed whenever the drink itself allows it.
    /// </summary>
    protected virtual bool CanEnableLatteArt()
    {
        return true;
    }

    // The glass makes way for the latte art, coloured as the drink
    private void OpenLatteArt()
    {
        LatteArtManager latteArt = LatteArt;
        if (!latteArt || TG_GenericSingelton<TG_GameStateManager>.Instance.currentState == TG_GameStateManager.State.TWEENING)
        {
            return;
        }
        ChangeGameState(GameState.TWINNING);
        brewResultPanelUI.rootPanel.DOAnchorPosX(brewResultPanelUI.rootPanel.rect.width, brewanimationTime).SetEase(brewPanelAniamtionEasing);
        // The latte art is tinted with the drink's colour, which is white for predefined drinks
        // that have a sprite.
        latteArt.ChangeColorLatteArt(brewDrinkData.DrinkColor);
        latteArt.ActivateLatteArt();
    }

    public void SetUpLatteArtDrinkImage(bool setActive = false, Texture texture = null)
    {
        brewResultPanelUI.SetUpLatteArtDrinkImage(setActive, texture);
    }

    public void GlassAnimationIn()
    {
        brewResultPanelUI.rootPanel.DOAnchorPosX(0f, brewanimationTime).SetEase(brewPanelAniamtionEasing);
    }
    #endregion

    #region Brew Canvas
    /// <summary>
    /// Puts every brew canvas at the off-screen position that ToggleBrewCanvas slides in from. The
    /// brew canvas and the glass go right by their widths, the ingredients go up by their height
    /// and the chat balloon goes left by its width. The black layer is made transparent and hidden,
    /// and the canvas is closed.
    /// </summary>
    public void InitPositionBrewingCanvas()
    {
        // Running slides are killed first, so they do not move anything after the positions are
        // set.
        KillBrewToggleAnimation();
        brewCanvas.anchoredPosition = new Vector2(brewCanvas.rect.width, brewCanvas.anchoredPosition.y);
        ingredientsCanvas.anchoredPosition = new Vector2(ingredientsCanvas.anchoredPosition.x, ingredientsCanvas.rect.height);
        chatBallonCanvas.anchoredPosition = new Vector2(-chatBallonCanvas.rect.width, chatBallonCanvas.anchoredPosition.y);
        brewResultPanelUI.rootPanel.anchoredPosition = new Vector2(brewResultPanelUI.rootPanel.rect.width, 0f);
        backgroundBlackLayerBrewImage.color = new Color(0, 0, 0, 0);
        backgroundBlackLayerBrewImage.gameObject.SetActive(false);
        SetactiveCanvasBrew(false);
    }

    public void SetactiveCanvasBrew(bool setActive)
    {
        canvasBrew.SetActive(setActive);
        // isBrewing follows the canvas's active state.
        isBrewing = setActive;
    }

    protected void KillBrewToggleAnimation()
    {
        brewCanvas.DOKill();
        ingredientsCanvas.DOKill();
        chatBallonCanvas.DOKill();
        brewResultPanelUI.rootPanel.DOKill();
    }

    // The story's brew: opened with its brew event's limits, closed by the dialogue going on at the chosen branch
    public virtual void ToggleBrewCanvas(bool show, bool tweenless = false, string position = "", Action customCameraFunction = null)
    {
        // Killing any slides still running lets an open and a close interrupt each other.
        KillBrewToggleAnimation();
        // With tweenless, every slide takes zero time.
        float time = tweenless ? 0f : brewanimationTime;
        if (show)
        {
            TG_BrewEventScriptableObject brewEvent = TG_GameManager.Instance.dialogueManager._brewEventScriptableObject;
            // Without a brew event, nothing is disabled and the temperature is free.
            SetDisableIngredientList(brewEvent ? brewEvent.DisableIngredientsList : null, brewEvent ? brewEvent.DisableHotCold : 0);
            trashCounter = 0;
            SetactiveCanvasBrew(true);
            // The reset runs after the limits are set, so the button states it refreshes already
            // reflect them.
            ResetIngredients();
            // A previous glass may have slid the brew panel down, so it is put back at y 0 at
            // once.
            brewingPanel.anchoredPosition = new Vector2(brewingPanel.anchoredPosition.x, 0f);
            brewCanvas.DOAnchorPosX(0f, time).SetEase(brewPanelAniamtionEasing);
            chatBallonCanvas.DOAnchorPosX(0f, time).SetEase(brewPanelAniamtionEasing);
            // Brew mode starts only when the ingredients finish sliding in.
            ingredientsCanvas.DOAnchorPosY(0f, time).SetEase(brewPanelAniamtionEasing).OnComplete(() => ChangeGameState(GameState.BREW_MODE));
        }
        else
        {
            brewCanvas.DOAnchorPosX(brewCanvas.rect.width, time).SetEase(brewPanelAniamtionEasing);
            ingredientsCanvas.DOAnchorPosY(ingredientsCanvas.rect.height, time).SetEase(brewPanelAniamtionEasing);
            chatBallonCanvas.DOAnchorPosX(-chatBallonCanvas.rect.width, time).SetEase(brewPanelAniamtionEasing);
            // Closing reuses the trash slide-out to clear the glass and the black layer. When it
            // ends, the canvas is hidden, the state passes through FINISH_BREW_MODE to
            // DIALOGUE_INGAME, and the dialogue's next block runs.
            StartCoroutine(DoTrashBrewAnimation(time, () =>
            {
                SetactiveCanvasBrew(false);
                ChangeGameState(GameState.FINISH_BREW_MODE);
                ChangeGameState(GameState.DIALOGUE_INGAME);
                TG_GameManager.Instance.dialogueManager.ExecuteNextBlock();
            }));
        }

        // A custom camera function replaces the default camera move, for opening and closing
        // alike.
        if (customCameraFunction != null)
        {
            customCameraFunction();
        }
        else
        {
            MoveCameraBrewMode(show, position);
        }
    }

    public virtual void MoveCameraBrewMode(bool isBrewMode, string position)
    {
        TG_GameManager.Instance.cameraManager.MoveCameraBrewMode(isBrewMode, position);
    }

    protected virtual void DisableSmartPhoneBrewMode()
    {
        // Closes the smartphone's brew mode and hides the in-game glass-mode buttons;
        // EnableSmartPhoneBrewMode only shows those buttons again.
        TG_GameManager.Instance.smartPhoneManager.CloseSmartPhoneBrewMode(false);
        TG_GenericSingelton<TG_CanvasUIManager>.Instance.SetActiveIngameButtonUIGlassMode(false);
    }

    protected virtual void EnableSmartPhoneBrewMode()
    {
        TG_GenericSingelton<TG_CanvasUIManager>.Instance.SetActiveIngameButtonUIGlassMode(true);
    }

    // Endless mode's canvases only
    public virtual void ReenableCanvasEndless()
    {
    }

    // Back from the smartphone to the ingredients
    public void HandleShoulderButton()
    {
        // Sets the state on the state manager directly, not through ChangeGameState.
        TG_GenericSingelton<TG_GameStateManager>.Instance.currentState = TG_GameStateManager.State.BREWING;
        SelectAnyInteractableIngredient();
    }

    public void SelectServeGlassButton()
    {
        brewResultPanelUI.currentButtonServeItButton.Select();
    }

    protected void SetChatBallonDialogue(string dialogue)
    {
        chatBallonBrewingText.text = dialogue;
    }

    protected void ChangeGameState(GameState state)
    {
        // The story manager takes precedence; with neither manager present, the state change is
        // dropped.
        if (TG_GameManager.Instance)
        {
            TG_GameManager.Instance.ChangeGameState(state);
        }
        else if (TG_EndlessModeManager.Instance)
        {
            TG_EndlessModeManager.Instance.ChangeInGameState(state);
        }
    }
    #endregion
}
