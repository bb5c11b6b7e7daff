/*
 * On awake, hides the click cursor image and destroys the game object that holds the pop-up canvas
 * group.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_PopUpUserCursor : MonoBehaviour
{
    public RawImage normalCursor;
    public RawImage clickCursor;

    public CanvasGroup popUpCanvasGroup;

    private void Awake()
    {
        clickCursor.gameObject.SetActive(false);
        Destroy(popUpCanvasGroup.gameObject);
    }
}
