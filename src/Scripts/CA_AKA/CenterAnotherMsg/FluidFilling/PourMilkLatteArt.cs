/*
 * Pours milk while the left mouse button or RT is held. Each frame it moves to the pointer,
 * enables the fluid actor and sets the color, collision and velocity sizes of the influence from
 * one buildUp value. With a mouse, buildUp grows with held time and shrinks with pointer movement;
 * with a joystick it follows how far RT is pressed. Releasing the input disables the actor and
 * resets the size.
 */
using DG.Tweening;
using InControl;
using UnityEngine;

public class PourMilkLatteArt : LatteArtTools
{

    public float buildUpIncrement = .5f;
    public float maxBuildUp = .5f;
    public float colorMult = .75f;
    public float velocityMult = 1.25f;
    public float collisionMult = .7f;

    public float deltaDivider = 50f;

    private float buildUp = 0;

    public override void Start()
    {
        base.Start();
    }


    public override void UpdateFunction(Vector3 mousePosition, float elapsedTime, bool autoDisableFluidActor = true)
    {
        base.UpdateFunction(mousePosition, elapsedTime, autoDisableFluidActor);
    }

    public override void Action(Vector3 mousePosition, float elapsedTime)
    {
        base.Action(mousePosition, elapsedTime);

        // GetInputButton reads the held state, so pouring runs on every frame the input stays
        // down.
        if (GetInputButton())
        {
            if (controllerInputManager.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                PourMilkAxis(mousePosition, GetInputAxis(), elapsedTime);
            }
            else
            {
                PourMilk(mousePosition, elapsedTime);
            }

        }
        else if (GetInputButtonUp())
        {
            DisableFluidActor();
        }
    }

    private void PourMilk(Vector3 mousePosition, float elapsedTime)
    {

        transform.position = mousePosition;

        // Delta Movement
        Vector3 delta = mousePosition - lastMousePosition;
        // Movement since the last frame, scaled down by deltaDivider, thins the stream. Example
        // with defaults: buildUp 0.3 plus 0.5 × 0.1s gives 0.35, capped at 0.5; a 10-unit move
        // takes off 10 / 50 = 0.2, leaving 0.15, which is then raised to initBrushSize if that is
        // larger.
        float deltaMagnitude = delta.magnitude / deltaDivider;

        // Enable Actor
        actor.enabled = true;

        // Size
        buildUp += buildUpIncrement * elapsedTime;
        if (buildUp > maxBuildUp) buildUp = maxBuildUp;

        // Adjust by Delta
        buildUp = (buildUp - deltaMagnitude) < initBrushSize ? initBrushSize : buildUp - deltaMagnitude;


        // All three sizes scale the same buildUp; at 0.2 the defaults give color 0.15, collision
        // 0.14 and velocity 0.25.
        influence.colorSize = buildUp * colorMult;
        influence.collisionSize = buildUp * collisionMult;
        influence.velocitySize = buildUp * velocityMult;
    }

    private void PourMilkAxis(Vector3 mousePosition, float axisValue, float elapsedTime)
    {
        // A trigger reading 0 disables the actor instead of pouring.
        if (axisValue != 0)
        {
            transform.position = mousePosition;

            // Enable Actor
            actor.enabled = true;

            // Size
            buildUp = GetInputAxis() * maxBuildUp;

            // Example: RT at 0.5 with maxBuildUp 0.5 gives 0.25, which is kept unless
            // initBrushSize is larger.
            if (buildUp > maxBuildUp) buildUp = maxBuildUp;

            buildUp = buildUp < initBrushSize ? initBrushSize : buildUp;


            influence.colorSize = buildUp * colorMult;
            influence.collisionSize = buildUp * collisionMult;
            influence.velocitySize = buildUp * velocityMult;
        }
        else
        {
            DisableFluidActor();
        }
    }

    public float GetInputAxis()
    {
        return TG_GenericSingelton<TG_ControllerInputManager>.Instance.playerActions.RTButton.RawValue;
    }

    public override bool GetInputButton()
    {
        return InputUtils.GetMouseButton(InputUtils.MouseButton.Left) || TG_GenericSingelton<TG_ControllerInputManager>.Instance.playerActions.RTButton.IsPressed;
    }

    public override bool GetInputButtonUp()
    {
        return InputUtils.GetMouseButtonUp(InputUtils.MouseButton.Left) || TG_GenericSingelton<TG_ControllerInputManager>.Instance.playerActions.RTButton.WasReleased;
    }

    /// <summary>
    /// colorSize is reset to initBrushSize without applying colorMult.
    /// </summary>
    public override void DisableFluidActor()
    {
        actor.enabled = false;
        buildUp = initBrushSize;
        influence.colorSize = buildUp;
    }
}
