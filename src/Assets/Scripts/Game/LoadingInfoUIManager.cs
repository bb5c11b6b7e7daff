/*
 * Holds the loading panel and its drink image, info and hot/cold indicator widgets, which the
 * loading info manager fills and toggles.
 */
using UnityEngine;

public class TG_LoadingInfoUIManager : MonoBehaviour
{
    [SerializeField] private GameObject informationLoadingPanel;

    [SerializeField] public TG_DrinkInfoUI drinkInfoUI;

    [SerializeField] public TG_DrinkImageUI drinkImageUI;

    [SerializeField] public TG_BrewIndicatorUI brewHotColdUI;

    public void SetActiveLoadingPanel(bool setactive)
    {
        informationLoadingPanel.SetActive(setactive);
    }
}
