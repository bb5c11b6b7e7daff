/// <summary>
/// Cutscene variant whose animation override is empty; showing it just reveals it.
/// </summary>
public class ItemOpeningCutscene2UI : ItemOpeningCutsceneUI {
	public override void DoAnimationCutScene()
	{
	}
}
