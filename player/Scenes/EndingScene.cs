/*
 * Builds the ending scene in code and hands its parts to the ending cutscene manager. The parts
 * are the settings asset, one item with a photo prefab and two text fields, a credits panel with
 * its roll and closing text, and a blinking skip prompt. Each part is created under the canvas,
 * given its references, then passed to the manager.
 */
using TMPro;
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>The ending: each story arc's photo and texts, then the credits scrolled and the closing text.</summary>
    static void EndingScene()
    {
        SceneBasics();
        var canvas = new GameObject("EndingCanvas", typeof(Canvas)).transform;
        var manager = new GameObject("EndingCutSceneManager").AddComponent<TG_EndingCutSceneManager>();
        manager.singeltonDestroyOnLoad = true;
        Set(manager, "_endingCutsceneSettings", DataAssets.Load<TG_EndingCutsceneSettingsSO>("EndingCutsceneSettings"));

        var item = Ui("EndingItem", canvas, typeof(CanvasGroup), typeof(TG_EndingCutsceneItem)).GetComponent<TG_EndingCutsceneItem>();
        item.canvasGroup = item.GetComponent<CanvasGroup>();
        item.contentPanel = Ui("Photos", item.transform).transform;
        // The photo is built with no parent because it is a prefab; the cast to RectTransform
        // throws if its transform is a plain Transform.
        item.imagePanelPrefab = Engine.Prefab(() =>
        {
            var photo = Ui("EndingPhoto", null, typeof(TG_EndingCutsceneItemImage)).GetComponent<TG_EndingCutsceneItemImage>();
            photo.imagePanel = (RectTransform)photo.transform;
            return photo;
        });
        item.creditsText = Ui("EndingText", item.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        item.credits2Text = Ui("EndingText2", item.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        Set(manager, "endingCutsceneItem", item);

        var credits = Ui("Credits", canvas, typeof(CanvasGroup), typeof(TG_CreditPanelUI)).GetComponent<TG_CreditPanelUI>();
        credits.canvasGroup = credits.GetComponent<CanvasGroup>();
        // Only the credits panel is made fully transparent here; the item's CanvasGroup keeps the
        // alpha it was created with.
        credits.canvasGroup.alpha = 0;
        credits.creditPanel = Ui("CreditRoll", credits.transform).GetComponent<RectTransform>();
        credits.creditText = Label(credits.creditPanel, "CreditText", "", "endingUI/credits");
        // The closing text gets its own CanvasGroup, separate from the credits panel's, so its
        // alpha is set apart from the rest of the credits.
        credits.closingCreditCanvasGroup = Ui("ClosingCredit", credits.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        credits.closingCreditText = Label(credits.closingCreditCanvasGroup.transform, "ClosingText", "", "endingUI/closingCredit");
        Set(manager, "creditPanelUI", credits);

        var skip = Ui("PressAnyToSkip", canvas, typeof(TG_PressAnyToSkipBlinkTextUI)).GetComponent<TG_PressAnyToSkipBlinkTextUI>();
        skip.blinkTextArea = Label(skip.transform, "Text", "");
        skip.blinkDuration = 0.6f;
        Set(manager, "pressAnyToSkipText", skip);
    }
}
