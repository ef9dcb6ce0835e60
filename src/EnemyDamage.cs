/*
 * Holds an enemy's contact damage, the damage given to its projectiles, its starting health and
 * its death score; SetValues overwrites all four.
 */
using UnityEngine;

public class EnemyDamage : MonoBehaviour
{
    public float damage = 1f;
    public float bulletDamage = 1f;
    public float health = 5f;
    public int scoreValue = 1;

    public void SetValues(float dmg, float bulletDmg, float hp, int score) {
        damage = dmg;
        bulletDamage = bulletDmg;
        health = hp;
        scoreValue = score;
    }
}
