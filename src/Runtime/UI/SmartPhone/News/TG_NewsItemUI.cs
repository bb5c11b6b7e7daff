/*
 * Holds references to one news entry's text, image and button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_NewsItemUI : MonoBehaviour
{
    public Text newsText;
    public Image newsImage;
    public Button newsButton;
}
