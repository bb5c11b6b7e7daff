using System;
using System.Collections;
using UnityEngine;

// How a comic layout opens, closes and follows the dialogue; a layout without its own animation opens and closes at once.
public abstract class ComicPanelAnimationBase : MonoBehaviour
{
    public virtual IEnumerator DoOpenAnimation(Action onComplete)
    {
        onComplete?.Invoke();
        yield break;
    }

    public virtual IEnumerator DoCloseAnimation(Action onComplete)
    {
        onComplete?.Invoke();
        yield break;
    }

    public virtual void CustomTransistionDialogueByPosition(string position)
    {
    }

    public virtual void CustomTransistionDialogueByCharacter(string character)
    {
    }

    public virtual void DeactiveAllLayoutComicPanel()
    {
    }
}
