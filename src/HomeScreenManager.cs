/*
 * Wires the home screen buttons in Start to show or hide the help panel, load the game scene or
 * quit, and starts with the help panel hidden. All four buttons and the panel must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeScreenManager : MonoBehaviour
{
    public GameObject helpPanel;
    public Button helpButton;
    public Button closeHelpButton;
    public Button startButton;
    public Button exitButton;

    void Start()
    {
        helpButton.onClick.AddListener(ShowHelpPanel);
        closeHelpButton.onClick.AddListener(CloseHelpPanel);
        startButton.onClick.AddListener(StartGame);
        exitButton.onClick.AddListener(ExitGame);

        helpPanel.SetActive(false);
    }

    void ShowHelpPanel()
    {
        helpPanel.SetActive(true);
    }

    void CloseHelpPanel()
    {
        helpPanel.SetActive(false);
    }

    void StartGame()
    {
        // The scene is loaded by name, so "SampleScene" must be included in the build settings.
        SceneManager.LoadScene("SampleScene");
    }

    void ExitGame()
    {
        Application.Quit();
    }
}
