/// <summary>
/// Cutscene variant with an empty animation hook, so Show only reveals it.
/// </summary>
public class ItemOpeningCutscene1UI : ItemOpeningCutsceneUI {
	public override void DoAnimationCutScene()
	{
	}
}
