using UnityEngine;

/// <summary>
/// Shows popups one at a time in array order.
/// </summary>
public class PopupManager : MonoBehaviour
{
    public GameObject[] popups;  // Assign multiple popup windows in the inspector
    private int currentPopupIndex = 0;

    void Start()
    {
        // Ensure only the first popup is active at the start of the scene
        foreach (GameObject popup in popups)
        {
            // Every entry must be non-null here, unlike in ShowNextPopup.
            popup.SetActive(false);  // Hide all popups initially
        }

        if (popups.Length > 0)
        {
            popups[currentPopupIndex].SetActive(true);  // Show the first popup
        }
    }

    // This method shows the next popup and hides the current one
    public void ShowNextPopup()
    {
        if (currentPopupIndex < popups.Length && popups[currentPopupIndex] != null)
        {
            popups[currentPopupIndex].SetActive(false);  // Hide the current popup
        }

        // Past the last popup the index keeps rising and nothing more is shown.
        currentPopupIndex++;  // Move to the next popup

        if (currentPopupIndex < popups.Length && popups[currentPopupIndex] != null)
        {
            popups[currentPopupIndex].SetActive(true);  // Show the next popup
        }
    }

    // This method is called by the Next button to proceed to the next pop-up
    public void OnNextButtonPressed()
    {
        ShowNextPopup();
    }
}
