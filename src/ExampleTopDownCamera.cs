/*
 * Eases the camera toward the followed transform's x and y each frame while keeping its own z.
 */
using UnityEngine;

public class ExampleTopDownCamera : MonoBehaviour
{
    public Transform follow;

    void Update()
    {
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(follow.position.x, follow.position.y, gameObject.transform.position.z), 0.05f);
    }
}
