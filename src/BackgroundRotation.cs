using UnityEngine;

public class BackgroundRotation : MonoBehaviour
{
    [SerializeField] private float speed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This is frame-rate independent: speed 1 turns 10 degrees per second.
        transform.Rotate(0, 0, Time.deltaTime * 10 * speed);   
    }
}
