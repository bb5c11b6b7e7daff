/*
 * Data asset for one brew event, holding its id, disabled ingredients, hot/cold value, target
 * character, barista, drink branching rules, items and dialogue container.
 * GetAllTargetRaiseAffefction lists the distinct target characters of the branching rules.
 * GetItemsCheck returns the item list only when hasItem is set and every condition rule passes,
 * and an empty list otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BrewEvent", menuName = "Scriptable Objects/Brew/New Brew Event", order = 4)]
[System.Serializable]
public class TG_BrewEventScriptableObject : ScriptableObject
{
    //--------------------------------------------- Case A -------------------------------------
    public List<string> GetAllTargetRaiseAffefction() {
        // Keeps first-seen order: targets A, B, A give [A, B].
        List<string> dataResult = new List<string>();

        //check on branchingRuleList
        for (int i = 0; i < branchingRules.Count; i++)
        {
            if (!(dataResult.Contains(branchingRules[i].targetCharacter)))
            {
                dataResult.Add(branchingRules[i].targetCharacter);
            }
        }

        return dataResult;
    }

    //---------------------------- New Property --------------------------- ------------ Properties from here  
    #region New Property Data

    public string Id{
        set { id = value; }
        get { return id; }
    }

    public List<TG_Static.Ingredients> DisableIngredientsList {
        set { disableIngredientsList = value; }
        get { return disableIngredientsList; }
    }

    public List<TG_DrinkBranchingRule> BranchingRules {
        set { branchingRules = value; }
        get { return branchingRules; }
    }
    
    public int DisableHotCold{
        set { disableHotCold = value; }
        get { return disableHotCold; }
    }
    
    public string TargetCharacterBrew{
        set { targetCharacterBrew = value; }
        get { return targetCharacterBrew; }
    }

    public TG_ScriptableCharacterData TheBarista {
        set { theBarista = value; }
        get { return theBarista; }
    }
    
    public bool HasItem
    {
        set { hasItem = value; }
        get { return hasItem; }
    }

    public List<TG_InventoryItem> ItemList
    {
        set { itemListList = value; }
        get { return itemListList; }
    }
    
    public TG_DialogueContainerScriptableObject DialogueContainerScriptableObject
    {
        set { _dialogueContainerScriptableObject = value; }
        get { return _dialogueContainerScriptableObject; }
    }

    #endregion
    // Methods
    public bool CheckItemListContain(string itemKey)
    {
        // Null or whitespace keys return false before the list is scanned.
        if (string.IsNullOrWhiteSpace(itemKey))
        {
            return false;
        }
        for (int i = 0; i < itemListList.Count; i++)
        {
            if (itemListList [i].ItemKey == itemKey)
            {
                return true;
            }
        }
        return false;
    }

    [SerializeField] private List<TG_Static.Ingredients> disableIngredientsList = new List<TG_Static.Ingredients>();
    [SerializeField] private List<TG_DrinkBranchingRule> branchingRules = new List<TG_DrinkBranchingRule>();
    [SerializeField] private List<ConditionRule> _conditionRules = new List<ConditionRule>();
    /// <summary>
    /// One shared instance is returned by every failed GetItemsCheck, so anything a caller adds to
    /// it shows up in later results.
    /// </summary>
    private List<TG_InventoryItem> _emptyItemListList = new List<TG_InventoryItem>();
    
    #region FormerlySerializedAs

    [SerializeField] private string id;
    [SerializeField] private int disableHotCold = 0;
    [SerializeField] private string targetCharacterBrew;
    [SerializeField] private TG_ScriptableCharacterData theBarista;
    [SerializeField] private bool hasItem;
    [SerializeField] private List<TG_InventoryItem> itemListList;
    
    [SerializeField] private TG_DialogueContainerScriptableObject _dialogueContainerScriptableObject;

    #endregion

    public List<TG_InventoryItem> GetItemsCheck()
    {
        // hasItem is tested first, so the condition rules and profile lookup run only for events
        // flagged as having items.
        if (hasItem && CheckRuleItems())
        {
            // Returns the serialized list itself, not a copy.
            return itemListList;
        }

        return _emptyItemListList ;
    }

    /// <summary>
    /// All rules must pass; rules [pass, fail, pass] return false at index 1, and an empty rule
    /// list returns true.
    /// </summary>
    private bool CheckRuleItems()
    {
        TG_ProfileData profileData = TG_Static.profileData ;
        string chapterKey = TG_Static.currentContentData.key;
        // The chapter lookup runs even when there are no rules.
        TG_SpecificChapterProfileData specificChapterProfileData = profileData.GetSpecificChapterData(chapterKey);
        int count = _conditionRules.Count;

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                bool haveRule = _conditionRules[i].CheckRule(profileData, specificChapterProfileData);
                if (!haveRule)
                {
                    return false;
                }
            }
        }
        else
        {
            return true;
        }

        return true;
    }
}
