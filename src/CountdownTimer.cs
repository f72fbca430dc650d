using UnityEngine;
using TMPro;

public class CountdownTimer : MonoBehaviour
{
    private float startingTime = 100f;
    private float currentTime;
    public TextMeshProUGUI countdownText;

    void Start()
    {
        currentTime = startingTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps counting below zero; nothing here stops the timer at 0.
        currentTime -= 1 * Time.deltaTime;
        // Shows the raw seconds, not minutes and seconds.
        countdownText.text = currentTime.ToString("0:00");
    }
}
