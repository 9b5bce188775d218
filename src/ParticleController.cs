/*
 * Plays a one-shot effect: enabling the object fires the Start trigger and schedules deactivation.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{

    public float setactiveTime = 0.5f;
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void SetGOActive()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        anim.SetTrigger("Start");
        // Invoke runs SetGOActive after setactiveTime seconds, which deactivates the object;
        // OnDisable then fires Stop.
        Invoke("SetGOActive", setactiveTime);
    }
    void OnDisable()
    {
        anim.SetTrigger("Stop");
    }
}
