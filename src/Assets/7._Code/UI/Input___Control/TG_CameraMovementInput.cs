/*
 * Pans the camera rig with a right-mouse drag or the right stick, clamping vertical movement to a
 * range scaled by the camera's orthographic size. Update recomputes that range when the size
 * changes, moves the rig toward the drag offset from the press point while the button is held, and
 * tweens it back to the origin on release. Whenever no drag is active, firstInput is true and the
 * rig eases toward the stick offset, or toward zero without input.
 */
using DG.Tweening;
using InControl;
using UnityEngine;

public class TG_CameraMovementInput : MonoBehaviour
{
    public GameObject camGameObject;
    [SerializeField] private float mouseSmoothCameraSpeed = 0.125f;
    [SerializeField] private float joystickSmoothCameraSpeed = 0.06f;

    [SerializeField] private float defaultMinY = -0.25f;
    [SerializeField] private float defaultMaxY = -0.04f;
    [SerializeField] private Vector2 offsetMultiplier = new Vector2(1, 1);
    private TG_ControllerInputManager controllerManager;
    private Camera mainCamera;
    private Vector3 defaultPos = new Vector3(0, 0, 0);
    private Vector2 lastPosMouse;
    /// <summary>
    /// True while no mouse drag is active; cleared on right press, so the press point is stored
    /// once per drag, and set again on release.
    /// </summary>
    private bool firstInput = true;

    [SerializeField] private float refrenceCameraSize = 2;
    private float lastCameraSize;

    private float calculatedMinY;
    private float calculatedMaxY;

    private Vector2 screenRsolution;

    private void Start()
    {
        if(mainCamera == null)
        {
            // camGameObject falls back to the main camera's parent, so the rig moves and the
            // camera rides along with it.
            mainCamera = Camera.main;
        }
        
        if (camGameObject == null)
        {
            camGameObject = mainCamera.transform.parent.gameObject;
        }

        controllerManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;

        // Captured once at Start; drag offsets are scaled by this size, not by later window
        // changes.
        screenRsolution = new Vector2(Screen.width, Screen.height);
    }

    void Update()
    {

        // lastCameraSize starts at 0, so the first frame computes the bounds. Each bound is its
        // default times (1 + reference size - current size): with reference 2 and size 1 the range
        // is -0.5 to -0.08.
        if(lastCameraSize != mainCamera.orthographicSize)
        {
            calculatedMinY =defaultMinY +  (defaultMinY * (refrenceCameraSize - mainCamera.orthographicSize));
            calculatedMaxY = defaultMaxY + (defaultMaxY * (refrenceCameraSize - mainCamera.orthographicSize));
            lastCameraSize = mainCamera.orthographicSize;
        }

        if (controllerManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.MOUSE)
        {
            
            if (InputUtils.GetMouseButtonDown(InputUtils.MouseButton.Right) && firstInput)
            {
                lastPosMouse = InputUtils.GetMousePosition();
                firstInput = false;
            }

            if(InputUtils.GetMouseButton(InputUtils.MouseButton.Right))
            {
                // Offset from the press point, not from the last frame, divided by resolution per
                // axis; a 192 pixel drag on a 1920 wide screen gives 0.1 before offsetMultiplier.
                Vector3 move = (Vector3)((InputUtils.GetMousePosition() - lastPosMouse) / screenRsolution * offsetMultiplier);
                if (move.x != 0 || move.y != 0)
                {
      
                    //CLAMP POSITION
                    float clampY = move.y + mainCamera.transform.localPosition.y;
                    // If the camera's local y plus the move would leave the range, move.y is cut
                    // so the sum lands exactly on the bound.
                    if (clampY > calculatedMaxY)
                    {
                        move.y = calculatedMaxY - mainCamera.transform.localPosition.y;
                    }
                    else if (clampY < calculatedMinY)
                    {
                        move.y = calculatedMinY - mainCamera.transform.localPosition.y;
                    }

                    Vector3 newPos = move;
                    // Eases a fixed fraction of the remaining distance each frame (0.125 by
                    // default), without deltaTime scaling.
                    Vector3 newPosLerp = Vector3.Lerp(camGameObject.transform.position, newPos, mouseSmoothCameraSpeed);
                    newPosLerp.z = 0;
                    camGameObject.transform.position = (newPosLerp);
                }
                else
                {
                    // Returning the pointer to the press point eases the rig back to the origin.
                    Vector3 newPos = defaultPos;
                    Vector3 newPosLerp = Vector3.Lerp(camGameObject.transform.position, newPos, mouseSmoothCameraSpeed);
                    newPosLerp.z = 0;
                    camGameObject.transform.position = (newPosLerp);
                }
              
            }

            if (InputUtils.GetMouseButtonUp(InputUtils.MouseButton.Right))
            {
                // Tweens back over 0.9 seconds and re-arms the press point for the next drag.
                camGameObject.transform.DOLocalMove(defaultPos, 0.9f);
                firstInput = true;
            }
        }

        // Also runs in mouse mode whenever no drag is active, with move left at zero so the rig
        // eases toward the origin.
        if (firstInput)
        {
            Vector3 move = Vector3.zero;

            if (controllerManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                move = controllerManager.playerActions.RSStick.Value;
            }

            if (move.x != 0 || move.y != 0)
            {
                move = new Vector3(move.x * offsetMultiplier.x, move.y * offsetMultiplier.y, 0);

                //CLAMP POSITION
                float clampY = move.y + mainCamera.transform.localPosition.y;
                // Same bounds as calculatedMinY and calculatedMaxY but computed inline with a
                // fixed 2 for the reference size and inclusive comparisons.
                if (clampY >= (defaultMaxY + (defaultMaxY * (2 - mainCamera.orthographicSize))))
                {
                    move.y = (defaultMaxY + (defaultMaxY * (2 - mainCamera.orthographicSize))) - mainCamera.transform.localPosition.y;
                }
                else if (clampY <= (defaultMinY + (defaultMinY * (2 - mainCamera.orthographicSize))))
                {
                    move.y = (defaultMinY + (defaultMinY * (2 - mainCamera.orthographicSize))) - mainCamera.transform.localPosition.y;
                }
            }

            Vector3 newPos = move;
            Vector3 newPosLerp = Vector3.Lerp(camGameObject.transform.position, newPos, joystickSmoothCameraSpeed);
            // z is forced to 0 in both branches so panning never changes the rig's depth.
            newPosLerp.z = 0;
            camGameObject.transform.position = (newPosLerp);
        }
    }
}
