/*
 * Moves a sprite back and forth at constant speed between two points, each given as an offset
 * subtracted from this object's position.
 */
using UnityEngine;

public class CollectibleMovement : MonoBehaviour
{
    [HideInInspector] public bool moving = true;
    public Vector3 endPoint_1;
    public Vector3 endPoint_2;
    [SerializeField] private float speed;
    [SerializeField] private GameObject sprite;
    [SerializeField] private bool to1stEndPoint = true;

    void Update()
    {
        if (moving)
        {
            if (to1stEndPoint)
            {
                // MoveTowards caps each step at speed times frame time and never overshoots, so
                // the sprite stops exactly on the point.
                sprite.transform.position = Vector2.MoveTowards(sprite.transform.position, transform.position - endPoint_1, speed * Time.deltaTime);
            }
            else
            {
                sprite.transform.position = Vector2.MoveTowards(sprite.transform.position, transform.position - endPoint_2, speed * Time.deltaTime);
            }

            // Both distance checks run every frame, so the direction flips as soon as the sprite
            // is within 0.1 units of either end.
            if (Vector2.Distance(sprite.transform.position, transform.position - endPoint_1) < 0.1f)
            {
                to1stEndPoint = false;
            }
            if (Vector2.Distance(sprite.transform.position, transform.position - endPoint_2) < 0.1f)
            {
                to1stEndPoint = true;
            }
        }
    }
}
