/*
 * At wake-up, turns the door to match the parent Tile2D's sprite code: CW gives 90, CS 180 and CE
 * 270 degrees; any other code leaves its rotation unchanged.
 */
using UnityEngine;

public class ExampleTopDownOpenDoor : MonoBehaviour
{
    private void Awake()
    {
        if (transform.parent.GetComponent<Tile2D>().tileSprite == "CW")
        {
            transform.eulerAngles = new Vector3(0, 0, 90);
        }
        else if (transform.parent.GetComponent<Tile2D>().tileSprite == "CS")
        {
            transform.eulerAngles = new Vector3(0, 0, 180);
        }
        else if (transform.parent.GetComponent<Tile2D>().tileSprite == "CE")
        {
            transform.eulerAngles = new Vector3(0, 0, 270);
        }
    }

}
