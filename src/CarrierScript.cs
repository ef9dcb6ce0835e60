/*
 * Destroys this object as soon as it has no child objects left.
 */
using UnityEngine;

public class CarrierScript : MonoBehaviour
{
    void Update()
    {
        if(transform.childCount == 0) {
            Destroy(gameObject);
        }
    }
}
