/*
 * Drives a UI slider as the player's health display.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarPlayer : MonoBehaviour
{
    public Slider health;

    public void SetHealth(float newHealth) {
        health.value = newHealth;
    }
    
    /// <summary>
    /// Lowers the value first when it exceeds the new maximum; raising the maximum leaves the value
    /// unchanged.
    /// </summary>
    public void SetMaxHealth(float maxHealth) {
        if(health.value > maxHealth) {
            health.value = maxHealth;
        }
        health.maxValue = maxHealth;
    }
}
