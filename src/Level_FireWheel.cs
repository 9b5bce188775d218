/*
 * Every frame, each object in the fireballs list circles this object's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level_FireWheel : MonoBehaviour
{
    [SerializeField] private int rotationDir;
    public List<GameObject> fireballs;

    [SerializeField] private float rotationSpeed;

    public Vector3 dupa;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Rotate();    
    }

    void Rotate()
    {
        for(int i = 0; i < fireballs.Count; i++)
        {
            // Each frame moves a fireball along its circle by rotationSpeed × deltaTime degrees,
            // so 90 at 60 fps gives 1.5° a frame. It then turns the fireball back by the same
            // angle about the opposite axis, which for sprites turned only about Z leaves their
            // facing unchanged.
            fireballs[i].transform.RotateAround(transform.position, new Vector3(0, 0, rotationDir), rotationSpeed * Time.deltaTime);
            fireballs[i].transform.Rotate(new Vector3(0, 0, -rotationDir), rotationSpeed * Time.deltaTime);
        }
    }
}
