/*
 * Controls the player: movement and mouse aim, damage from enemies and bullets, and pickups. Start
 * copies health, damage, speed and score from GlobalValues. SavePlayer writes them back before a
 * level change, and Death resets them and ends the scene. playerDamage is static so enemy hit code
 * can read it directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovementPlayer : MonoBehaviour
{
    private float moveSpeed;

    private float maxHealth;
    public float currentHealth;
    private int score;
    public HealthBar healthBar;
    private float damageCooldown;

    public Rigidbody2D player;

    public Camera cam;
    public Text scoreField;
    private Vector2 moveDirection;
    private Vector2 mousePos;
    public static float playerDamage;
    public float getHealth() {
        return currentHealth;
    }

    

    // Start is called before the first frame update
    void Start()
    {
        maxHealth = GlobalValues.Instance.maxHealth;
        currentHealth = GlobalValues.Instance.health;
        playerDamage = GlobalValues.Instance.playerDamage;
        moveSpeed = GlobalValues.Instance.moveSpeed;
        score = GlobalValues.Instance.score;
        scoreField.text = score.ToString();
        healthBar.SetMaxHealth(maxHealth);
        healthBar.SetHealth(currentHealth);
        // Starting the cooldown at the current time lets the first enemy contact hurt at once.
        damageCooldown = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        moveDirection.x = Input.GetAxisRaw("Horizontal");
        moveDirection.y = Input.GetAxisRaw("Vertical");

        if (Input.GetKeyDown(KeyCode.Space)) {
            TakeDamage(10f);
        }
        if (Input.GetKeyDown(KeyCode.K)) {
            // Debug key K trades health for damage, capped at 1000. At 100 health it deals 99
            // damage, leaves the maximum at 1 and adds 99 to playerDamage.
            float subtrahent = Mathf.Min(1000f, healthBar.health.value - 1f);
            TakeDamage(subtrahent);
            maxHealth = healthBar.health.value;
            healthBar.SetMaxHealth(maxHealth);
            healthBar.SetHealth(maxHealth);
            playerDamage += subtrahent;
            Debug.Log("Schaden auf " + playerDamage.ToString());
        }
        if (Input.GetKeyDown(KeyCode.H)) {
            // Debug key H raises the maximum by 1000 and refills health.
            maxHealth += 1000f;
            currentHealth = maxHealth;
            healthBar.SetMaxHealth(maxHealth);
            healthBar.SetHealth(currentHealth);
        }

        // The mouse point is read here in Update and used by FixedUpdate for rotation.
        mousePos = cam.ScreenToWorldPoint(Input.mousePosition);

    }

    void FixedUpdate() {
        player.MovePosition(player.position + moveDirection * moveSpeed * Time.fixedDeltaTime);

        Vector2 lookDirection = mousePos - player.position;

        // Subtracting 90 degrees turns the body's up axis, not its right axis, toward the cursor.
        float angle = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg - 90f;
        player.rotation = angle;
    }

    void OnCollisionEnter2D(Collision2D collision)  {
        // Enemy contact hurts at most once every 2 seconds. Bullets hurt on every hit, using the
        // damage stored on the bullet.
        if (collision.collider.tag == "Enemy" && damageCooldown <= Time.time)
        {
            TakeDamage(collision.gameObject.GetComponent<EnemyDamage>().damage);
            damageCooldown = Time.time + 2f;
        } else if (collision.collider.tag == "Bullet") {
            TakeDamage(collision.gameObject.GetComponent<EnemyDamage>().damage);
        } else if (collision.collider.tag == "PickUpHealth") {
            // A health pickup raises the maximum by its value and refills health completely.
            maxHealth += collision.collider.GetComponent<PickupValue>().healthValue;
            healthBar.SetMaxHealth(maxHealth);
            currentHealth = maxHealth;
            healthBar.SetHealth(currentHealth);
            Destroy(collision.collider.gameObject);
        } else if (collision.collider.tag == "PickUpDamage") {
            playerDamage += collision.collider.GetComponent<PickupValue>().damageValue;
            Destroy(collision.collider.gameObject);
        }
    }

    void TakeDamage(float damage)  {
        currentHealth -= damage;

        healthBar.SetHealth(currentHealth);

        // Every hit at or below zero calls Death again, but EndScene ignores repeats once loading
        // is set.
        if (currentHealth <= 0) {
            Death();
        }
    }

    public void SavePlayer() {
        GlobalValues.Instance.maxHealth = maxHealth;
        GlobalValues.Instance.health = currentHealth;
        GlobalValues.Instance.playerDamage = playerDamage;
        GlobalValues.Instance.moveSpeed = moveSpeed;
        GlobalValues.Instance.score = score;
    }

    public void AddScore(int increment) {
        score += increment;
        
        scoreField.text = score.ToString();
    }

    void Death() {
        SafeScore();
        // After a death the next run starts from these fixed defaults.
        GlobalValues.Instance.maxHealth = 100f;
        GlobalValues.Instance.health = 100f;
        GlobalValues.Instance.playerDamage = 1f;
        GlobalValues.Instance.moveSpeed = 5f;
        GlobalValues.Instance.score = 0;
        GetComponent<Progress>().EndScene(0);
    }

    public void SafeScore() {
        GlobalValues.Instance.lastScore = score;
        // Keeps the larger of the old high score and this run's score.
        if (GlobalValues.Instance.highScore < GlobalValues.Instance.lastScore) {
            GlobalValues.Instance.highScore = GlobalValues.Instance.lastScore;
        }
    }
}
