/*
 * Amounts a pickup adds to the player's damage or maximum health when collected.
 */
using UnityEngine;

public class PickupValue : MonoBehaviour
{
    public float damageValue = 1f;
    public float healthValue = 1f;
}
