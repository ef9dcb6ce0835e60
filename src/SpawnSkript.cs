using UnityEngine;

/// <summary>
/// Spawns one enemy at a time, waiting spawnDelay after each dies, until maxSpawns is used up.
/// </summary>
public class SpawnSkript : MonoBehaviour
{
    public GameObject enemyPrefab;
    private EnemyDamage damage;
    public GameObject pickUpPrefab;
    private GameObject spawnedEnemy;
    public float spawnDelay = 1.0f;
    private float timeToSpawn;
    public int maxSpawns = 10;
    public bool respawn;
    private int respMaxSpawns;
    public float minDmgChange = 1f;
    public float maxDmgChange = 3f;
    public float minHealthChange = 5f;
    public float maxHealthChange = 25f;
    private GameObject[] otherSpawners;
    private Progress player;
    

    // Start is called before the first frame update
    void Start()
    {
        if (respawn)
        {
            // Remembers the original count so a respawning spawner can refill it.
            respMaxSpawns = maxSpawns;
        }
        damage = GetComponent<EnemyDamage>();
        // The first spawn is immediate; later ones wait spawnDelay.
        Spawn();//First Spawn at Start Time
        timeToSpawn = spawnDelay;
        player = GameObject.FindWithTag("Player").GetComponent<Progress>();
        
    }
    // Update is called once per frame
    void Update()
    {
        // A new enemy is spawned only after the previous one is gone.
        if (spawnedEnemy == null && maxSpawns > 0)
        {
            if (timeToSpawn <= 0)
            {
                Spawn();
                timeToSpawn = spawnDelay;

            }
            else
            {
                timeToSpawn -= Time.deltaTime;
            }
        }
        else if (spawnedEnemy == null && maxSpawns == 0)
        {
            DestroySpawner();
        }    


    }
    //Spawn Enemy
    void Spawn()
    {
        spawnedEnemy = Instantiate(enemyPrefab, gameObject.transform.position, Quaternion.identity);
        if (damage != null)
        {
            // Spawned enemies copy the stats set on this spawner when it has an EnemyDamage.
            spawnedEnemy.GetComponent<EnemyDamage>().SetValues(damage.damage, damage.bulletDamage, damage.health, damage.scoreValue);
        }
        // Counting down to zero is what triggers DestroySpawner in Update.
        maxSpawns--;

    }
    void DestroySpawner()
    {
        player.destroyedSpawnerUpdate();
        if (!respawn)
        {
            otherSpawners = GameObject.FindGameObjectsWithTag("Spawner");
            // If this is the last spawner and the boss phase is not active, it turns into a
            // one-enemy respawner instead of vanishing.
            if (otherSpawners.Length == 1 && !player.isActive)
            {
                respawn = true;
                respMaxSpawns = 1;
            }

        }
            
        if (pickUpPrefab != null)
        {
            GameObject pickUp = Instantiate(pickUpPrefab, gameObject.transform.position, Quaternion.identity);
            pickUp.GetComponent<PickupValue>().damageValue = UnityEngine.Random.Range(minDmgChange, maxDmgChange);
            pickUp.GetComponent<PickupValue>().healthValue = UnityEngine.Random.Range(minHealthChange, maxHealthChange);
        }
        // A respawner refills and keeps running until the boss phase is active.
        if (!respawn || player.isActive)
        {
            Destroy(gameObject);
        }
        else
        {
            maxSpawns = respMaxSpawns;
        }


    }
    
   
}
