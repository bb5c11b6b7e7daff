/*
 * Routes a give-item action to a Fungus dialogue response. CheckItemResponse stores the caller's
 * flowchart, return block, character and item, stops the caller, then runs a block named after the
 * character and item in a per-day reactions flowchart, falling back to wrong-item reactions. When
 * no response block can run, or when ExecuteFlowchartAfterResponse is called, the caller's
 * flowchart resumes at the stored block and the stored fields are cleared. It also records
 * give-item statistics, plus "forget" statistics against an optional brew event's expected items.
 */
using System.Collections.Generic;
using Fungus;
using UnityEngine;

public class TG_GiveItemResponseManager : MonoBehaviour
{
    public static readonly string GENERIC_WRONG_ITEM_FLOWCHART = "GiveItemWrongReactions";
    /// <summary>
    /// [CHARACTERNAME] is replaced with the target character, so "Guard" looks for block
    /// "Guard-GiveItemWrongReactions".
    /// </summary>
    public static readonly string CHARACTER_WRONG_ITEM_BLOCKNAME = "[CHARACTERNAME]-GiveItemWrongReactions";
    public static readonly string GENERIC_WRONG_ITEM_BLOCKNAME = "GiveItemWrongReactions";
    private const string DAY_TAG = "[DAY]";
    /// <summary>
    /// [DAY] is replaced by the caller flowchart's name, so a flowchart named "Day2" maps to
    /// "Day2GiveItemReactions".
    /// </summary>
    private const string GIVEITEMFLOWCHARTNAME = "[DAY]GiveItemReactions";
    private const string CHARACTER_TAG = "[CHARACTERNAME]";

    public static readonly string RESPOSE_CHARACTER_VARIABLE = "responseCharacter";

    //Global Param
    private TG_SaveLoadInGameManager _saveLoadInGameManager;
    /// <summary>
    /// Fields from here to lastGiveItem describe the pending response; Reset clears all of them
    /// except blockItemTarget.
    /// </summary>
    public Flowchart previousFlowchart;
    public string targetFlowchartBlockAfterFinishResponse;
    public string targetCharacter;
    public Flowchart currentResponseFlowchart;
    public string blockItemTarget;
    [SerializeField] private TG_InventoryItem lastGiveItem;
    /// <summary>
    /// Set at the start of ExecuteItemResponse and cleared only when ExecuteFlowchartAfterResponse
    /// resumes the caller.
    /// </summary>
    public bool isRunning;
    private TG_InventoryManager _inventoryManager;

    private Flowchart _genericWrongItemFlowchart;

    public Flowchart GetGenericWrongItemFlowchart
    {
        get
        {
            // Cached after the first successful lookup; it uses _saveLoadInGameManager, which
            // GetFlowchart assigns, so GetFlowchart has to run before this is first read.
            if (_genericWrongItemFlowchart == null)
            {
                _genericWrongItemFlowchart =
                    _saveLoadInGameManager.GetFlowchartFromGameObjectName(GENERIC_WRONG_ITEM_FLOWCHART, false);
            }

            return _genericWrongItemFlowchart;
        }
    }


    public void CheckItemResponse(Flowchart currentFlowchart, TG_InventoryItem item, string character,
        string targetFlowchartBlockAfterFinishResponse, TG_BrewEventScriptableObject brewEventScriptableObject)
    {
        this.previousFlowchart = currentFlowchart;
        this.targetFlowchartBlockAfterFinishResponse = targetFlowchartBlockAfterFinishResponse;
        this.lastGiveItem = item;
        this.targetCharacter = character;

        // With no item, no response plays and the caller resumes at once, but the brew event check
        // below still runs.
        if (lastGiveItem)
        {
            string flowChartName = GIVEITEMFLOWCHARTNAME.Replace(DAY_TAG, currentFlowchart.GetName());
            // The block name is character, hyphen, then item asset name, e.g. "Guard" given "Tea"
            // looks for block "Guard-Tea".
            string blockItemName = character + "-" + lastGiveItem.name;
            this.blockItemTarget = blockItemName;
            currentFlowchart.StopAllBlocks();
            currentResponseFlowchart = GetFlowchart(flowChartName);
            ExecuteItemResponse(currentResponseFlowchart, blockItemName);
            // One count for any gift, plus one keyed by the upper-cased character and the item
            // key.
            TG_Static.profileData.AddGameStatisticProgress(
                TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.GIVE_ITEM, ""), 1f);
            TG_Static.profileData.AddGameStatisticProgress(
                TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.GIVE_ITEM,
                    "" + character.ToUpper() + "_" + item.ItemKey), 1f);
        }
        else
        {
            ExecuteFlowchartAfterResponse();
        }

        if (brewEventScriptableObject)
        {
            List<TG_InventoryItem> itemEventCheck = brewEventScriptableObject.GetItemsCheck();
            // An event that expects no items records nothing.
            if (itemEventCheck.Count <= 0)
            {
                return;
            }
            // A missing item, or one not in the event's list, counts once as a general forget and
            // once per expected item, e.g. two expected items add three counts.
            if (item == null || !brewEventScriptableObject.CheckItemListContain(item?.ItemKey))
            {
                TG_Static.profileData.AddGameStatisticProgress(
                    TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.GIVE_ITEM, "FORGET"), 1f);
                for (int i = 0; i < itemEventCheck.Count; i++)
                {
                    TG_Static.profileData.AddGameStatisticProgress(
                        TG_GameStatisticData.ConvertToKey(TG_GameStatisticType.GIVE_ITEM,
                            "" + character.ToUpper() + "_" + itemEventCheck[i].ItemKey.ToUpper()+"_FORGET"), 1f);
                }
            }
        }
    }

    private void ExecuteItemResponse(Flowchart flowchart, string blockName)
    {
        isRunning = true;
        if (flowchart)
        {
            InitFlowchartVariable(flowchart);
            previousFlowchart.StopAllBlocks();
            // Fallback order: the item block in the found flowchart, then the character's block in
            // the wrong-item flowchart, then its generic block. If none exists, the caller resumes
            // straight away and isRunning ends false.
            if (flowchart.ExecuteIfHasBlock(blockName) == false)
            {
                flowchart = GetGenericWrongItemFlowchart;
                if (flowchart == null)
                {
                    ExecuteFlowchartAfterResponse();
                    return;
                }
                InitFlowchartVariable(flowchart);
                if (flowchart.ExecuteIfHasBlock(CHARACTER_WRONG_ITEM_BLOCKNAME.Replace(CHARACTER_TAG, targetCharacter)) == false)
                {
                    if (flowchart.ExecuteIfHasBlock(GENERIC_WRONG_ITEM_BLOCKNAME) == false)
                    {
                        ExecuteFlowchartAfterResponse();
                        return;
                    }
                }
            }
        }
        else
        {
            ExecuteFlowchartAfterResponse();
        }
    }

    public void ExecuteFlowchartAfterResponse()
    {
        // Requires previousFlowchart from CheckItemResponse, since Reset below sets it to null.
        previousFlowchart.ExecuteBlock(targetFlowchartBlockAfterFinishResponse);
        isRunning = false;
        Reset();
    }

    private Flowchart GetFlowchart(string flowchartName)
    {
        if (ReferenceEquals(_saveLoadInGameManager, null))
        {
            _saveLoadInGameManager = TG_GenericSingelton<TG_GameManager>.Instance.saveLoadInGameManager;
        }

        // Lookup order is the named day flowchart, then the wrong-item flowchart, then the
        // caller's own flowchart. The result is therefore non-null whenever previousFlowchart is
        // set.
        Flowchart foundedFlowchart = _saveLoadInGameManager.GetFlowchartFromGameObjectName(flowchartName, false);
        if (foundedFlowchart == null)
        {
            foundedFlowchart = GetGenericWrongItemFlowchart;
        }

        if (foundedFlowchart == null)
        {
            foundedFlowchart = previousFlowchart;
        }

        return foundedFlowchart;
    }

    private void InitFlowchartVariable(Flowchart flowchart)
    {
        flowchart.SetStringVariable("barista_name", TG_Static.profileData.ProfileName);
    }

    public TG_ScriptableCharacterData GetTargetCharacter()
    {
        return TG_Static.GetCharacterDataScriptableObject(targetCharacter);
    }

    public void ReturnLastItem()
    {
        // Gives the stored item back to the inventory. Reset clears it once a response finishes,
        // so this acts only while a response is pending or after SetLastGiveItem.
        if (lastGiveItem)
        {
            if (_inventoryManager == null && ReferenceEquals(_inventoryManager, null))
            {
                _inventoryManager = TG_GenericSingelton<TG_InventoryManager>.Instance;
            }

            _inventoryManager.AddItem(lastGiveItem, true);
        }
    }

    public void SetLastGiveItem(TG_InventoryItem inventoryItem)
    {
        this.lastGiveItem = inventoryItem;
    }

    public void SetLastGiveItem(string inventoryItemKey)
    {
        this.lastGiveItem = TG_Static.GetInventoryItemSO(inventoryItemKey);
    }

    public TG_InventoryItem GetLastGiveItem()
    {
        return lastGiveItem;
    }

    private void Reset()
    {
        // isRunning is cleared by ExecuteFlowchartAfterResponse just before this runs, and
        // blockItemTarget is left as it was.
        this.previousFlowchart = null;
        this.targetCharacter = "";
        this.targetFlowchartBlockAfterFinishResponse = null;
        this.lastGiveItem = null;
        this.currentResponseFlowchart = null;
    }
}
