/*
 * Drives four stat bars together. SetIndicatorAllStasBars first stops every preview and then fills
 * each bar up to its tier. The Preview and Kill pairs make the segments between a previous and a
 * current tier blink, or stop them again. Every whole-bar loop takes its segment count from the
 * sweetness bar.
 */
using UnityEngine;

public class TG_BarStatsUIManager : MonoBehaviour
{
    public TG_BarStatsUI sweetnessStatsBar;
    public TG_BarStatsUI bitternessStatsBar;
    public TG_BarStatsUI warmthStatsBar;
    public TG_BarStatsUI coolnessStatsBar;

    /// <summary>
    /// Example: with 5 segments and tierSweetness 3, segments 0 to 2 fill and 3 to 4 are emptied. A
    /// bar with fewer segments skips the extra indices because FillBar and EmptyBar ignore them.
    /// </summary>
    public void SetIndicatorAllStasBars(int tierSweetness, int tierBitterness, int tierWarmth, int tierCoolness)
    {
        // This must come first, since stopping a preview sets its segment's alpha to 0 and would
        // erase fills made before it.
        KillAnimationIndicatorStatsBars();
        for (int i = 0; i < sweetnessStatsBar.fillBarStatsImage.Length; i++)
        {
            if (i < tierSweetness)
            {
                sweetnessStatsBar.FillBar(i); 
            }
            else
            {
                sweetnessStatsBar.EmptyBar(i);
            }

            if (i < tierBitterness)
            {
                bitternessStatsBar.FillBar(i);
            }
            else
            {
                bitternessStatsBar.EmptyBar(i);
            }

            if (i < tierWarmth)
            {
                warmthStatsBar.FillBar(i);
            }
            else
            {
                warmthStatsBar.EmptyBar(i);
            }
            
            if (i < tierCoolness)
            {
                coolnessStatsBar.FillBar(i);
            }
            else
            {
                coolnessStatsBar.EmptyBar(i);
            }
        }
    }

    /// <summary>
    /// Blinks segments previous to current minus one, e.g. 2 and 4 blink segments 2 and 3; when
    /// current is not greater than previous, nothing happens.
    /// </summary>
    public void PreviewIndicatorSweetnessStatsBar(int previousTierSweetness, int currentTierSweetness)
    {
        for (int i = previousTierSweetness; i < currentTierSweetness; i++)
        {
            sweetnessStatsBar.PreviewFillBar(i); 
        }
    }

    public void PreviewIndicatorBitternessStatsBar(int previousTierBitterness, int currentTierBitterness)
    {
        for (int i = previousTierBitterness; i < currentTierBitterness; i++)
        {
            bitternessStatsBar.PreviewFillBar(i);
        }
    }

    public void PreviewIndicatorWarmthStatsBar(int previousTierWarmth, int currentTierWarmth)
    {
        for (int i = previousTierWarmth; i < currentTierWarmth; i++)
        {
            warmthStatsBar.PreviewFillBar(i);
        }
    }

    public void PreviewIndicatorCoolnessStatsBar(int previousTierCoolness, int currentTierCoolness)
    {
        for (int i = previousTierCoolness; i < currentTierCoolness; i++)
        {
            coolnessStatsBar.PreviewFillBar(i);
        }
    }

    /// <summary>
    /// To clear the blinking, use the same range that was passed to the matching preview call.
    /// </summary>
    public void KillAnimationIndicatorSweetnessStatsBar(int previousTierSweetness, int currentTierSweetness)
    {
        for (int i = previousTierSweetness; i < currentTierSweetness; i++)
        {
            sweetnessStatsBar.KillPreviewAnimation(i);
        }
    }

    public void KillAnimationIndicatorBitternessStatsBar(int previousTierBitterness, int currentTierBitterness)
    {
        for (int i = previousTierBitterness; i < currentTierBitterness; i++)
        {
            bitternessStatsBar.KillPreviewAnimation(i);
        }
    }

    public void KillAnimationIndicatorWarmthStatsBar(int previousTierWarmth, int currentTierWarmth)
    {
        for (int i = previousTierWarmth; i < currentTierWarmth; i++)
        {
            warmthStatsBar.KillPreviewAnimation(i);
        }
    }

    public void KillAnimationIndicatorCoolnessStatsBar(int previousTierCoolness, int currentTierCoolness)
    {
        for (int i = previousTierCoolness; i < currentTierCoolness; i++)
        {
            coolnessStatsBar.KillPreviewAnimation(i);
        }
    }

    /// <summary>
    /// Stops the previews on every segment of all four bars and leaves each one empty.
    /// </summary>
    public void KillAnimationIndicatorStatsBars()
    {
        for (int i = 0; i < sweetnessStatsBar.fillBarStatsImage.Length; i++)
        {
            sweetnessStatsBar.KillPreviewAnimation(i);
            bitternessStatsBar.KillPreviewAnimation(i);
            warmthStatsBar.KillPreviewAnimation(i);
            coolnessStatsBar.KillPreviewAnimation(i);
        }
    }
}
