using Spine;
using UnityEngine;

/// <summary>
/// A character's own answer to one event of its spine animations: when the animation fires eventName,
/// the smoke or cigarette effect is shown on boneName, or hidden.
/// </summary>
[CreateAssetMenu(fileName = "CharacterSpineEventHandler", menuName = "Scriptable Objects/Character/Spine Event Handler", order = 5)]
public class TG_CharacterSpineEventHandler : ScriptableObject
{
    public enum SpineEventAction
    {
        ShowSmoke,
        HideSmoke,
        ShowCigarette,
        HideCigarette
    }

    public string eventName;
    public SpineEventAction action;
    public string boneName;

    public void EventHandler(TG_CharacterSpineData characterSpineData, TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name != eventName)
        {
            return;
        }

        switch (action)
        {
            case SpineEventAction.ShowSmoke:
                characterSpineData.CreateSmokeParticle(boneName);
                break;
            case SpineEventAction.HideSmoke:
                characterSpineData.HideSmoke();
                break;
            case SpineEventAction.ShowCigarette:
                characterSpineData.CreateCigaratteParticle(boneName);
                break;
            case SpineEventAction.HideCigarette:
                characterSpineData.HideVFXCigaretteParticle();
                break;
        }
    }
}
