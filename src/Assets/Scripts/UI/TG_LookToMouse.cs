/*
 * While the button is held, each frame converts the mouse position into an angle around this
 * object and passes it to the latte art manager's rotation; pressing and releasing toggle that
 * tracking.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class TG_LookToMouse : MonoBehaviour
{
    public float rotationSpeed;
    public LatteArtManager latteArtManager;
    private GameObject obj;
    private bool isClicking;

    void Start()
    {
        isClicking = false;
    }

    void Update()
    {
        if(isClicking)
        {
            Vector2 position = InputUtils.GetMousePosition();

            // Atan2 of the vector from the mouse to this object, in degrees; a mouse directly
            // below gives 90, which the next line turns into 0.
            float rotateValue = Mathf.Atan2(transform.position.y - position.y, transform.position.x - position.x) * Mathf.Rad2Deg;
            rotateValue -= 90f;

            latteArtManager.RotateFluidSimObject(rotateValue);
        }
    }

    public void OnButtonDown()
    {
        isClicking = true;
        latteArtManager.latteArtRawImage.raycastTarget = false;
    }

    public void OnButtonUp()
    {
        isClicking = false;
        latteArtManager.latteArtRawImage.raycastTarget = true;
    }
}
