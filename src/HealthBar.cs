/*
 * Drives a UI slider as an enemy health display.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider health;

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

    public void SetHealth(float newHealth) {
        health.value = newHealth;
    }
}
