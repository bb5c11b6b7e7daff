/*
 * Plays the ending cutscene, then the credits, then loads the in-game scene. Setup runs only when
 * the static initialization check passes: it starts the BGM, hides the item, the skip text and the
 * credit canvas, unlocks all unlockable data, and starts the opening coroutine. Each frame, Update
 * passes its delta to whatever function UpdateFunctionManager holds. That is the cutscene item's
 * function first. Once the item reports completion, it becomes the credit input handler, while the
 * closing coroutine fades the item out and runs the credits. Two presses in quick succession
 * during the credits jump to the same in-game scene.
 */
using System.Collections.Generic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TG_EndingCutSceneManager : TG_BaseUpdateManager<TG_EndingCutSceneManager>
{
	[SerializeField] private TG_EndingCutsceneSettingsSO _endingCutsceneSettings;
	[SerializeField] private TG_EndingCutsceneItem endingCutsceneItem;
	[SerializeField] private TG_CreditPanelUI creditPanelUI;
	[SerializeField] private TG_PressAnyToSkipBlinkTextUI pressAnyToSkipText;
	private bool inputFlag = false;
	private int inputCounter = 0;
	private bool pressAnyToSkipShow = false;
	private float repeatInputTimeCounter = 0;
	
	public override void Awake()
	{
		if (TG_Static.CheckInitialized())
		{
			base.Awake();
			Init();
		}
	}

	private void Init()
	{
		_endingCutsceneSettings.PlayEndingBGM();
		repeatInputTimeCounter = 0;
		pressAnyToSkipText.gameObject.SetActive(false);
		endingCutsceneItem.gameObject.SetActive(false);
		creditPanelUI.closingCreditCanvasGroup.gameObject.SetActive(false);
		UnlockAllUnlockableData();
		StartCoroutine(DoOpeningPanel());
	}

	/// <summary>
	/// Skipping needs two presses. The first press shows the blinking hint and opens a window of
	/// RepeatInputTime seconds. A second press inside that window changes the scene; otherwise the
	/// counter and the hint reset. inputFlag is cleared so the scene change is requested only once.
	/// </summary>
	private void UpdateCreditFunction(float elapsedTime)
	{
		if (inputFlag)
		{
			if (InControl.InputUtils.anyKeyDown || InControl.InputManager.ActiveDevice.AnyButtonWasPressed)
			{
				inputCounter++;
			}

			if (inputCounter >= 2)
			{
				inputFlag = false;
				TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_INGAME, false, true, false, true, 0.6f, 0.3f, 0.5f);
			}
			else if (inputCounter >= 1)
			{
				if (!pressAnyToSkipShow)
				{
					pressAnyToSkipText.gameObject.SetActive(true);
					pressAnyToSkipText.StartFadeText();
					pressAnyToSkipShow = true;
				}
				if (repeatInputTimeCounter < _endingCutsceneSettings.RepeatInputTime)
				{
					repeatInputTimeCounter += elapsedTime;
				}
				else
				{
					repeatInputTimeCounter = 0;
					inputCounter = 0;
					pressAnyToSkipText.StopFadeText();
					pressAnyToSkipText.gameObject.SetActive(false);
					pressAnyToSkipShow = false;
				}
			}
		}
	}

	void Update()
	{
		if (UpdateFunctionManager != null) UpdateFunctionManager(Time.deltaTime);
	}

	IEnumerator DoOpeningPanel()
	{
		yield return new WaitForSeconds(1.2f);
		endingCutsceneItem.gameObject.SetActive(true);
		endingCutsceneItem.canvasGroup.alpha = 1;
		StartCutsceneContent();
	}

	void OnComplete()
	{
		// Swapping the delegate stops the cutscene item from receiving updates.
		UpdateFunctionManager = UpdateCreditFunction;
		StartCoroutine(DoClosingPanel());
		inputFlag = true;
	}

	IEnumerator DoClosingPanel()
	{
		yield return endingCutsceneItem.canvasGroup.DOFade(0, 0.9f).WaitForCompletion();
		endingCutsceneItem.gameObject.SetActive(false);
		yield return StartCoroutine(creditPanelUI.DoCredit());
		TG_GenericSingelton<TG_ChangeScreen>.Instance.ChangeScreen(TG_Static.SCENE_INGAME, false, true, false, true, 0.6f, 0.3f, 0.5f);
	}
	
	private void UnlockAllUnlockableData()
	{
		_endingCutsceneSettings?.UnlockAllUnlockableData();
	}

	private void StartCutsceneContent()
	{
		endingCutsceneItem.InitContent(_endingCutsceneSettings.EndingCutsceneScriptableObjects, OnComplete);
		UpdateFunctionManager = endingCutsceneItem.UpdateFunction;
	}
}
