/*
 * On Awake flips each listed object's active state, so each starts opposite to how it was set in
 * the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinkVisibility : MonoBehaviour
{
    public List<GameObject> visibility;

    private void Awake() {
        foreach (GameObject linkedObject in visibility) {
            linkedObject.SetActive(!linkedObject.activeSelf);
        }
    }
}
