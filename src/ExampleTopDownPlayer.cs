/*
 * Moves a 2D rigidbody from the horizontal and vertical input axes, scaled by speed.
 */
using UnityEngine;

public class ExampleTopDownPlayer : MonoBehaviour
{
    public float speed = 2f;
    private Rigidbody2D cacheRB;

    private void Awake()
    {
        cacheRB = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // Setting velocity directly each physics step means no momentum carries over once the axes
        // settle at zero.
        cacheRB.velocity = Movement();
    }

    Vector2 Movement()
    {
        Vector2 m = new Vector2
        {
            x = Input.GetAxis("Horizontal") * speed,
            y = Input.GetAxis("Vertical") * speed
        };
        return m;
    }
}
