/*
 * Drives the say dialog for endless mode. Init loads the localized opening and closing lines. The
 * opening plays every line in order by calling itself from each line's completion callback, and
 * the closing plays one random line. Both switch the game state to endless dialogue, share
 * currentIndex, reset it to zero at the end and then run the caller's callback. Init must run
 * first: the stored lengths start at zero, and with zero lengths both methods skip straight to the
 * finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_EndlessModeDialogManager : MonoBehaviour
{
    [SerializeField] private Color32 bartistaNameColor = new Color32(152, 117, 81, 255);
    public List<string> openingDialog = new List<string>();
    public List<string> closingDialog = new List<string>();
    private int currentIndex = 0;
    private int openigDialogueLength = 0;
    private int closingDialogueLength = 0;
    
    public void Init()
    {
        openingDialog = TG_Static.localizer.OpeningEndlessModeDialogueLocalization();
        closingDialog = TG_Static.localizer.ClosingEndlessModeDialogueLocalization();

        openigDialogueLength = openingDialog.Count;
        closingDialogueLength = closingDialog.Count; 
        currentIndex = 0;
    }
    
    /// <summary>
    /// Makes the default say dialog the active one and labels the speaker with the profile name, or
    /// the default player name when no profile is loaded. onComplate runs when the line finishes.
    /// </summary>
    public void SetSayDialogText(string text, System.Action onComplate = null)
    {
        var sayDialog = Fungus.SayDialog.GetSayDialog();
        Fungus.SayDialog.ActiveSayDialog = sayDialog;
        sayDialog.SetActive(true);
        
        string bartiName;
        if (TG_Static.profileData!=null){
            bartiName = TG_Static.profileData.ProfileName;
        }
        else{
            bartiName = TG_Static.PLAYERDEFAULT_NAME;
        }
        sayDialog.SetCharacterName(bartiName, bartistaNameColor);
        sayDialog.Say(text, true, true, true, true, false, null, onComplate);
    }

    public bool ShowDialogueOpening(System.Action onFinishDialogue = null)
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.ENDLESS_DIALOGUE);
        
        if (openigDialogueLength > 0 && currentIndex < openigDialogueLength)
        {
            SetSayDialogText(openingDialog[currentIndex++], () =>
            {
                ShowDialogueOpening(onFinishDialogue);
            });

            return false;
        }
        onFinishDialogue?.Invoke();
        currentIndex = 0;
        return true;
    }
    
    public bool ShowDialogueClosing(System.Action onFinishDialogue = null)
    {
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.ENDLESS_DIALOGUE);
        
        if (closingDialogueLength > 0 && currentIndex < closingDialogueLength)
        {
            // Integer Random.Range excludes the upper bound, so the index falls in 0 to length
            // minus 1.
            currentIndex = Random.Range(0, closingDialogueLength);

            SetSayDialogText(closingDialog[currentIndex], () =>
            {
                // Setting the index to the length makes the recursive call fall through to the
                // finish branch, so only one closing line is shown.
                currentIndex = closingDialogueLength;
                ShowDialogueClosing(onFinishDialogue);
            });

            return false;
        }
        onFinishDialogue?.Invoke();
        currentIndex = 0;
        return true;
    }
}
