using UnityEngine.UI;

/// <summary>
/// A UI item whose cursor image blinks while it is selected.
/// </summary>
public interface IBlinkable
{
    Image BlinkableImage { get; set; }
    void StartBlinkingButtons();
    void StopBlinkingButtons();
}
