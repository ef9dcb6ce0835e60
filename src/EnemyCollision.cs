/*
 * Tracks an enemy's health against player bullets and handles its death. Health starts from
 * EnemyDamage.health and drops by the static MovementPlayer.playerDamage on each bullet hit. Death
 * adds score and spawner progress and removes the enemy. It may instead turn the last remaining
 * enemy into a respawning spawner.
 */
using UnityEngine;

public class EnemyCollision : MonoBehaviour
{
    public GameObject deathAnimation;
    public GameObject bloodParticles;
    private float lifePoints;
    [Tooltip("Soll Gegner zu Spawnerfortschritt zählen?")] public bool isSpawner;
    public bool respawn;
    private Progress player;


    void Start()
    {
        lifePoints = GetComponent<EnemyDamage>().health;    
        player = GameObject.FindWithTag("Player").GetComponent<Progress>();
    }

    void OnCollisionEnter2D(UnityEngine.Collision2D other) {
        if (other.collider.tag == "Bullet" && lifePoints > 0) {
            lifePoints -= MovementPlayer.playerDamage;
            if (lifePoints <= 0){
                Death();
            }
        }
    }

    void Death() {
        GameObject.FindWithTag("Player").GetComponent<MovementPlayer>().AddScore(GetComponent<EnemyDamage>().scoreValue);
        if(isSpawner) {
            player.destroyedSpawnerUpdate();
        }
        if(!respawn && !player.isActive) {
            // This branch runs only while phase 2 is off, no Spawner-tagged object exists and
            // exactly one Enemy-tagged object is left. A plain enemy then counts as a destroyed
            // spawner. If that still does not start phase 2, it becomes a respawning spawner.
            if(GameObject.FindGameObjectsWithTag("Spawner").Length == 0 && GameObject.FindGameObjectsWithTag("Enemy").Length == 1){
                if (!isSpawner) {
                    player.destroyedSpawnerUpdate();
                }
                if (!player.isActive) {
                    isSpawner = true;
                    respawn = true;
                }
                
            }
        }
        if(!respawn || player.isActive) {
            if(deathAnimation != null) {
                Destroy(Instantiate(deathAnimation, transform.position, transform.rotation), 1f);
            }
            if(bloodParticles != null) {
                Destroy(Instantiate(bloodParticles, transform.position, Quaternion.identity), 4f);
            }
            Destroy(gameObject);
            // A dying enemy keeps its spent health, so later hits before the destroy are ignored.
            return;
        }
        // A respawning enemy is not destroyed. Its health is refilled, and each later death adds
        // spawner progress again.
        lifePoints = GetComponent<EnemyDamage>().health;
    }
}
