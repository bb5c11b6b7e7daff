/*
 * Cars and walkers each run their own spawn coroutine, kept in a field so that starting it again
 * stops the one running. Each loop waits a random interval, then instantiates a random prefab. It
 * hands the new object to a crossing coroutine, which moves it across x and destroys it at the
 * end. Init turns each loop on or off. Background items are found by GameObject name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The street behind the cafe: cars and walking people cross it now and then, each way, while their spawning is on,
/// and the background items (bgItems) are shown at a place the story or a save sets.
/// </summary>
public class TG_BackgroundAnimationManager : MonoBehaviour
{
    [SerializeField] private List<GameObject> carPrefabs = new List<GameObject>();
    [SerializeField] private List<GameObject> walkingPrefabs = new List<GameObject>();
    [SerializeField] private Transform spawnParent;
    [SerializeField] private float leftPositionX = -12f;
    [SerializeField] private float rightPositionX = 12f;
    [SerializeField] private float carCrossDuration = 4f;
    [SerializeField] private float walkingCrossDuration = 16f;
    [SerializeField] private float minSpawnInterval = 5f;
    [SerializeField] private float maxSpawnInterval = 15f;
    [SerializeField] private List<Transform> bgItems = new List<Transform>();

    private Coroutine spawnCarCoroutine;
    private Coroutine spawnWalkingCoroutine;

    public void Init(bool spawnWalkingPeople, bool spawnCar)
    {
        if (spawnCar)
            SpawnRandomCarObject();
        else
            StopSpawnRandomCarObject();

        if (spawnWalkingPeople)
            SpawnRandomWalkingAnimationObject();
        else
            StopSpawnRandomWalkingAnimationObject();
    }

    public void SpawnRandomCarObject()
    {
        // The running loop is stopped first, so only one car loop runs at a time.
        StopSpawnRandomCarObject();
        spawnCarCoroutine = StartCoroutine(DoSpawnRandom(carPrefabs, carCrossDuration));
    }

    public void StopSpawnRandomCarObject()
    {
        // Does nothing when no loop runs, and the field is cleared so the next stop does nothing
        // as well.
        if (spawnCarCoroutine != null)
        {
            StopCoroutine(spawnCarCoroutine);
            spawnCarCoroutine = null;
        }
    }

    public void SpawnRandomWalkingAnimationObject()
    {
        StopSpawnRandomWalkingAnimationObject();
        spawnWalkingCoroutine = StartCoroutine(DoSpawnRandom(walkingPrefabs, walkingCrossDuration));
    }

    public void StopSpawnRandomWalkingAnimationObject()
    {
        if (spawnWalkingCoroutine != null)
        {
            StopCoroutine(spawnWalkingCoroutine);
            spawnWalkingCoroutine = null;
        }
    }

    /// <summary>
    /// Shows the background item of that name at that local x.
    /// </summary>
    public void SetResetBGitem(string itemName, float positionX)
    {
        // This takes the first item whose GameObject name matches and skips null entries. With no
        // match, nothing changes.
        Transform item = bgItems.Find(bgItem => bgItem != null && bgItem.gameObject.name == itemName);
        if (item == null)
        {
            return;
        }

        Vector3 position = item.localPosition;
        // Only x changes, and the item keeps its local y and z.
        position.x = positionX;
        item.localPosition = position;
        item.gameObject.SetActive(true);
    }

    public Transform[] GetBGitemsTransforme()
    {
        return bgItems.ToArray();
    }

    IEnumerator DoSpawnRandom(List<GameObject> prefabs, float crossDuration)
    {
        // The list is checked before each wait, so an empty list spawns nothing and ends the loop.
        while (prefabs.Count > 0)
        {
            // With the defaults, each spawn waits between 5 and 15 seconds.
            yield return new WaitForSeconds(Random.Range(minSpawnInterval, maxSpawnInterval));

            // Objects go under this transform when spawnParent is unassigned.
            GameObject spawned = Instantiate(prefabs[Random.Range(0, prefabs.Count)], spawnParent ? spawnParent : transform);
            // Each crossing runs as its own coroutine, so stopping a spawn loop leaves objects
            // already on the street moving.
            StartCoroutine(DoCross(spawned.transform, crossDuration));
        }
    }

    IEnumerator DoCross(Transform crossing, float crossDuration)
    {
        // Each object has an even chance of going either way.
        bool toRight = Random.value < 0.5f;
        float fromX = toRight ? leftPositionX : rightPositionX;
        float toX = toRight ? rightPositionX : leftPositionX;

        Vector3 scale = crossing.localScale;
        // The sign of x scale is flipped to face the direction of travel while its size stays the
        // same: -2 going right becomes 2.
        scale.x = Mathf.Abs(scale.x) * (toRight ? 1 : -1);
        crossing.localScale = scale;

        // The loop also ends once the object is destroyed elsewhere. For a car on the defaults,
        // after 1 second t is 0.25, so x is -12 + 24 × 0.25 = -6.
        for (float time = 0; time < crossDuration && crossing; time += Time.deltaTime)
        {
            Vector3 position = crossing.localPosition;
            position.x = Mathf.Lerp(fromX, toX, time / crossDuration);
            crossing.localPosition = position;
            yield return null;
        }

        // The object is destroyed at the end of the crossing unless it is already gone.
        if (crossing)
        {
            Destroy(crossing.gameObject);
        }
    }
}
