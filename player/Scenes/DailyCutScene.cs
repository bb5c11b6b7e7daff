using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    /// <summary>The day's cutscene: the café at nightfall under the day's weather, the day and date typed, then press any key.</summary>
    static void DailyCutScene()
    {
        SceneBasics();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var manager = new GameObject("TG_CutSceneAnimationManager").AddComponent<TG_CutSceneAnimationManager>();
        Set(manager, "dialogueText", UiChild<Text>(canvas, "DayText"));
        var pressAny = UiChild<TG_BlinkingText>(canvas, "PressAnyKey");
        pressAny.blinkTextArea = pressAny.gameObject.AddComponent<Text>();
        pressAny.blinkTextArea.text = "Press any key";
        Set(manager, "pressAnyText", pressAny);
        Set(manager, "hsvMaterial", new Material((Shader)null) { name = "SkyHSV" });
        Set(manager, "moonSpriteRenderer", new GameObject("Moon").AddComponent<SpriteRenderer>());
    }
}
