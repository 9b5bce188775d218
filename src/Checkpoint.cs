using UnityEngine;

/// <summary>
/// Reached by the bunny, it becomes the level's spawn point; the bunny runs on in spawnDirection
/// (1 right, -1 left) after a revive.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    public int spawnDirection = 1;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && GameManager.instance.LevelSpawnPoint != transform)
        {
            GameManager.instance.LevelSpawnPoint = transform;
            SoundManager.Instance.CheckpointSound();
        }
    }
}
