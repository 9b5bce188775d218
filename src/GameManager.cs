using UnityEngine;

/// <summary>
/// The level's flow: where the bunny respawns (a Checkpoint may sit on the spawn point), the tile
/// size, and what a death, a respawn and the exit door lead to.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Transform LevelSpawnPoint;
    public Vector2 TileSize = new Vector2(16f, 16f);

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A death opens the revive window; when its countdown runs out it opens the game-over window.
    /// </summary>
    public void PlayerDead()
    {
        Level_UI.Instance.RevivePanelStatus(true);
    }

    /// <summary>
    /// The respawned bunny waits for a tap to run again.
    /// </summary>
    public void PlayerRespawn()
    {
        Level_UI.Instance.TapToStartStatus(true);
    }

    /// <summary>
    /// Goes on to the next level's scene (build index = level + 3).
    /// </summary>
    public void NextLevel()
    {
        FindObjectOfType<LoadingScreenControlller>().StartLoading(Level_Manager.Instance.levelNumber + 4, true);
    }
}
