/*
 * Counts down from 100 seconds, stopping at zero, and shows the remaining time as minutes and
 * two-digit seconds.
 */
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
        currentTime -= 1 * Time.deltaTime;
        if (currentTime < 0) currentTime = 0;
        // For example, 75.4 seconds shows as 1:15.
        countdownText.text = $"{(int)currentTime / 60}:{(int)currentTime % 60:00}";
    }
}
