/*
 * Parks the newspaper, cup and button just off their resting places, then a coroutine slides them
 * in one after another, fades in the button group, sets the reading state and re-enables both
 * buttons. Init must run before DoAnimateNewsPaper, because it records the cup position the
 * animation returns to. Either button hides the newspaper through the save/load manager.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using VelnoDex.BaristaLife;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TG_NewspaperContent : MonoBehaviour
{
	public RectTransform rectTransformComponent;
	public RectTransform cupRectTransform;
	public TextMeshProUGUI mainHeadline;
	public TextMeshProUGUI bigNews;
	public TextMeshProUGUI smallNews;
	public Text dateText;

	[SerializeField]
	private float offsetNewspaper = 40, offsetButton = 40;

	[SerializeField]
	private CanvasGroup buttonStartDayCanvasGroup;

	public Button newspaperButton;
	public Button newspaperButton2;
	public Image newspaperIllustration;

	[SerializeField] private AudioClip newspaperSFX;
	[SerializeField] private AudioClip glassSFX;

	private Vector2 cupRectTransform_anchoredPosition;

	public void Init()
	{
		// Saved before the cup is moved so DoAnimateNewsPaper can slide it back here.
		cupRectTransform_anchoredPosition = cupRectTransform.anchoredPosition;
		// Offsets the cup by its own size, e.g. a 200x150 rect goes to (200, -150).
		cupRectTransform.anchoredPosition = new Vector2(cupRectTransform.rect.width,
			-cupRectTransform.rect.height);
		rectTransformComponent.anchoredPosition = new Vector2(rectTransformComponent.anchoredPosition.x,
			-rectTransformComponent.rect.height);
		var newspaperButtonRectTransform = newspaperButton.GetComponent<RectTransform>();
		newspaperButtonRectTransform.anchoredPosition = new Vector2(newspaperButtonRectTransform.anchoredPosition.x,
			-newspaperButtonRectTransform.rect.height);

		// Keeps an assigned CanvasGroup; if none is assigned, one is added to newspaperButton so
		// the later DOFade always has a target.
		buttonStartDayCanvasGroup = buttonStartDayCanvasGroup != null ? buttonStartDayCanvasGroup.GetComponent<CanvasGroup>() : null;
		if (buttonStartDayCanvasGroup != null)
		{
			buttonStartDayCanvasGroup.alpha = 0;
		}
		else
		{
			buttonStartDayCanvasGroup = newspaperButton.gameObject.AddComponent<CanvasGroup>();
			buttonStartDayCanvasGroup.alpha = 0;
		}
		
		newspaperButton.onClick.AddListener(OnClickNewspaper);
		newspaperButton2.onClick.AddListener(OnClickNewspaper);
	}

	public void OnClickNewspaper()
	{
		TG_GameManager.Instance.saveLoadInGameManager.HideNewspaper();
	}

	public IEnumerator DoAnimateNewsPaper()
	{
		// Buttons stay disabled for the whole sequence, so a click cannot hide the newspaper
		// mid-animation.
		SetIntractableButton(false);
		TG_AudioManager.Instance.PlaySfx(newspaperSFX);
		yield return rectTransformComponent.DOAnchorPosY(
			0 + offsetNewspaper,
			.9f).SetEase(Ease.OutQuad).WaitForCompletion();
		yield return cupRectTransform.DOAnchorPos(cupRectTransform_anchoredPosition,
			.6f).SetEase(Ease.OutQuad).WaitForCompletion();
		TG_AudioManager.Instance.PlaySfx(glassSFX);
		// Not awaited, so the fade runs alongside the 0.3-second button slide.
		buttonStartDayCanvasGroup.DOFade(1, .3f);
		var newspaperButtonRectTransform = newspaperButton.GetComponent<RectTransform>();
		yield return newspaperButtonRectTransform.DOAnchorPosY(
			0 + offsetButton,
			.3f).WaitForCompletion();
		// Reached only after the button slide completes.
		TG_GameStateManager.Instance.currentState = TG_GameStateManager.State.READING_NEWSPAPER;
		SetIntractableButton(true);
	}

	public void SetIntractableButton(bool intractable)
	{
		newspaperButton.interactable = intractable;
		newspaperButton2.interactable = intractable;
	}
}
