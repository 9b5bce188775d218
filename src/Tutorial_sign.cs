using UnityEngine;

/// <summary>
/// The first time a live player enters the trigger, opens the linked tutorial window and freezes
/// game time until that window is closed.
/// </summary>
public class Tutorial_sign : MonoBehaviour
{
    [SerializeField]
    private GameObject windowToShow;

    private Tutorial_Window tutorial_Window;

    int showed;

    void Start() {
        tutorial_Window = windowToShow.GetComponent<Tutorial_Window>();
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player") && !Player.Instance.playerDead && showed == 0) {
            // showed never resets, so the sign fires only once for this object's lifetime.
            showed = 1;
            tutorial_Window.ShowWindow();
            StopTime();
        }
    }

    private void StopTime() {
        Time.timeScale = 0;
    }
}
