/*
 * Drives a summoner enemy that keeps its distance from the player and spawns spawnNumber copies of
 * a prefab in front of itself. timingSpawn counts down to the next summon, and timingMove to the
 * end of the pause in which it stands still. Without continuedSpawn it waits until all earlier
 * summons are gone before summoning again.
 */
using UnityEngine;

public class LichMovement : MonoBehaviour
{
    // Werte
    public float moveSpeed = 3f;
    private float lifePoints;
    private float enemyDamage;
    private Rigidbody2D enemy;
    public GameObject deathAnimation;

    // Movement
    private Vector2 moveDirection;
    private Vector2 direction;
    public float stoppingDistance;
    public float retreatDistance;
    private GameObject player;

    // Spawn
    public GameObject spawn;
    [Tooltip("Wie lange bis Spawn 1")] public float spawnDelay;
    [Tooltip("Wie lange zwischen Spawns")] public float spawnDuration;
    [Tooltip("Wie lange zwischen Spawns unbeweglich")] public float moventDuration;

    private bool spawning;

    private float timingSpawn;
    private float timingMove;

    public int spawnNumber = 1;

    private GameObject[] spawnedEntities;
    private bool spawnsAlive;
    public bool continuedSpawn;

    void Start()
    {
        lifePoints = GetComponent<EnemyDamage>().health;
        enemyDamage = GetComponent<EnemyDamage>().damage;
        enemy = GetComponent<Rigidbody2D>();
        player = GameObject.FindWithTag("Player");

        timingSpawn = spawnDelay;
        timingMove = 0;

        if (!continuedSpawn) {
            // Only the non-continued mode reads or writes this array.
            spawnedEntities = new GameObject[spawnNumber];
        }
    }

    void Update()
    {
        moveDirection = (player.transform.position - enemy.transform.position);
        moveDirection.Normalize();

        if(Vector2.Distance(transform.position, player.transform.position) > stoppingDistance) {
            direction = moveDirection;
        } else if(spawning || Vector2.Distance(transform.position, player.transform.position) < stoppingDistance && Vector2.Distance(transform.position, player.transform.position) > retreatDistance) {
            direction = moveDirection - moveDirection;
        } else if(Vector2.Distance(transform.position, player.transform.position) < retreatDistance) {
            direction = -moveDirection;
        }

        direction.Normalize();

        // Summoning needs the delay to have run out and, unless continuedSpawn is set, every
        // earlier summon to be gone. It starts a pause of moventDuration and schedules the next
        // try after spawnDuration.
        if(!spawning && (!spawnsAlive || continuedSpawn) && timingSpawn < 0) {
            spawning = true;
            timingSpawn = spawnDuration;
            timingMove = moventDuration;
            SpawnCreature();
        }
        if(spawning && timingMove < 0) {
            spawning = false;
            timingMove = spawnDelay;
        }

        if (!continuedSpawn) {
            spawnsAlive = false;
            // Destroyed entries compare equal to null, so spawnsAlive stays true while any summon
            // still exists.
            for (int i = 0; i < spawnNumber; i++) {
                if (spawnedEntities[i] != null) {
                    spawnsAlive = true;
                }
            }            
        }
        
        timingMove -= Time.deltaTime;
        timingSpawn -= Time.deltaTime;
    }

    void FixedUpdate()
    {
        if (!spawning) {
            enemy.MovePosition(enemy.position + direction * moveSpeed * Time.fixedDeltaTime);
        } else {
            enemy.MovePosition(enemy.position);
        }
    }

    void SpawnCreature() {
        enemy.MovePosition(enemy.position);

        Vector3 normalPlaneVector = new Vector3(moveDirection.y, -moveDirection.x, 0);
        Vector3 normalVector = new Vector3(moveDirection.x, moveDirection.y, 0);
        
        
        for (int i = 0; i < spawnNumber; i++) {
            if(!continuedSpawn) {
                // (i + 1) / 2 is integer division, so summons sit one unit toward the player and
                // step sideways alternately. i = 0 is at 0, i = 1 at -1, i = 2 at +1 and i = 3 at
                // -2 perpendicular units.
                spawnedEntities[i] = Instantiate(spawn, transform.position + ( normalVector + Mathf.Pow(-1,i) * normalPlaneVector * Mathf.RoundToInt((i + 1) / 2)), Quaternion.identity); 
            } else {
                Instantiate(spawn, transform.position + ( normalVector + Mathf.Pow(-1,i) * normalPlaneVector * Mathf.RoundToInt((i + 1) / 2)), Quaternion.identity); 
            }                  
        }
    }
}
