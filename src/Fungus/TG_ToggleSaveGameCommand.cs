/*
 * Fungus command that switches the pause menu to the normal-build setup when saving is enabled, or
 * to the demo-build setup after a short delay when it is not.
 */
using Fungus;
using System.Collections;
using UnityEngine;

[CommandInfo("Save Stuff", "Toggle Save Menu", "Hide/show the save menu in pause game")]
public class TG_ToggleSaveGameCommand : Command
{
    public string description;
    public bool enableSave;

    public override void OnEnter()
    {
        if (enableSave)
        {
            if (TG_GenericSingelton<TG_GameManager>.Instance != null)
            {
                TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ActivateNormalBuildPause();
            }
        }
        else
        {
            if (TG_GenericSingelton<TG_GameManager>.Instance != null)
            {
                StopCoroutine(DelayCoroutine());
                StartCoroutine(DelayCoroutine());
            }
        }

        // Continue runs before the delayed switch fires, so the flowchart moves on first.
        Continue();
    }

    /// <summary>
    /// WaitForSecondsRealtime counts unscaled time, so the 0.03 second delay still ends while the
    /// game is paused at time scale zero.
    /// </summary>
    private IEnumerator DelayCoroutine()
    {
        yield return new WaitForSecondsRealtime(0.03f);
        TG_GenericSingelton<TG_GameManager>.Instance.optionsUIManager.ActivateDemoBuildPause();
    }
    public override string GetSummary()
    {
        return description;
    }
    public override Color GetButtonColor()
    {
        return new Color32(128, 255, 255, 255);
    }
}
