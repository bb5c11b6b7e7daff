/*
 * Shows a drink on the loading panel: turns the panel on, picks a predefined drink from the
 * generator, and fills the image, the localized name and description, and the optional hot/cold
 * indicator of the UI manager. GenerateLoadingInfo is the public entry and takes the
 * predefined-drink path; GenerateRandomInfo builds a drink from random ingredients instead.
 */
using UnityEngine;

public class TG_LoadingInfoManager : MonoBehaviour
{
    [SerializeField] public TG_LoadingInfoUIManager loadingInfoUIManager;

    [SerializeField] private TG_LoadingInfoGenerator loadingInfoGenerator;

    public void GenerateLoadingInfo()
    {
        GeneratePredefinedDrinkInfo();
    }

    private void GeneratePredefinedDrinkInfo()
    {
        loadingInfoUIManager.SetActiveLoadingPanel(true);
        var profileData = TG_Static.profileData;
        TG_ScriptablePredefinedDrink drink;
        // Draws again until a drink passes both tests: a drink with an unlock condition is skipped
        // unless the profile lists its ID as unlocked, and any drink must also report
        // IsNewFutureDrink to end the loop.
        while (true)
        {
            drink = loadingInfoGenerator.GeneratePredifinedDrink();
            if (drink.HasUnlockCondition())
            {
                if (!profileData.CheckDrinkUnlockedContain(drink.drinkID))
                    continue;
            }

            if (drink.IsNewFutureDrink())
                break;
        }

        //drink 이미지
        loadingInfoUIManager.drinkImageUI.SetDrinkImage(TG_DrinkManager.GenerateBrewDrinkData(drink.GetIngredientSOList(), drink.enable_hot));

        //drink 정보
        string drinkName = TG_Static.localizer.PredifiendDrinkNameLocalization(drink.drinkID);
        loadingInfoUIManager.drinkInfoUI.SetDrinkInformationtext(drinkName, GetDescriptionsPredefinedDrink(drink.drinkID));


        // The hot/cold indicator is optional; Unity's object check skips it when the field is
        // unassigned or destroyed.
        if(loadingInfoUIManager.brewHotColdUI)
            loadingInfoUIManager.brewHotColdUI.SetBrewIndicator(drink.enable_hot ? TG_BrewTemperature.Hot : TG_BrewTemperature.Cold);
    }

    private void GenerateRandomInfo()
    {
        loadingInfoUIManager.SetActiveLoadingPanel(true);
        var ingredientList = loadingInfoGenerator.GenerateRandomDrink();
        // Random drinks are always treated as hot, both for the image and for the predefined-drink
        // lookup below.
        bool enableHot = true;
        //drink 이미지
        loadingInfoUIManager.drinkImageUI.SetDrinkImage(TG_DrinkManager.GenerateBrewDrinkData(ingredientList, enableHot));

        //drink 정보
        var drink = TG_Static.GetPredefinedDrinkScriptableObject(ingredientList, enableHot);
        
        if (drink)
        {
            string drinkName = TG_Static.localizer.PredifiendDrinkNameLocalization(drink.drinkID);
            loadingInfoUIManager.drinkInfoUI.SetDrinkInformationtext(drinkName, GetDescriptionsPredefinedDrink(drink.drinkID));
        }
        else //사전 정의 되지 않은것은 현재 감성만 나오도록 함
        {
            // No predefined drink matches these ingredients, so the name is built from the
            // ingredients and the description is borrowed from a separately drawn predefined
            // drink.
            var checkDrink = loadingInfoGenerator.GeneratePredifinedDrink();
            loadingInfoUIManager.drinkInfoUI.SetDrinkInformationtext(TG_DrinkManager.GenerateDrinkName(ingredientList, enableHot), GetDescriptionsPredefinedDrink(checkDrink.drinkID));
        }

        if (loadingInfoUIManager.brewHotColdUI)
            loadingInfoUIManager.brewHotColdUI.SetBrewIndicator(enableHot ? TG_BrewTemperature.Hot : TG_BrewTemperature.Cold);
    }

    private string GetDescriptionsPredefinedDrink(string drinkID)
    {
        return TG_Static.localizer.PredifiendDrinkDescriptionLocalization(drinkID);
    }
}
