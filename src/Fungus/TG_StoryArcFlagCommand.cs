/*
 * Fungus command that calls Execute(true) on its story arc asset when one is set, then continues.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Story Flagging", "Mark the Story", 
"Marks the story arc listed in this command as 'Good ending' or 'Normal ending'")]
public class TG_StoryArcFlagCommand : Command
{
    public string description;
    public TG_StoryArcCommandScriptableObject storyArc;

    public override void OnEnter()
    {
        if (storyArc)
        {
            storyArc.Execute(true);
        }
        Continue();
    }
    public override string GetSummary()
    {
        if (storyArc)
        {
            // Rewrites description, for example "mark arc1 as Good". Without an asset, the last
            // stored description is returned unchanged.
            description = "mark " + (storyArc.storyArcData ? storyArc.storyArcData.arcKey : "") + " as " + storyArc.flag;
        }
        return description;
    }
}
