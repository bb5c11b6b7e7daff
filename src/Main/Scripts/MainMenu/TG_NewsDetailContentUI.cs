/*
 * Holds references to a news entry's image, title and content text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TG_NewsDetailContentUI : MonoBehaviour
{
    public Image newsImage;
    public TextMeshProUGUI newsTitleText;
    public TextMeshProUGUI newsContentText;
}
