/*
 * Moves its object down 0.2 units per frame and has the rain manager respawn it once below y 1.4.
 */
using UnityEngine;

public class TG_Raindrop : MonoBehaviour
{
    public TG_RainManager rainManager;
    
    void Update()
    {
        // The step is per frame, not scaled by time; a drop starting at y 7 needs 29 frames to
        // pass below 1.4.
        transform.position = new Vector3(transform.position.x, transform.position.y - 0.2f, transform.position.z);

        if (transform.position.y < 1.4f)
        {
            rainManager.MoveWaterToRandomPosition(this.gameObject);
        }
    }
}
