/*
 * Base for latte art tools that drive a FluidSimInfluenceActor. A caller feeds UpdateFunction each
 * frame with the pointer position and elapsed time; it forwards to Action and then records
 * lastMousePosition, which subclasses use for movement deltas. The actor stays disabled until a
 * subclass enables it while pouring. Input checks return false here and are overridden by each
 * tool.
 */
using UnityEngine;

[RequireComponent(typeof(FluidSimInfluenceActor))]
public class LatteArtTools : MonoBehaviour
{

    public FluidSimInfluenceActor actor;
    public fluidInfluenceClass influence;
    [SerializeField]
    protected Color liquidColor = Color.white;
    [SerializeField]
    protected float initBrushSize;

    bool isFirstStart = true;

    protected Vector3 lastMousePosition;

    protected TG_ControllerInputManager controllerInputManager;

    public event System.Action OnInput;

    public virtual void Awake()
    {
        actor = GetComponentInParent<FluidSimInfluenceActor>();
        influence = actor.fluidDetails;
        controllerInputManager = TG_GenericSingelton<TG_ControllerInputManager>.Instance;
    }

    public virtual void Start()
    {
        SetLiquidColor(liquidColor);
        actor.enabled = false;
    }

    public virtual void UpdateFunction(Vector3 mousePosition, float elapsedTime, bool autoDisableFluidActor = true)
    {
        // Vector3.negativeInfinity marks a frame without a usable pointer. The actor is switched
        // off unless the caller asks to keep it running.
        if (mousePosition.Equals(Vector3.negativeInfinity) && autoDisableFluidActor)
        {
            DisableFluidActor();
            return;
        }

        Action(mousePosition, elapsedTime);

        lastMousePosition = mousePosition;
    }

    public virtual void Action(Vector3 mousePosition, float elapsedTime)
    {

        // Only the first Action call turns the actor off.
        if (isFirstStart)
        {
            actor.enabled = false;
            isFirstStart = false;
        }

        if (GetInputButton())
        {
            OnInput?.Invoke();
        }
    }

    public virtual bool GetInputButton()
    {
        return false;
    }

    public virtual bool GetInputButtonUp()
    {
        return false;
    }

    public void SetLiquidColor(Color color)
    {
        influence.colorValue = color;
        liquidColor = color;
    }

    public virtual void DisableFluidActor()
    {
        actor.enabled = false;
    }
}
