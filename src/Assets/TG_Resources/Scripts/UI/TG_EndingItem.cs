/*
 * One credits entry that shows either story-arc ending pictures or a line of credit text, with
 * timed fades. currentActiveState picks the mode: ChangeState moves NONE to TEXT, then TEXT to
 * IMAGE, and then stays. InitContent fills and fades in the images while the state is NONE, or the
 * text while it is TEXT. The text fades in, holds and fades out by itself, telling
 * creditsEndGameManager to deactivate the image item along the way. DoFadeOutImage fades the
 * images and then asks that manager to fade the credits out.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections;

using DG.Tweening;



public class TG_EndingItem : MonoBehaviour

{

    public Text creditsText;

    public ActiveComponentState currentActiveState;



    Coroutine fadeOutCoroutine = null;

    Coroutine fadeInCoroutine = null;



    public Coroutine fadeOutImageCoroutine = null;

    Coroutine fadeInImageCoroutine = null;



    public void ActivateText()

    {

        creditsText.gameObject.SetActive(true);



        for (int endingIdx = 0; endingIdx < endingImages.Count; endingIdx++)

        {

            endingImages[endingIdx].gameObject.SetActive(false);

        }

    }



    public void ActivateImage()

    {

        creditsText.gameObject.SetActive(false);



        for (int endingIdx = 0; endingIdx < endingImages.Count; endingIdx++)

        {

            endingImages[endingIdx].gameObject.SetActive(true);

        }

    }



    public void ChangeState()

    {

        if (currentActiveState == ActiveComponentState.NONE)

        {

            currentActiveState = ActiveComponentState.TEXT;

            ActivateText();

        }

        else if (currentActiveState == ActiveComponentState.TEXT)

        {

            currentActiveState = ActiveComponentState.IMAGE;

            ActivateImage();

        }

    }



    /// <summary>
    /// Counts the leading endingImages slots that InitContent filled, and DoFadeInImage fades in
    /// only these.
    /// </summary>
    int assignSpriteIdx = 0;



    public void InitContent(int creditIdx, string text)

    {

        // Everything starts transparent, and the images are reactivated so the unused ones can be
        // hidden again below.
        creditsText.DOFade(0, 0);



        for (int endingIdx = 0; endingIdx < endingImages.Count; endingIdx++)

        {

            endingImages[endingIdx].DOFade(0, 0);

            endingImages[endingIdx].gameObject.SetActive(true);

        }



        if (currentActiveState == ActiveComponentState.NONE)

        {

            // creditIdx indexes the global arc key list, and that key reads both the arc's static
            // data and the profile's progress for it.
            string arcId = TG_Static.allStoryArcKeyList[creditIdx];

            TG_ScriptableStoryArcData storyArcData = TG_Static.allStoryArcData[arcId];



            // Sprites are packed from slot 0: first the background, then the good or normal ending
            // picture. With a background sprite and a GOOD ending that has a sprite, slots 0 and 1
            // are filled and this ends at 2. Any other ending status adds nothing, and two filled
            // slots need endingImages to hold at least two images.
            assignSpriteIdx = 0;



            if (storyArcData.bgEndingSprite != null)

            {

                endingImages[assignSpriteIdx].sprite = storyArcData.bgEndingSprite;

                assignSpriteIdx++;

            }



            TG_StoryArcData storyData = TG_Static.profileData.StoryArcList[arcId];

            if (storyData.EndingStatus == ArcEndingStatus.GOOD)

            {

                if (storyArcData.goodEndingSprite != null)

                {

                    endingImages[assignSpriteIdx].sprite = storyArcData.goodEndingSprite;

                    assignSpriteIdx++;

                }

            }

            else if (storyData.EndingStatus == ArcEndingStatus.NORMAL)

            {

                if (storyArcData.normalEndingSprite != null)

                {

                    endingImages[assignSpriteIdx].sprite = storyArcData.normalEndingSprite;

                    assignSpriteIdx++;

                }

            }



            for (int endingIdx = assignSpriteIdx; endingIdx < endingImages.Count; endingIdx++)

            {

                endingImages[endingIdx].gameObject.SetActive(false);

            }



            // Stopping the stored coroutine first keeps two delayed fade-ins from running for the
            // same item.
            if (fadeInImageCoroutine != null)

                StopCoroutine(fadeInImageCoroutine);



            fadeInImageCoroutine = StartCoroutine(DoFadeInImage());

        }

        else if (currentActiveState == ActiveComponentState.TEXT)

        {

            creditsText.text = text;



            if (fadeInCoroutine != null)

                StopCoroutine(fadeInCoroutine);



            fadeInCoroutine = StartCoroutine(DoFadeinText());

        }

    }



    IEnumerator DoFadeinText()

    {

        // The waits use real time: the text stays invisible for 1 s and fades in over 1 s.
        // DoFadeOutText then holds 1 s and fades it out over 1 s, four seconds in all.
        yield return new WaitForSecondsRealtime(1);

        yield return creditsText.DOFade(1, 1).WaitForCompletion();

        if (fadeOutCoroutine != null)

            StopCoroutine(fadeOutCoroutine);



        fadeOutCoroutine = StartCoroutine(DoFadeOutText());

    }



    IEnumerator DoFadeOutText()

    {

        yield return new WaitForSecondsRealtime(1);

        TG_GenericSingelton<TG_GameManager>.Instance.creditsEndGameManager.DeactivateImageItem();

       

        yield return creditsText.DOFade(0, 1).WaitForCompletion();

    }



    IEnumerator DoFadeInImage()

    {

        yield return new WaitForSecondsRealtime(1);

        for (int endingIdx = 0; endingIdx < assignSpriteIdx; endingIdx++)

        {

            endingImages[endingIdx].DOFade(1f, 1f);

        }

    }



    /// <summary>
    /// Fades every image, not only the filled ones. The 1 s wait matches the fade length, so
    /// CreditFadeOut comes after it.
    /// </summary>
    public IEnumerator DoFadeOutImage()

    {

        for (int endingIdx = 0; endingIdx < endingImages.Count; endingIdx++)

        {

            endingImages[endingIdx].DOFade(0f, 1f);

        }



        yield return new WaitForSecondsRealtime(1);

        TG_GenericSingelton<TG_GameManager>.Instance.creditsEndGameManager.CreditFadeOut();

    }



    public System.Collections.Generic.List<Image> endingImages = new System.Collections.Generic.List<Image>();

}
