using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The credits after the ending, over the after-credits scene: each credit's text fades in and out on the text item
/// while the image item shows the pictures of the story arc of the same index; when the text has gone,
/// the pictures fade out, and then the next credit comes, until the last.
/// </summary>
public class TG_CreditsEndGameManager : MonoBehaviour
{
    [SerializeField] private TG_EndingItem textItem;
    [SerializeField] private TG_EndingItem imageItem;

    private List<string> credits = new List<string>();
    private int creditIdx;

    public void Initialize()
    {
        credits = TG_Static.localizer.CreditsLocalization();
        creditIdx = 0;
        gameObject.SetActive(credits.Count > 0);

        textItem.currentActiveState = ActiveComponentState.NONE;
        textItem.ChangeState();
        imageItem.currentActiveState = ActiveComponentState.NONE;
        imageItem.ActivateImage();

        ShowCredit();
    }

    public void DeactivateImageItem()
    {
        if (imageItem.fadeOutImageCoroutine != null)
        {
            imageItem.StopCoroutine(imageItem.fadeOutImageCoroutine);
        }

        imageItem.fadeOutImageCoroutine = imageItem.StartCoroutine(imageItem.DoFadeOutImage());
    }

    public void CreditFadeOut()
    {
        creditIdx++;
        if (creditIdx < credits.Count)
        {
            ShowCredit();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void ShowCredit()
    {
        if (creditIdx >= credits.Count)
        {
            return;
        }

        if (creditIdx < TG_Static.allStoryArcKeyList.Count)
        {
            imageItem.InitContent(creditIdx, null);
        }

        textItem.InitContent(creditIdx, credits[creditIdx]);
    }
}
