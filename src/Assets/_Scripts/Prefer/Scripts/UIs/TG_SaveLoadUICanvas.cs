using UnityEngine;
using UnityEngine.UI;

public class TG_SaveLoadUICanvas : MonoBehaviour
{
    /*
    * Content panel on scroll view. Save slot ButtonUI will instantiate here
    */
    public GameObject saveDataContent;

    /*
    * The button back to main menu
    */
    public Button backSaveDataButton;

    /*
    * Save data UI panel
    */
    public GameObject saveDataUIPanel;
}
