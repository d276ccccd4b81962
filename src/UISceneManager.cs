/*
 * Singleton holding the end-of-game state that other components poll to stop updating. Win and
 * Lose each set exactly one flag and show the matching image. RestartScene restores normal time
 * scale and loads the scene named Setup, and QuitGame exits the application.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UISceneManager : MonoBehaviour
{
    public static UISceneManager Instance;

    [Header("UI Images")]
    public GameObject wonImage;
    public GameObject lostImage;

    [Header("State")]
    public bool hasWon;
    public bool hasLost;

    private void Awake()
    {
        Instance = this;
        hasWon = false;
        hasLost = false;
    }

    public void Win()
    {
        hasWon = true;
        hasLost = false;

        if (Instance == null) return;
        wonImage.gameObject.SetActive(true);
    }

    public void Lose()
    {
        hasWon = false;
        hasLost = true;

        if (Instance == null) return;
        lostImage.gameObject.SetActive(true);
    }

    public void RestartScene()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Setup");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
