/*
 * Keeps an enemy body turned relative to the player and fires bursts from a fire point. The first
 * burst starts three seconds after Start, then every six seconds. Each burst is one shot at once
 * plus five more half a second apart. Bullets get the turret's bulletDamage and an impulse along
 * the fire point's up axis.
 */
using UnityEngine;

public class TurretScript : MonoBehaviour
{
    public EnemyDamage damage;
    private Transform player;
    public Rigidbody2D enemy;
    public GameObject bulletPrefab;
    private float nextSalve;
    private Vector2 shootDirection;
    public Transform mainFirePoint;
    private int remainingSalveShoots;
    private float nextSalveShot;
    private float bulletForce = 10f;
    private float timeBetweenSalves;

    void Start()
    {
        timeBetweenSalves = 6f;
        player = GameObject.Find("Player").transform;
        nextSalve = Time.time + 3f;
    }

    // Update is called once per frame
    void Update()
    {

        Vector2 direction = new Vector2(player.position.x, player.position.y);
        shootDirection = direction - enemy.position;
        // Adding 180 turns the body's local left toward the player, e.g. a player straight to the
        // right gives 180.
        float angle = Mathf.Atan2(shootDirection.y, shootDirection.x) * Mathf.Rad2Deg + 180;
        enemy.rotation = angle;

        //ShootSalve
        if(nextSalve < Time.time)
        {


            Shoot();
            // Adding to the old time keeps salves on a fixed six-second grid.
            nextSalve += timeBetweenSalves;
            remainingSalveShoots = 5;
            nextSalveShot = Time.time + 0.5f;
        }
        else if (remainingSalveShoots > 0 && nextSalveShot < Time.time)
        {
            remainingSalveShoots--;
            nextSalveShot += 0.5f;
            Shoot();
        }

    }
    void Shoot()
    {

        GameObject bullet = Instantiate(bulletPrefab, mainFirePoint.position, Quaternion.identity);
        Rigidbody2D rb2d = bullet.GetComponent<Rigidbody2D>();
        bullet.GetComponent<EnemyDamage>().damage = damage.bulletDamage;
        bullet.GetComponent<EnemyDamage>().bulletDamage = damage.bulletDamage;
        rb2d.AddForce(mainFirePoint.up * bulletForce, ForceMode2D.Impulse);
    }
}
