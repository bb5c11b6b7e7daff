/*
 * Highlights the clicked latte art tool button and returns the others to their normal look.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToogleLatteArtToolsManager : MonoBehaviour
{
    [SerializeField]
    Button[] toolsButton;

    public void InitToogleButton()
    {
        for (int i = 0; i < toolsButton.Length; i++)
        {
            // Copying into a local gives each listener its own button, because capturing i would
            // see its final value. Each InitToogleButton call adds another listener.
            Button button = toolsButton[i];

            toolsButton[i].onClick.AddListener(() =>
            {
                SetActiveButton(button);
            });
        }
    }

    public void SetActiveButton(Button button)
    {
        for (int i = 0; i < toolsButton.Length; i++)
        {
            if (button == toolsButton[i])
            {
                // Setting normalTrigger keeps the button highlighted when the Selectable goes back
                // to its normal state.
                toolsButton[i].animationTriggers.normalTrigger = "Highlighted";
                toolsButton[i].animator.Play("Highlighted");
            }
            else
            {
                toolsButton[i].animationTriggers.normalTrigger = "Normal";
                toolsButton[i].animator.Play("Normal");
            }
        }
    }
}
