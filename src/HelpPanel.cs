using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the help text once at start and scrolls it to the top.
/// </summary>
public class HelpPanel : MonoBehaviour
{
    public GameObject helpPanel; // Help panel UI
    public Text helpText; // The help text displayed in the panel
    public ScrollRect scrollRect; // Reference to the ScrollRect component

    void Start()
    {
        // Set the help text for the panel
        string helpTextContent = "Welcome to ARMASDS! Here’s how to play:\n\n";
        helpTextContent += "1. Use WASD to control the car.\n";
        helpTextContent += "2. Follow the navigation arrows for route adjustments.\n";
        helpTextContent += "3. Watch for AR hazard warnings and take action.\n";
        helpTextContent += "4. To stop, press 'Esc' to pause the game.\n";
        helpTextContent += "\n\nGood luck!";

        helpText.text = helpTextContent;

        // Scroll to the top automatically when the panel opens
        scrollRect.verticalNormalizedPosition = 1f; // 1 means fully scrolled to the top
    }
}
