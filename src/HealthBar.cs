/*
 * Drives a UI slider for health and tints its fill by evaluating the gradient at the slider's
 * normalized value.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;
    public Gradient gradient;
    public Image fill;

    public void setMaxHealth(int health)
    {
        slider.maxValue = health;
        // The bar starts at 1, matching the player's starting health.
        slider.value = 1;

        fill.color = gradient.Evaluate(slider.normalizedValue);
    }

    public void setHealth(int health)
    {
        slider.value = health;

        fill.color = gradient.Evaluate(slider.normalizedValue);
    }
}
