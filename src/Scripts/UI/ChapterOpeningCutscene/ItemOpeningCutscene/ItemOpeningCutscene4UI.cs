/// <summary>
/// Cutscene variant with an empty animation step; Show only reveals it.
/// </summary>
public class ItemOpeningCutscene4UI : ItemOpeningCutsceneUI {
	public override void DoAnimationCutScene()
	{
	}
}
