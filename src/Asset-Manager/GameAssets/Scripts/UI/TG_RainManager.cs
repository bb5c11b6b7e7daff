/*
 * Spawns 100 raindrops as children of this object, giving each a random position and sprite and a
 * link back to this manager. Each TG_Raindrop later calls MoveWaterToRandomPosition when it falls
 * low enough, so drops are reused instead of created and destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_RainManager : MonoBehaviour
{
    public GameObject raindropPrefab;
    public List<Sprite> raindropSprites;

    void Start()
    {
        for (int i = 0; i < 100; i++)
        {
            // The prefab must carry both a SpriteRenderer and a TG_Raindrop, or the GetComponent
            // calls below return null.
            GameObject water = Instantiate(raindropPrefab, transform);
            MoveWaterToRandomPosition(water);
            
            // The int overload excludes its upper bound, so the index runs from 0 to Count-1; an
            // empty list makes the indexing throw.
            int randomIndex = Random.Range(0, raindropSprites.Count);
            Sprite randomSprite = raindropSprites[randomIndex];
            water.GetComponent<SpriteRenderer>().sprite = randomSprite;
            
            water.GetComponent<TG_Raindrop>().rainManager = this;
        }
    }

    public void MoveWaterToRandomPosition(GameObject rainDropObject)
    {
        // Drops reappear anywhere in x -10 to 13, y 5 to 7, z 0 to 2, and get a new random sprite
        // each time.
        float xPos = Random.Range(-10f, 13f);
        float yPos = Random.Range(5f, 7f);
        float zPos = Random.Range(0f, 2f);
        
        int randomIndex = Random.Range(0, raindropSprites.Count);
        Sprite randomSprite = raindropSprites[randomIndex];
        
        rainDropObject.GetComponent<SpriteRenderer>().sprite = randomSprite;
        rainDropObject.transform.position = new Vector3(xPos, yPos, zPos);
    }
    
}
