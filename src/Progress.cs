/*
 * Tracks level progress and ends the level. Reaching minSpawnProg destroyed spawners activates the
 * boss. Once the boss object is gone and no enemies, spawners or pickups remain, the player is
 * saved and the next level or the victory screen loads. EndScene also handles defeat and a missing
 * player or loader.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Progress : MonoBehaviour
{
    private int destroyedSpawner;
    public int minSpawnProg = 3;
    public Text progressCounter;
    public GameObject boss;
    public bool isActive;
    public bool loading;
    private GameObject player;
    private LevelLoader loader;

    void Start()
    {
        progressCounter.text = minSpawnProg.ToString();
        if (GameObject.FindWithTag("Player") == null) {
            // Status 2 loads the menu without using loader, which may still be unset here.
            EndScene(2);
        } else {
            player = GameObject.FindWithTag("Player");
        }

        if (GameObject.Find("LevelLoader") != null && GameObject.Find("LevelLoader").GetComponent<LevelLoader>() != null) {
            loader = GameObject.Find("LevelLoader").GetComponent<LevelLoader>();
        } else {
            EndScene(2);
        }
        destroyedSpawner = 0;
        isActive = false;
        boss.SetActive(false);
    }

    // Update is called once per frame
    public void Update() {
        if (player != null) {
            if (!isActive && destroyedSpawner >= minSpawnProg) {
                StartPhase2();
            }

            // After the boss object is destroyed this retries every frame until EndScene finds no
            // listed tags left.
            if(boss == null) {
                EndScene(1);

            }
        }
        
    }

    private void StartPhase2() {
        boss.SetActive(true);
        isActive = true;
    }

    public void EndScene(int status){
        // Once status 0 or 1 has started a load, loading makes every later call do nothing.
        if (!loading) {
            if(status == 0) {
                loading = true;
                loader.DefeatScreen();
            } else if (status == 1) {

                if(
                    GameObject.FindWithTag("Enemy") == null &&
                    GameObject.FindWithTag("Spawner") == null &&
                    GameObject.FindWithTag("PickUpHealth") == null &&
                    GameObject.FindWithTag("PickUpDamage") == null
                  ) {
                  
                    player.GetComponent<MovementPlayer>().SavePlayer();
                    // In the last scene of the build settings the run ends in victory and the
                    // score is recorded instead of loading another level.
                    if(SceneManager.GetActiveScene().buildIndex + 1 != SceneManager.sceneCountInBuildSettings) {
                        loading = true;
                        loader.LoadLevel(SceneManager.GetActiveScene().buildIndex + 1);
                    }
                    else {
                        GameObject.FindWithTag("Player").GetComponent<MovementPlayer>().SafeScore();
                        loading = true;
                        loader.VictoryScreen();
                    }
                }
            } else if (status == 2) {
                SceneManager.LoadSceneAsync(0);
            }
        }
    }

    public int destroyedSpawnerUpdate() {
        destroyedSpawner ++;
        // Shows the spawners still needed, never below zero. With minSpawnProg 3, two kills show 1
        // and a fourth shows 0.
        progressCounter.text = Mathf.Max(0, minSpawnProg - destroyedSpawner).ToString();
        // Calling Update here starts phase 2 within this call, so a caller sees isActive straight
        // after.
        Update();
        return destroyedSpawner;
    }
}
