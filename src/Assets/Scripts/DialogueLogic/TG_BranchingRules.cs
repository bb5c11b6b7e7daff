using System.Collections.Generic;

/// <summary>
/// A branch of a brew event: when the drink served meets every rule, the dialogue goes on at targetBlock and
/// targetCharacter's affection changes by affectionPoints.
/// </summary>
[System.Serializable]
public class TG_DrinkBranchingRule
{
    public List<TG_SpecificBranchingRule> rules = new List<TG_SpecificBranchingRule>();
    public bool exactSequence;
    public bool singleIngredientCheck;
    public int affectionPoints;
    public string targetCharacter;
    public string targetBlock;
}

/// <summary>
/// Whether a branch wants the chapter cleared (YES), not cleared (NO) or either (ANY).
/// </summary>
public enum GameCompletedRule
{
    ANY,
    YES,
    NO
}

/// <summary>
/// A branch of the dialogue taken when the chapter's cleared state and every rule hold.
/// </summary>
[System.Serializable]
public class TG_CustomBranchingRule
{
    public GameCompletedRule gameCompletedRequirement;
    public List<TG_CustomBranchingSpecificRule> rules = new List<TG_CustomBranchingSpecificRule>();
    public string targetBlock;
}

/// <summary>
/// One rule of a custom branch: a character's affection, a drink served at a brew event, a story arc's ending or
/// drinks unlocked, as rule says.
/// </summary>
[System.Serializable]
public class TG_CustomBranchingSpecificRule
{
    public TG_Static.BranchRulesets rule;
    public TG_SpecificCharacterAffectionRule specificCharacterAffectionRule = new TG_SpecificCharacterAffectionRule();
    public string brewId;
    public bool exactSequence;
    public List<TG_SpecificBranchingRule> specificDrinkRuleList = new List<TG_SpecificBranchingRule>();
    public TG_SpecificStoryArcRule storyArcRuleList = new TG_SpecificStoryArcRule();
    public List<TG_ScriptablePredefinedDrink> unlockDrinkList = new List<TG_ScriptablePredefinedDrink>();
}

/// <summary>
/// A character's affection compared with a value; keyBoundAffection names where the sum starts (empty: the
/// dialogue's current bound).
/// </summary>
[System.Serializable]
public class TG_SpecificCharacterAffectionRule
{
    public string characterKey;
    public string keyBoundAffection;
    public TG_Static.Comparator comparator;
    public int affection;
}

/// <summary>
/// A story arc that must have reached this ending.
/// </summary>
[System.Serializable]
public class TG_SpecificStoryArcRule
{
    public TG_ScriptableStoryArcData storyArcData;
    public ArcEndingStatus storyArcStatus;

    public bool CheckRule(TG_ProfileData profileData)
    {
        TG_StoryArcData data = storyArcData ? profileData.GetStoryArcData(storyArcData.arcKey) : null;
        return data != null && data.EndingStatus == storyArcStatus;
    }
}
