/*
 * Turns into an instance of enemyPrefab at its own position. Start deactivates it, and once it is
 * active again Update spawns the prefab and destroys this object.
 */
using UnityEngine;

public class BossSpawnSkript : MonoBehaviour
{
    public GameObject enemyPrefab;
    private GameObject spawnedEnemy;

    void Start()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (spawnedEnemy == null) {
            Spawn();
        }
    }

    void Spawn() {
        spawnedEnemy = Instantiate(enemyPrefab, gameObject.transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
