using UnityEngine.UI;

public static class ButtonExt
{
    // Clicks the button from code, as a press on it would: only when it is active and interactable.
    public static void InvokeButton(this Button button)
    {
        if (button.IsActive() && button.IsInteractable())
        {
            button.onClick.Invoke();
        }
    }
}
