/*
 * Builds the opening cut scene's objects in code. After SceneBasics, one canvas holds four panels,
 * and each panel gets its own CanvasGroup, which is then stored in the panel's canvasGroup field.
 * The same canvas holds a dialogue text, an empty credit label and a black layer, and a manager
 * object receives all of them through Set, one field name at a time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>The opening: a panel for each of the four parts of the story, their typed lines and the credit of each.</summary>
    static void OpeningCutScene()
    {
        SceneBasics();
        var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
        var panels = new ItemOpeningCutsceneUI[4];
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i] = Ui("Cutscene" + (i + 1), canvas, typeof(ItemOpeningCutsceneUI), typeof(CanvasGroup)).GetComponent<ItemOpeningCutsceneUI>();
            panels[i].canvasGroup = panels[i].GetComponent<CanvasGroup>();
        }

        var manager = new GameObject("OpeningCutSceneManager").AddComponent<TG_OpeningCutSceneManager>();
        manager.singeltonDestroyOnLoad = true;
        Set(manager, "cutsceneItemUI", panels);
        Set(manager, "dialogueText", Ui("DialogueText", canvas, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        Set(manager, "creditText", Label(canvas, "CreditText", ""));
        Set(manager, "blackLayerImageCanvasGroup", Ui("BlackLayer", canvas, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
    }
}
