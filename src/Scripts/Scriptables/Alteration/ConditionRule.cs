using System.Collections.Generic;

/// <summary>
/// A condition on the profile: the chapter cleared or not, and story arcs ended as named.
/// </summary>
[System.Serializable]
public class ConditionRule
{
    public GameCompletedRule gameCompletedRequirement;
    public List<TG_SpecificStoryArcRule> storyArcRules = new List<TG_SpecificStoryArcRule>();

    public virtual bool CheckRule(TG_ProfileData profileData, TG_SpecificChapterProfileData chapterData)
    {
        bool cleared = chapterData != null && chapterData.GameCleared;
        if ((gameCompletedRequirement == GameCompletedRule.YES && !cleared) || (gameCompletedRequirement == GameCompletedRule.NO && cleared))
        {
            return false;
        }
        return storyArcRules.TrueForAll(rule => rule.CheckRule(profileData));
    }
}
