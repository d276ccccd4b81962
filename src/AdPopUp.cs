/*
 * Spawns ad objects at random points inside a 2D box collider on a random timer, keeps at most
 * maxAds alive, and stops once the game is won or lost. Each frame Update prunes destroyed ads.
 * When the scheduled time has passed and there is room, SpawnAd picks a normal or bad prefab,
 * places it under the spawn area and gives it a rising sorting order so it draws above earlier
 * ads. Other components read ActiveAdCount to scale their own behaviour by how many ads are on
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdPopUp : MonoBehaviour
{
    public BoxCollider2D spawnArea;
    public List<GameObject> adPrefabs = new List<GameObject>();
    public List<GameObject> badAdPrefabs = new List<GameObject>();
    /// <summary>
    /// Only used when both lists have entries; if only one list is filled, that list is always
    /// used.
    /// </summary>
    [Range(0f, 1f)] public float badAdChance = 0.2f;

    public int maxAds = 5;
    public float minSpawnDelay = 1f;
    public float maxSpawnDelay = 3f;

    private readonly List<GameObject> activeAds = new List<GameObject>();
    /// <summary>
    /// Incremented after each assignment, so the first ad gets sorting order -1, the second 0, the
    /// third 1, and so on.
    /// </summary>
    private int sortingCounter = -1;
    private float nextSpawnTime;

    public int ActiveAdCount => activeAds.Count;

    void Start() => ScheduleNextSpawn();

    void Update()
    {
        if (UISceneManager.Instance.hasWon) return;
        if (UISceneManager.Instance.hasLost) return;

        // Destroyed ads read as null. Pruning them lowers the count; sortingCounter is not pulled
        // back, so new ads keep stacking above the survivors.
        activeAds.RemoveAll(ad => ad == null);

        // nextSpawnTime is only rescheduled after a spawn attempt, so while the cap is reached the
        // time stays in the past and the next ad appears on the first frame after one is
        // destroyed.
        if (Time.time >= nextSpawnTime && activeAds.Count < maxAds)
        {
            SpawnAd();
            ScheduleNextSpawn();
        }
    }

    void SpawnAd()
    {
        if (spawnArea == null)
        {
            return;
        }

        GameObject prefab = PickPrefab();
        if (prefab == null)
        {
            return;
        }

        Bounds b = spawnArea.bounds;
        // X and Y are uniform within the collider's world bounds; Z gets a tiny random offset
        // between -0.005 and 0.
        Vector3 pos = new Vector3(
            Random.Range(b.min.x, b.max.x),
            Random.Range(b.min.y, b.max.y),
            Random.Range(0f, -0.005f));

        GameObject go = Instantiate(prefab, pos, Quaternion.identity, spawnArea.transform);

        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sortingOrder = sortingCounter++;
        }

        activeAds.Add(go);
    }

    GameObject PickPrefab()
    {
        bool hasNormal = adPrefabs.Count > 0;
        bool hasBad = badAdPrefabs.Count > 0;

        if (!hasNormal && !hasBad) return null;

        // With both lists filled, Random.value < badAdChance picks the bad list, so 0.2 gives
        // roughly one bad ad in five; with only one list filled, that list is always used.
        List<GameObject> pool = (hasBad && (!hasNormal || Random.value < badAdChance))
                                ? badAdPrefabs
                                : adPrefabs;

        return pool[Random.Range(0, pool.Count)];
    }

    /// <summary>
    /// Picks a random delay between minSpawnDelay and maxSpawnDelay, which is 1 to 3 seconds with
    /// the defaults.
    /// </summary>
    void ScheduleNextSpawn()
        => nextSpawnTime = Time.time + Random.Range(minSpawnDelay, maxSpawnDelay);
}
