/*
 * Shows the stored high and last score and runs the menu buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;  
using UnityEngine.UI;
public class MainMenu : MonoBehaviour
{
    public Text highScore;
    public Text lastScore;

    void Start() {
        highScore.text = GlobalValues.Instance.highScore.ToString();
        lastScore.text = GlobalValues.Instance.lastScore.ToString();
    }
    public void PlayGame() {
        // Destroying the persistent GlobalValues object before loading scene 1 discards the stats
        // it carried.
        Destroy(GlobalValues.Instance.gameObject);
        SceneManager.LoadScene(1);  
    }

    public void QuitGame() {
        Debug.Log("Quit");
        Application.Quit();
    }
}
