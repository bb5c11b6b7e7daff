// Stand-in for the fluid simulation of the latte art (FluidSimScript and its influence actors): no fluid, but each enabled actor lays its colour on the simulation's picture.
using System;
using UnityEngine;

public class FluidSimScript : MonoBehaviour
{
    const int Size = 256;
    const float PlaneSize = 10f;

    public Color startingColor = Color.white;
    public Color colorDissipateTo = Color.white;
    public Material materialTarget;
    public string materialTextureSlot = "_MainTex";
    private Texture2D surface;

    // The simulation's picture on the target material, a readable texture filled with the starting colour.
    private void Awake()
    {
        if (!materialTarget)
            materialTarget = new Material((Shader)null);
        surface = new Texture2D(Size, Size);
        Color[] fill = new Color[Size * Size];
        for (int i = 0; i < fill.Length; i++) fill[i] = startingColor;
        surface.SetPixels(fill);
        materialTarget.SetTexture(materialTextureSlot, surface);
    }

    // Each enabled actor over the simulation's plane (x, z; a plane of Unity's 10 units) blends its colour, by its alpha and the mask's,
    // into a disc of its colour size (a share of the picture's width).
    private void Update()
    {
        foreach (FluidSimInfluenceActor actor in FindObjectsOfType<FluidSimInfluenceActor>())
        {
            fluidInfluenceClass d = actor.fluidDetails;
            if (!actor.enabled || d.colorSize <= 0 || d.colorValue.a <= 0) continue;
            Vector3 p = transform.InverseTransformPoint(actor.transform.position);
            int cx = (int)((p.x / PlaneSize + 0.5f) * Size), cy = (int)((p.z / PlaneSize + 0.5f) * Size);
            int r = Mathf.Max(1, (int)(d.colorSize * Size));
            Texture2D mask = d.useColorMaskTexture ? d.colorMaskTexture as Texture2D : null;
            for (int y = -r; y <= r; y++)
                for (int x = -r; x <= r; x++)
                {
                    if (x * x + y * y > r * r) continue;
                    float a = d.colorValue.a * (mask ? mask.GetPixel((x + r) * mask.width / (2 * r + 1), (y + r) * mask.height / (2 * r + 1)).a : 1f);
                    if (cx + x >= 0 && cy + y >= 0 && cx + x < Size && cy + y < Size)
                        surface.SetPixel(cx + x, cy + y, Color.Lerp(surface.GetPixel(cx + x, cy + y), d.colorValue, a));
                }
        }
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
