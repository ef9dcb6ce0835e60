/*
 * Stores player stats, score and the last level index across scene loads. The first instance to
 * wake becomes Instance, and later duplicates destroy themselves.
 */
using UnityEngine;

public class GlobalValues : MonoBehaviour
{
    public static GlobalValues Instance;
    public float health;
    public float maxHealth;
    public float playerDamage;
    public float moveSpeed;
    public float heldRPM = 180f;
    public int score;
    public int lastScore;
    public int highScore;
    public int lastLevel;

    void Awake()
    {
        if (Instance == null) {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        } else if(Instance != this) {
            Destroy(gameObject);
        }
    }
}
