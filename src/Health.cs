using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Hit points of the bunny or a boss. The scene wires what a hit and a death lead to, such as a
/// life bar's HealthSliderController.UpdateSlider and Boss_4.Die.
/// </summary>
public class Health : MonoBehaviour
{
    public int maxHealth = 1;
    public int health = 1;
    public bool dead;

    public UnityEvent onDamage = new UnityEvent();
    public UnityEvent onDeath = new UnityEvent();

    public void TakeDamage(int damage)
    {
        if (dead)
        {
            return;
        }
        health = Mathf.Max(health - damage, 0);
        onDamage.Invoke();
        if (health == 0)
        {
            dead = true;
            onDeath.Invoke();
        }
    }

    public void TakeHeal(int heal)
    {
        health = Mathf.Min(health + heal, maxHealth);
    }
}
