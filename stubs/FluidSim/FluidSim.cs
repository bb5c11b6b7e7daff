// Stand-in for the fluid simulation of the latte art (FluidSimScript and its influence actors): plain, keeping what the game sets.
using System;
using UnityEngine;

public class FluidSimScript : MonoBehaviour
{
    public Color startingColor = Color.white;
    public Color colorDissipateTo = Color.white;
    public Material materialTarget;
    public string materialTextureSlot = "_MainTex";

    // The simulation draws into a render texture on the target material: here a blank one.
    private void Awake()
    {
        if (!materialTarget)
            materialTarget = new Material((Shader)null);
        materialTarget.SetTexture(materialTextureSlot, new RenderTexture(256, 256, 0));
    }
}

public class FluidSimInfluenceActor : MonoBehaviour
{
    public fluidInfluenceClass fluidDetails = new fluidInfluenceClass();
}

[Serializable]
public class fluidInfluenceClass
{
    public float colorSize;
    public float collisionSize;
    public float velocitySize;
    public float velocityStrength;
    public float moveVelocityMultiplier;
    public Color colorValue = Color.white;
    public Texture colorMaskTexture;
    public bool useColorMaskTexture;
}
