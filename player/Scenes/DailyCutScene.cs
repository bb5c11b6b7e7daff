using UnityEngine;

public static partial class SceneTable
{
    /// <summary>The day's cutscene: the café at nightfall under the day's weather, the day and date typed, then press any key.</summary>
    static void DailyCutScene()
    {
        SceneBasics();
        var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
        var manager = new GameObject("CutSceneAnimationManager").AddComponent<TG_CutSceneAnimationManager>();
        Set(manager, "dialogueText", Label(canvas, "DayText", ""));
        var pressAny = Ui("PressAnyKey", canvas, typeof(TG_BlinkingText)).GetComponent<TG_BlinkingText>();
        pressAny.blinkTextArea = Label(pressAny.transform, "Text", "", "generalUI/pressAnyButtonPC");
        Set(manager, "pressAnyText", pressAny);
        Set(manager, "hsvMaterial", new Material((Shader)null) { name = "SkyHSV" });
        Set(manager, "moonSpriteRenderer", new GameObject("Moon").AddComponent<SpriteRenderer>());
    }
}
