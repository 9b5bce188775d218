/*
 * A cage that breaks once when the player lands on it. It adds a chick to the HUD, bounces the
 * player, plays its animation and sound, and briefly freezes the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cage : MonoBehaviour
{
    SoundManager soundManager;
    Level_HUD level_HUD;

    Animator animator;

    bool cageBroken;

    void Awake()
    {
        animator = GetComponent<Animator>();        
    }

    void Start()
    {
        soundManager = SoundManager.Instance;
        level_HUD = Level_HUD.Instance;
    }

    void OnTriggerEnter2D(Collider2D other) 
    {
        if(other.CompareTag("Player"))
        {
            Player player = other.GetComponent<Player>();
            if(player != null)
            {
                OnPlayerTrigger(player);
            }
        }
    }

    void OnPlayerTrigger(Player player)
    {
        // Only falling contact counts, and cageBroken makes sure each cage adds one chick.
        if(player.Speed.y < 0 && !cageBroken)
        {
            cageBroken = true;
            StartCoroutine(CageBrake());
            animator.Play("lvl_cage_brake");
            level_HUD.AddChick();
            player.EnemyJump();
            soundManager.CageAnimSound();
        }
    }

    /// <summary>
    /// Realtime waits keep running while timeScale is 0. After 0.2 s the game freezes for 1.2 s,
    /// then timeScale is set to 1 rather than to its earlier value.
    /// </summary>
    IEnumerator CageBrake()
    {
        yield return new WaitForSecondsRealtime(.2f);
        StopTime();
        yield return new WaitForSecondsRealtime(1.2f);
        StartTime();
    }

    void StopTime()
    {
        Time.timeScale = 0;
    }

    void StartTime()
    {
        Time.timeScale = 1;
    }
}
