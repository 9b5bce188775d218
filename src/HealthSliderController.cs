/*
 * Copies the sibling Health component's health value into a UI slider whenever UpdateSlider is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthSliderController : MonoBehaviour
{
    Health health;
    public Slider sliderHealth;

    private void Awake()
    {
        health = GetComponent<Health>();
    }
    public void UpdateSlider()
    {
        sliderHealth.value = health.health;
    }
}
