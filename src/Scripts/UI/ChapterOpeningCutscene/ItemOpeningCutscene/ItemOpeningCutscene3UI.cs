/*
 * Cutscene variant with an empty DoAnimationCutScene, so Show only makes it visible.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemOpeningCutscene3UI : ItemOpeningCutsceneUI {
	public override void DoAnimationCutScene()
	{
	}
}
