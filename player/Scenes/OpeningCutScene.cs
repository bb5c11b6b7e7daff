using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>The opening: a panel for each of the four parts of the story, their typed lines and the credit of each.</summary>
    static void OpeningCutScene()
    {
        SceneBasics();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var panels = new ItemOpeningCutsceneUI[4];
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i] = UiChild<ItemOpeningCutsceneUI>(canvas, "Cutscene" + (i + 1));
            panels[i].canvasGroup = panels[i].gameObject.AddComponent<CanvasGroup>();
        }

        var manager = new GameObject("TG_OpeningCutSceneManager").AddComponent<TG_OpeningCutSceneManager>();
        manager.singeltonDestroyOnLoad = true;
        Set(manager, "cutsceneItemUI", panels);
        Set(manager, "dialogueText", UiChild<TextMeshProUGUI>(canvas, "DialogueText"));
        Set(manager, "creditText", UiChild<Text>(canvas, "CreditText"));
        Set(manager, "blackLayerImageCanvasGroup", UiChild<CanvasGroup>(canvas, "BlackLayer"));
    }
}
