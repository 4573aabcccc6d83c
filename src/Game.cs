/*
 * Button handlers for pausing, resuming, and leaving or reloading the level scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    public GameObject LoadingGUI;

    public void HomeScene()
    {
        LoadingGUI.SetActive(true);
        // Time.timeScale persists across scene loads, so it is reset before leaving.
        ResumeGame();
        SceneManager.LoadScene(0);
    }

    public void PauseGame()
    {
        AdManager.mInstance.ShowIntertitial();
        AudioListener.pause = true;
        Time.timeScale = 0;
    }
    public void ResumeGame()
    {
        AudioListener.pause = false;
        Time.timeScale = 1;
    }

    public void NextLevel()
    {
        LoadingGUI.SetActive(true);
        // Saved before scene 0 loads. Unlike HomeScene, this path does not call ResumeGame.
        PlayerPrefs.SetString("TargetGUI", "Levels");
        SceneManager.LoadScene(0);
    }
    public void RestartGame()
    {
        LoadingGUI.SetActive(true);
        ResumeGame();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }
}
