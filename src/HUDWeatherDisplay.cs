/*
 * Shows a simulated clock, fixed weather readings and the car's speed on TextMeshPro labels. Start
 * looks up a CarController in the scene and sets the icon sprites once. Each frame, Update
 * advances the clock, rewrites the weather labels and refreshes the speed text. Every label, icon
 * and sprite is checked for null, and any that is missing is skipped.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HUDWeatherDisplay : MonoBehaviour
{
    public TextMeshProUGUI temperatureText;
    public TextMeshProUGUI humidityText;
    public TextMeshProUGUI windSpeedText;
    public TextMeshProUGUI timeText;
    public TextMeshProUGUI speedText;

    public Image temperatureIcon;
    public Image humidityIcon;
    public Image windSpeedIcon;

    public Sprite temperatureSprite;
    public Sprite humiditySprite;
    public Sprite windSpeedSprite;

    private float simulatedTime;
    private CarController carController;

    private const float constantTemperature = 25f;
    private const float constantHumidity = 50f;
    private const float constantWindSpeed = 10f;
    void Start()
    {
        // FindObjectOfType returns the first CarController found, or null if there is none; in
        // that case UpdateSpeed leaves speedText unchanged.
        carController = FindObjectOfType<CarController>();
        UpdateWeatherIcons();
    }

    void Update()
    {
        UpdateTime();
        UpdateHUD();
        UpdateSpeed();
    }

    void UpdateSpeed()
    {
        if (carController != null && speedText != null)
        {
            // Get the car's speed and display it in the speedText element
            float carSpeed = carController.GetSpeed();
            // GetSpeed already converts to km/h (m/s times 3.6), so 12.34 is shown as "12.3 km/h".
            speedText.text = carSpeed.ToString("F1") + " km/h";  // Display speed with 1 decimal place
        }
    }

    void UpdateTime()
    {
        // The clock runs at 60 times real time, so one real second adds one simulated minute;
        // after 90 real seconds simulatedTime is 5400, which shows as 01:30:00.
        simulatedTime += Time.deltaTime * 60f;
        // The % 24 keeps the displayed hour between 00 and 23 while simulatedTime itself keeps
        // growing.
        int hours = Mathf.FloorToInt(simulatedTime / 3600) % 24;
        int minutes = Mathf.FloorToInt((simulatedTime % 3600) / 60);
        int seconds = Mathf.FloorToInt(simulatedTime % 60);
        if (timeText != null)
        {
            timeText.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
    }
    void UpdateHUD()
    {
        if (temperatureText != null)
        {
            temperatureText.text = constantTemperature.ToString("F1") + "°C";
        }

        if (humidityText != null)
        {
            humidityText.text = constantHumidity.ToString("F1") + "%";
        }

        if (windSpeedText != null)
        {
            windSpeedText.text = constantWindSpeed.ToString("F1") + " km/h";
        }
    }

    void UpdateWeatherIcons()
    {
        if (temperatureIcon != null && temperatureSprite != null)
        {
            temperatureIcon.sprite = temperatureSprite;
        }

        if (humidityIcon != null && humiditySprite != null)
        {
            humidityIcon.sprite = humiditySprite;
        }

        if (windSpeedIcon != null && windSpeedSprite != null)
        {
            windSpeedIcon.sprite = windSpeedSprite;
        }
    }
}
