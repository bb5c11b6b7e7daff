/*
 * Shows one stat bar as an array of segment images, with each segment drawn full or empty by
 * setting its alpha to 1 or 0. A preview makes a segment blink: it is hidden, then a coroutine
 * turns it on and off every 0.6 s until it is stopped. Each segment keeps its own coroutine
 * handle, but the loop flag is shared by all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_BarStatsUI : MonoBehaviour
{
    public Image[] fillBarStatsImage;

    /// <summary>
    /// One slot per segment, sized in Awake to match fillBarStatsImage.
    /// </summary>
    private Coroutine[] animationCorutine;
    /// <summary>
    /// Shared by every segment, so stopping any segment clears it for all loops; another loop still
    /// running leaves at its next check unless a new preview has set the flag again.
    /// </summary>
    private bool playAniamtion = false;

    private void Awake()
    {
        animationCorutine = new Coroutine[fillBarStatsImage.Length];
    }

    /// <summary>
    /// Indices at or past the segment count are ignored.
    /// </summary>
    public void FillBar(int index)
    {
        if (index < this.fillBarStatsImage.Length)
        {
            fillBarStatsImage[index].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    public void EmptyBar(int index)
    {
        if (index < this.fillBarStatsImage.Length)
        {
            fillBarStatsImage[index].color = new Color(1.0f, 1.0f, 1.0f, 0f);
        }
    }

    public void PreviewFillBar(int index)
    {
        if (index < this.fillBarStatsImage.Length)
        {
            this.fillBarStatsImage[index].color = new Color(1.0f, 1.0f, 1.0f, 0f);
            PlayAnimationPreviewStats(index);
        }
    }

    /// <summary>
    /// The alpha is reset after stopping because the coroutine can be stopped while the segment is
    /// visible.
    /// </summary>
    public void KillPreviewAnimation(int index)
    {
        if (index < this.fillBarStatsImage.Length)
        {
            StopAnimationPreviewStats(index);
            fillBarStatsImage[index].color = new Color(1.0f, 1.0f, 1.0f, 0f);
        }
    }

    private IEnumerator DoAnimationPreviewStats(int index)
    {
        while (playAniamtion)
        {
            // The first wait happens while the segment is hidden, so a blink starts invisible.
            yield return new WaitForSeconds(0.6f);
            this.fillBarStatsImage[index].color = new Color(1.0f, 1.0f, 1.0f, 1f);
            yield return new WaitForSeconds(0.6f);
            this.fillBarStatsImage[index].color = new Color(1.0f, 1.0f, 1.0f, 0f);
        }
    }

    private void PlayAnimationPreviewStats(int index)
    {
        if (playAniamtion)
        {
            StopAnimationPreviewStats(index);
        }
        playAniamtion = true;
        animationCorutine[index] = StartCoroutine(DoAnimationPreviewStats(index));
    }

    private void StopAnimationPreviewStats(int index)
    {
        playAniamtion = false;
        if(animationCorutine[index]!=null)
        {
            StopCoroutine(animationCorutine[index]);
            animationCorutine[index] = null;
        }
    }
}
