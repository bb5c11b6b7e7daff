using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One character of the free brew's character select: its picture and the button that picks it.
/// </summary>
public class TG_CharacterSelectItemUI : MonoBehaviour
{
    [SerializeField] private Image characterImage;
    [SerializeField] private Button characterButton;

    public string CharacterKey { get; set; }
    public Image CharacterImage => characterImage;
    public Button CharacterButton => characterButton;
}
