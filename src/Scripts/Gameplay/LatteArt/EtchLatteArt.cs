/*
 * Runs an etching tool that drags a fluid influence actor through the latte simulation. While the
 * left mouse button or RT is held, each Action call moves this object to the pointer and turns the
 * actor toward the drag, using the mouse delta or the left stick on a joystick. It also sets the
 * influence colour's alpha to 0. Releasing the button disables the actor.
 */
using InControl;
using UnityEngine;
public class EtchLatteArt : LatteArtTools {
    public float defaultRotation = 180;
    [SerializeField]
    private float etchTreshold = 0.3f;
    /// <summary>
    /// Private and used only by CalculateBildUp, which never lets it fall below initBrushSize.
    /// </summary>
    private float buildUp;
    public float buildUpIncrement = 0.1f;
    public float maxBuildUp = 0.3f;
    public float colorMult = 0.2f;
    public float velocityMult = 1.25f;
    public float collisionMult = 0.7f;

    public override void Start() {
        base.Start();
        SetLiquidColor(liquidColor);
    }

    public override void UpdateFunction(Vector3 mousePosition, float elapsedTime, bool autoDisableFluidActor = true) {
        base.UpdateFunction(mousePosition, elapsedTime, autoDisableFluidActor);
    }

    /// <summary>
    /// The base step runs first. A held button then etches at the pointer, and the frame of release
    /// turns the fluid actor off.
    /// </summary>
    public override void Action(Vector3 mousePosition, float elapsedTime) {
        base.Action(mousePosition, elapsedTime);
        if (GetInputButton()) {
            SmudgeatteArt(mousePosition, elapsedTime);
        }
        else if (GetInputButtonUp()) {
            DisableFluidActor();
        }
    }

    /// <summary>
    /// Lowers buildUp by delta with initBrushSize as the floor, then scales the three sizes from
    /// it; e.g. buildUp 0.3, delta 0.1 and initBrushSize 0.05 give 0.2, so colour 0.04, collision
    /// 0.14, velocity 0.25.
    /// </summary>
    private void CalculateBildUp(float delta) {
        buildUp = buildUp - delta < initBrushSize ? initBrushSize : buildUp - delta;
        influence.colorSize = buildUp * colorMult;
        influence.collisionSize = buildUp * collisionMult;
        influence.velocitySize = buildUp * velocityMult;
    }

    private void ResetRotation() {
        Quaternion currentRot = actor.gameObject.transform.rotation;
        actor.gameObject.transform.rotation = new Quaternion(currentRot.x, defaultRotation, currentRot.z, currentRot.w);
    }

    private void SmudgeatteArt(Vector3 mousePosition, float elapsedTime) {
        // Any movement gives velocity and collision influence at brush size; a resting pointer
        // zeroes every size and strength.
        if ((mousePosition - lastMousePosition).magnitude != 0) {
            influence.velocitySize = initBrushSize;
            CalculateAngle(lastMousePosition, mousePosition);

            influence.collisionSize = initBrushSize;
            influence.velocitySize = initBrushSize;
            influence.moveVelocityMultiplier = 0.1f;
            influence.velocityStrength = 0.1f;
        }
        else {
            influence.collisionSize = 0;
            influence.velocitySize = 0;
            influence.moveVelocityMultiplier = 0;
            influence.velocityStrength = 0;
        }

        transform.position = mousePosition;
        Color col = influence.colorValue;
        // Keeps RGB but forces alpha to 0, so the influence carries a fully transparent colour.
        influence.colorValue = new Color(col.r, col.g, col.b, 0);
        actor.enabled = true;
    }

    private void CalculateAngle(Vector3 lastPosition, Vector3 currentPosition) {
        // Joystick input takes its heading from the left stick; every other controller type uses
        // the position delta.
        if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK) {
            CalculateAnglejoystick();
            return;
        }
        CalculateAngleMouse(lastMousePosition, currentPosition);
    }

    private void CalculateAngleMouse(Vector3 lastPosition, Vector3 currentPosition) {
        Vector3 result = currentPosition - lastPosition;
        // Heading in degrees from the x/z delta, plus 180 when z is negative and x nonzero; e.g.
        // (-1, 0, -1) gives atan(1) = 45, then 225. A zero x yields 90 or -90 through the infinite
        // quotient.
        float angle = Mathf.Rad2Deg * Mathf.Atan(result.z / result.x);
        if (result.z < 0 && result.x < 0) {
            angle += 180;
        }
        else if (result.z < 0 && result.x > 0) {
            angle += 180;
        }
        Quaternion currentRot = actor.gameObject.transform.rotation;
        Quaternion gotoRot;
        // Axis-aligned moves get ±90 chosen by x direction: moving only along +x turns 0 into 90,
        // moving only along +z turns 90 into 0.
        if (lastPosition.x == currentPosition.x || lastPosition.z == currentPosition.z) {
            if (lastPosition.x < currentPosition.x) {
                gotoRot = Quaternion.Euler(currentRot.x, angle + 90, currentRot.z);
            }
            else {
                gotoRot = Quaternion.Euler(currentRot.x, angle - 90, currentRot.z);
            }
        }
        else {
            gotoRot = Quaternion.Euler(currentRot.x, angle, currentRot.z);
        }
        // Rotation is applied only when the quaternions' y components differ by at least
        // etchTreshold, as an absolute DeltaAngle.
        float delta = Mathf.DeltaAngle(currentRot.y, gotoRot.y);
        if (delta < 0) delta *= -1;
        if (delta >= etchTreshold) {
            actor.gameObject.transform.rotation = gotoRot;
        }
    }

    private void CalculateAnglejoystick() {
        Quaternion currentRot = actor.gameObject.transform.rotation;
        Vector2 aim = controllerInputManager.playerActions.LSStick.Value;
        Vector2 dir = new Vector2(aim.x, aim.y);
        actor.gameObject.transform.rotation = Quaternion.Euler(currentRot.x, Utility.VectorToAngle(dir), currentRot.z);
    }

    public override bool GetInputButton() {
        return InputUtils.GetMouseButton(InputUtils.MouseButton.LEFT) || TG_GenericSingelton<TG_ControllerInputManager>.Instance.playerActions.RTButton.IsPressed;
    }

    public override bool GetInputButtonUp() {
        return InputUtils.GetMouseButtonUp(InputUtils.MouseButton.LEFT) || TG_GenericSingelton<TG_ControllerInputManager>.Instance.playerActions.RTButton.WasReleased;
    }

}
