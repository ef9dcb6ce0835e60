/*
 * Changes scenes behind an animated transition. Each load fires an Animator trigger, waits, then
 * loads the target scene asynchronously. Escape switches between the menu at build index 0 and the
 * level stored in GlobalValues.lastLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public Animator transistion;
    public float transitionTime = 1f;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (SceneManager.GetActiveScene().buildIndex != 0) {
                LoadLevel(0);
            } else {
                LoadLevel(GlobalValues.Instance.lastLevel);
            }
        }
    }

    public void LoadLevel(int levelIndex) {
        // The current index is stored before leaving. Escape from a level records that level, and
        // Escape in the menu returns to it.
        GlobalValues.Instance.lastLevel = SceneManager.GetActiveScene().buildIndex;
        StartCoroutine(LoadLevelCoroutine(levelIndex));
    }

    IEnumerator LoadLevelCoroutine(int levelIndex) {
        transistion.SetTrigger("Start");

        yield return new WaitForSeconds(transitionTime);

        SceneManager.LoadSceneAsync(levelIndex);
    }

    public void DefeatScreen() {
        StartCoroutine(DefeatCoroutine());
    }

    IEnumerator DefeatCoroutine() {
        
        // Defeat and victory wait a fixed 3 seconds and return to the menu without updating
        // lastLevel.
        transistion.SetTrigger("Defeat");

        yield return new WaitForSeconds(3f);

        SceneManager.LoadSceneAsync(0);
    }

    public void VictoryScreen() {
        StartCoroutine(VictoryCoroutine());
    }

    IEnumerator VictoryCoroutine() {
        
        transistion.SetTrigger("Victory");

        yield return new WaitForSeconds(3f);

        SceneManager.LoadSceneAsync(0);
    }

}
