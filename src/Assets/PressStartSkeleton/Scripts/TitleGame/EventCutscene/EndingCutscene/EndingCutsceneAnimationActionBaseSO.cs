/*
 * Base for one step of the ending cutscene: it plays a DOTween sequence that any key or controller
 * button can cut short. Execute is a coroutine that stores the cutscene asset and item for
 * subclasses and builds a fresh sequence. Subclasses fill that sequence in InitAnimation through
 * AppendAnimation and JoinAnimation, and Execute then plays it. It waits until the sequence stops
 * or a skip input arrives, adds _delayToNextAction only when not skipped, then calls OnComplete.
 */
using System.Collections;
using DG.Tweening;
using InControl;
using UnityEngine;

public class EndingCutsceneAnimationActionBaseSO : ScriptableObject
{
    private bool _isSkip;
    protected TG_EndingCutsceneScriptableObject _cutsceneScriptableObject;
    protected TG_EndingCutsceneItem _endingItem;
    /// <summary>
    /// Pause in seconds after a naturally finished animation; a skip bypasses it.
    /// </summary>
    [SerializeField] private float _delayToNextAction = 1.2f;
    private Sequence _animationSequence;

    public IEnumerator Execute(TG_EndingCutsceneScriptableObject cutsceneScriptableObject,
        TG_EndingCutsceneItem endingItem)
    {
        _isSkip = false;
        _cutsceneScriptableObject = cutsceneScriptableObject;
        _endingItem = endingItem;
        PlayAnimation();

        yield return WaitUntilEndOrSkipped();

        if (!_isSkip) yield return new WaitForSeconds(_delayToNextAction);
        OnComplete();
    }

    protected virtual void InitAnimation()
    {
    }

    protected virtual void OnComplete()
    {
        // Kill(true) completes the sequence before killing it, so a skipped animation snaps every
        // tween to its end value.
        _animationSequence.Kill(true);
    }

    /// <summary>
    /// Usable only during InitAnimation, because the sequence is created just before that call.
    /// </summary>
    protected void AppendAnimation(Tween tween)
    {
        _animationSequence.Append(tween);
    }

    protected void JoinAnimation(Tween tween)
    {
        _animationSequence.Join(tween);
    }

    private void PlayAnimation()
    {
        _animationSequence = DOTween.Sequence();

        InitAnimation();

        _animationSequence.Play();
    }

    private IEnumerator WaitUntilEndOrSkipped()
    {
        while (_animationSequence.IsPlaying())
        {
            // Yields first, so input is checked once per frame while the sequence plays; a skip
            // leaves the sequence running until OnComplete finishes it.
            yield return null;
            if (InputUtils.anyKeyDown || InputManager.ActiveDevice.AnyButtonWasPressed)
            {
                _isSkip = true;
                break;
            }
        }
    }
}
