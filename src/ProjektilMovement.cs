/*
 * Launches the projectile with one impulse toward the player's position at spawn time; it does not
 * steer afterwards.
 */
using UnityEngine;

public class ProjektilMovement : MonoBehaviour
{
    public float bulletForce = 10f;

    private Transform player;
    private Vector2 target;
    
    void Start()
    {
         player = GameObject.FindGameObjectWithTag("Player").transform;
         target = player.position - transform.position;
         target.Normalize();
         GetComponent<Rigidbody2D>().AddForce(target * bulletForce, ForceMode2D.Impulse);
         
    }

}
