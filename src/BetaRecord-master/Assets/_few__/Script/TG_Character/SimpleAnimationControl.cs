/*
 * Flips a SpriteRenderer through a sprite list on a countdown timer. Start sets the first delay
 * from animation_start and calls Update once, so a zero delay shows the first sprite at once.
 */
using UnityEngine;

public class SimpleAnimationControl : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRendererRoot;

    [SerializeField]
    private Sprite[] animationSprites;

    [SerializeField]
    private float animation_next = 0.6f;

    [SerializeField]
    private float animation_start;

    private float count;
    private int index;

    private void Start()
    {
        index = 0;
        count = animation_start;
        Update();
    }

    private void Update()
    {
        var spriteCount = animationSprites.Length;
        if (spriteCount == 0)
        {
            return;
        }

        count -= Time.deltaTime;
        if (count <= 0)
        {
            // Adding the interval keeps any overshoot, so -0.1 + 0.6 = 0.5. A result that is still
            // not positive resets to a full interval, so one frame advances at most one sprite.
            count += animation_next;
            if (count <= 0)
            {
                count = animation_next;
            }

            if (spriteRendererRoot)
            {
                spriteRendererRoot.sprite = animationSprites[index];
            }

            if (++index >= spriteCount)
            {
                index = 0;
            }
        }
    }
}
