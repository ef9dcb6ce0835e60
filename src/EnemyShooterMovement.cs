/*
 * Moves a ranged enemy relative to the player and fires projectiles while it is on screen.
 * Distance picks approach, hold or retreat, and FixedUpdate applies the chosen unit direction. A
 * single countdown paces the shots. It repeats at startTimeShoot, or in salvo mode fires salvo
 * shots and then waits salvoCooldown.
 */
using UnityEngine;

public class EnemyShooterMovement : MonoBehaviour
{
    public float moveSpeed;
    public float stoppingDistance;
    public float retreatDistance;
    private Transform player;
    public Rigidbody2D enemy;
    private Vector2 direction;
    public GameObject projektilPrefab;
    public float startTimeShoot;
    private float nextTimeShoot;
    private bool isVisible = true;
    [Tooltip("0:= dauerfeuer, !0:= salvo, cooldown, salvo")] 
    public int salvo;
    [Tooltip("Zeit zwischen Salven")] 
    public float salvoCooldown = 2f;
    private bool dauerFeuer;
    private int salvoCounter;


    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        nextTimeShoot = startTimeShoot;

        // Salvo mode needs positive salvo and salvoCooldown. The gap between salvo shots then
        // becomes startTimeShoot divided by salvoCooldown, so 1 and 2 give 0.5 seconds. The first
        // shot still waits the undivided value set above.
        dauerFeuer = salvo <= 0 || salvoCooldown <= 0;
        if(!dauerFeuer) {
            startTimeShoot /= salvoCooldown;
        }
    }

    

    void Update()
    {
        if(Vector2.Distance(transform.position, player.position) > stoppingDistance) {
            direction = (player.position - enemy.transform.position);
        } else if(Vector2.Distance(transform.position, player.position) < stoppingDistance && Vector2.Distance(transform.position, player.position) > retreatDistance) {
            direction = (enemy.transform.position - enemy.transform.position);
        } else if(Vector2.Distance(transform.position, player.position) < retreatDistance) {
            direction = (enemy.transform.position - player.position);
        }

        direction.Normalize();

        // The countdown only runs in the else branch. While off screen it keeps falling, so the
        // enemy fires as soon as it is visible again.
        if(isVisible && nextTimeShoot <= 0) {
            if(dauerFeuer || salvoCounter < salvo) {
                GameObject projectile = Instantiate(projektilPrefab, transform.position, Quaternion.identity);
                // The projectile carries this enemy's bulletDamage as its damage, which the
                // player's collision handler reads.
                projectile.GetComponent<EnemyDamage>().damage = GetComponent<EnemyDamage>().bulletDamage;
                nextTimeShoot = startTimeShoot;
                salvoCounter++;
                // Example with salvo = 3: shots raise the counter to 1, 2 and 3, and the third
                // sets the wait to salvoCooldown and restarts the count.
                if(!dauerFeuer && salvoCounter == salvo) {
                    nextTimeShoot = salvoCooldown;
                    salvoCounter = 0;
                }
            }
        } else {
            nextTimeShoot -= Time.deltaTime;
        }
    }

    void FixedUpdate()
    {
        enemy.MovePosition(enemy.position + direction * moveSpeed * Time.fixedDeltaTime);
    }
    void OnBecameVisible() {
        isVisible = true; 
    }
    void OnBecameInvisible() {
        isVisible = false;
    }

}
