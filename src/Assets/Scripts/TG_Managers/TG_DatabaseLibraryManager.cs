/*
 * Holds references to the game's content libraries and, through InitializeInGameLibrary, copies
 * their entries into shared lookup collections on TG_Static. The coroutine walks five lists in one
 * loop, indexed up to the longest list. It files each entry under its own key: drink ID,
 * ingredient type, music file name or item key. All the work happens before its single yield, so
 * the collections are filled in the first step of the iteration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TG_DatabaseLibraryManager : TG_GenericSingelton<TG_DatabaseLibraryManager>
{
    #region Serialized field  
    [SerializeField]
    public TG_GameContentDataScriptableObject gameContentData;
    [SerializeField]
    public TG_GameContentDataScriptableObject gameContentDataDemo;
    [SerializeField]
    public TG_GameContentDataLibrary gameContentDataLibrary;
    [SerializeField]
    public TG_AchievementLibrarySO achievementLibrarySO;
    [SerializeField]
    public TG_MusicLibrarySO musicLibrarySO;
    [SerializeField]
    public TG_StoriesLibrarySO storiesLibrarySO;
    [SerializeField]
    public TG_IngredientLibrarySO ingredientLibrarySo;
    [SerializeField]
    public TG_PredefinedDrinkLibrarySO predefinedDrinkLibrarySo;
    [SerializeField]
    public TG_InventoryItemLibrary inventoryItemLibrarySo; 
    #endregion

    #region Initialized
    public IEnumerator InitializeInGameLibrary()
    {
        List<TG_ScriptablePredefinedDrink> predefinedDrinkSoList = predefinedDrinkLibrarySo.DataList;
        TG_ScriptablePredefinedDrink tempPredefinedDrinkSO;
        int predefinedDrinkCount = predefinedDrinkSoList.Count;

        List<TG_ScriptableIngredient> ingredientSoList = ingredientLibrarySo.DataList;
        TG_ScriptableIngredient tempIngredientSO;
        int ingredientCount = ingredientSoList.Count;

        List<TG_ScriptableMusicSongApp> musicSoList = musicLibrarySO.DataList;
        TG_ScriptableMusicSongApp tempSongSO;
        int songCount = musicSoList.Count;

        List<TG_SocialMediaStoriesDataSO> storiesSoList = storiesLibrarySO.DataList;
        TG_SocialMediaStoriesDataSO tempStoriesSO;
        int storiesCount = storiesSoList.Count;

        List<TG_InventoryItem> inventoryItemSoList = inventoryItemLibrarySo.DataList;
        TG_InventoryItem tempInventoryItemSO;
        int inventoryCount = inventoryItemSoList.Count;

        // Example: with 4 drinks, 10 ingredients, 6 songs, 2 stories and 8 items, greatest is 10.
        // Each "i < count" check below skips a list once its own entries run out, so every entry
        // of every list is visited once.
        int greatest = Mathf.Max(predefinedDrinkCount, ingredientCount, songCount, storiesCount, inventoryCount);
        for (int i = 0; i < greatest; i++)
        {
            if (i < predefinedDrinkCount)
            {
                tempPredefinedDrinkSO = predefinedDrinkSoList[i];
                // Drinks flagged unlock are also recorded in the first-time-unlock list, in
                // addition to the full drink collection below.
                if (tempPredefinedDrinkSO.unlock)
                {
                    TG_Static.predefinedDrinkFirstTimeUnlock.Add(tempPredefinedDrinkSO);
                }
                TG_Static.allPredefinedDrinkList.Add(tempPredefinedDrinkSO.drinkID, tempPredefinedDrinkSO);
            }

            if (i < ingredientCount)
            {
                tempIngredientSO = ingredientSoList[i];
                TG_Static.ingredientList.Add(tempIngredientSO.ingredientType, tempIngredientSO);
            }

            if (i < songCount)
            {
                tempSongSO = musicSoList[i];
                TG_Static.allMusicSongDataListFull.Add(tempSongSO.MusicFile.name, tempSongSO);
            }

            if (i < storiesCount)
            {
                tempStoriesSO = storiesSoList[i];
                // Stories are passed to TG_Static.AddStoriesDataSo instead of being added under a
                // key here.
                TG_Static.AddStoriesDataSo(tempStoriesSO);
            }
            
            if (i < inventoryCount)
            {
                tempInventoryItemSO = inventoryItemSoList[i];
                TG_Static.inventoryItemDictionary.Add(tempInventoryItemSO.ItemKey, tempInventoryItemSO);
            }
        }

        // The yield comes after the loop, so a caller that starts this coroutine has every
        // collection filled before it waits a frame.
        yield return null; 
    }
    #endregion
}
