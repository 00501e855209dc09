using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows and hides the About and Help panels and returns to the home scene.
/// </summary>
public class UIManager : MonoBehaviour
{
    // Reference to the UI panels
    public GameObject aboutPanel;
    public GameObject helpPanel;

    void Start()
    {
        // Ensure the popups are inactive when the scene starts
        if (aboutPanel != null) aboutPanel.SetActive(false);
        if (helpPanel != null) helpPanel.SetActive(false);
    }

    // Called when the home button is pressed
    public void OnHomeButtonPressed()
    {
        // Change scene to the Home screen
        SceneManager.LoadScene("Home");
    }

    // Called when the about button is pressed
    public void OnAboutButtonPressed()
    {
        if (aboutPanel != null)
        {
            aboutPanel.SetActive(true); // Show the About panel
        }
    }

    // Called when the help button is pressed
    public void OnHelpButtonPressed()
    {
        if (helpPanel != null)
        {
            helpPanel.SetActive(true); // Show the Help panel
        }
    }

    // Called when the close button for the About panel is pressed
    public void OnCloseAboutPressed()
    {
        if (aboutPanel != null)
        {
            aboutPanel.SetActive(false); // Hide the About panel
        }
    }

    // Called when the close button for the Help panel is pressed
    public void OnCloseHelpPressed()
    {
        if (helpPanel != null)
        {
            helpPanel.SetActive(false); // Hide the Help panel
        }
    }
}
