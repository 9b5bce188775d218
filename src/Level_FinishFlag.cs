/*
 * Ends a level when the player touches this trigger. It marks the player as victorious, points the
 * camera at the flag, stops the music and the level timer, and starts a coroutine that lights
 * three fireworks in turn before the victory window opens. The sound and UI singletons are cached
 * in Start, so the trigger handler uses what Start stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Level_FinishFlag : MonoBehaviour
{
    private SoundManager soundManager;
    private Level_UI level_UI;

    Animator anim;
    Player player;

    [SerializeField] private GameObject firework_0;
    [SerializeField] private GameObject firework_1;
    [SerializeField] private GameObject firework_2;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        soundManager = SoundManager.Instance;
        level_UI = Level_UI.Instance;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            anim.Play("FinishFlag_Show");
            collision.GetComponent<Player>().playerVictory = true;

			// The player is dropped as a camera target and the offsets are zeroed before the flag
			// is added, so the camera settles on the flag rather than the runner.
			Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.RemoveCameraTarget(collision.transform, 0f);
			Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.OffsetX = 0;
			Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.OffsetY = 0;
			Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(this.transform, 1, 1, 0, Vector2.zero);

            StartCoroutine("Finish");

            soundManager.LevelFinishSound();
            soundManager.StopMusic();

            Level_HUD.Instance.HideTimer();
            TimeCounter.Instance.StopTimer();
        }
    }

    /// <summary>
    /// Fireworks turn on at 0.6 s, 1.0 s and 1.4 s after the touch, and the victory panel opens
    /// together with the last one.
    /// </summary>
    IEnumerator Finish()
    {
        yield return new WaitForSeconds(0.6f);
        firework_0.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        firework_1.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        firework_2.SetActive(true);

        level_UI.VictoryPanelStatus(true);
    }
}
