/*
 * A drink-ingredient button. Clicking adds its ingredient to the drink manager. Hovering shows a
 * localized brewing tooltip and previews the ingredient's four taste stats, and unhovering hides
 * the tooltip and kills that preview.
 */
using UnityEngine;
using UnityEngine.UI;
using static TG_Static;

public class TG_IngredientButton : TG_Button {
    public Ingredients value;

    [SerializeField]
    private TG_DrinkManager drinkManager;
    private TG_ScriptableIngredient ingredientSO;

    //tooltip
    string tooltipDescriptionText;

    // Start is called before the first frame update
    void Start() {
        Init();
    }

    public void OnButtonClick() {
        drinkManager.AddIngredient(value, button);
    }

    public override void Init() {
        base.Init();
        if(button) {
            //update listener on init
            button.onClick.RemoveAllListeners();
            // Removing the listeners first keeps repeated Init calls from stacking OnButtonClick
            // handlers, but it also drops any listener set in the inspector.
            button.onClick.AddListener(OnButtonClick);
        }

        // A drink manager set in the inspector wins; otherwise the game manager's one is used.
        if (drinkManager == null) {
            drinkManager = TG_GameManager.Instance.drinkManager;
        }

        ingredientSO = TG_Static.GetIngredientScriptableObject(value);

        // The key is drinkDescription/ plus the ingredient ID plus Brewing; with no localizer the
        // tooltip text stays null.
        tooltipDescriptionText = TG_Static.localizer?.DirectLocalization("drinkDescription/" + ingredientSO.ingredientID + "Brewing"); 
    }

    protected override void MouseHoverEvent() {
        if(button.interactable) {
            base.MouseHoverEvent();

            if(TG_ToolTipManager.Instance) {
                TG_ToolTipManager.Instance.ShowToolTip(tooltipDescriptionText, button.transform);
            }

            drinkManager.SetPreviewStatsDrinkUI(ingredientSO.sweetness, ingredientSO.bitterness, ingredientSO.spiciness, ingredientSO.sourness);
        }
    }

    public override void MouseUnHoverEvent() {
        base.MouseUnHoverEvent();

        if (TG_ToolTipManager.Instance) {
            TG_ToolTipManager.Instance.HideToolTip();
        }

        drinkManager.KillAnimationPreviewStatsDrinkUI(ingredientSO.sweetness, ingredientSO.bitterness, ingredientSO.spiciness, ingredientSO.sourness);
    }
}
