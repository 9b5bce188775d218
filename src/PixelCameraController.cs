using UnityEngine;

/// <summary>
/// A camera that follows its target (the bunny) while canFollow is true, keeping its own z.
/// </summary>
public class PixelCameraController : MonoBehaviour
{
    public static PixelCameraController instance;

    public Transform target;
    public bool canFollow = true;

    void Awake()
    {
        instance = this;
    }

    void LateUpdate()
    {
        if (canFollow && target != null)
        {
            transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
        }
    }
}
