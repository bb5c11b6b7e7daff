/*
 * Writes a drink's name into a legacy UI Text and its description into a TextMeshPro label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TG_DrinkInfoUI : MonoBehaviour
{
    [SerializeField]
    Text drinkNameText;
    [SerializeField]
    TextMeshProUGUI drinkDescriptionText;

    public void SetDrinkInformationtext(string drinkName, string drinkDescription)
    {
        drinkNameText.text = drinkName;
        drinkDescriptionText.text = drinkDescription;
    }
}
