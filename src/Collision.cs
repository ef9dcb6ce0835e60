/*
 * On any 2D collision, leaves a hit effect that is removed after 0.33 seconds and destroys this
 * object; it is also destroyed once no camera renders it.
 */
using UnityEngine;

public class Collision : MonoBehaviour
{
    public GameObject hitEffect;
    void OnCollisionEnter2D(UnityEngine.Collision2D collision) {
        Destroy(Instantiate(hitEffect, gameObject.transform.position, Quaternion.identity), 0.33f);
        Destroy(gameObject);
    }
    void OnBecameInvisible() {
        Destroy(gameObject);
    }
}
