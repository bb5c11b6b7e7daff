/*
 * Shows or hides a cutscene panel by switching its GameObject and setting canvas alpha to 1 or 0.
 * Show calls the overridable animation hook after the panel is visible.
 */
using UnityEngine;

public class ItemOpeningCutsceneUI : MonoBehaviour, IItemOpenigCutsceneUI
{
	public CanvasGroup canvasGroup;

	public void Show()
	{
		this.gameObject.SetActive(true);
		canvasGroup.alpha = 1;
		DoAnimationCutScene();
	}

	public void Hide()
	{
		canvasGroup.alpha = 0;
		this.gameObject.SetActive(false);
	}

	public virtual void DoAnimationCutScene(){
	}
}
