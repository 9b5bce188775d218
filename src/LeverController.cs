using UnityEngine;

/// <summary>
/// Level object - a lever that opens doors when player bumps it
/// </summary>
public class LeverController : MonoBehaviour
{
    //Attached components
    [HideInInspector] public Animator anim;

    //Lever position - left/right
    public bool leverState;

    public bool blocked;



    //Door GameObject object
    public GameObject doors;

    //Door sprites
    public Sprite sprite_door_open, sprite_door_closed;

    //Door sprite renderer
    public SpriteRenderer doorsRen;



    //Are the doors closed
    public bool doorsClosed = true;

    //Was the position changed
    private int change;

    //Awake is called when the script instance is being loaded
    void Awake()
    {
        //Get animator
        anim = GetComponent<Animator>();


        // Picks the last SpriteRenderer in doors, or below it, whose object has a parent; this
        // overwrites whatever doorsRen was set to in the Inspector.
        SpriteRenderer[] doorsRens = doors.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer doorRen in doorsRens)
        {
            if (doorRen.gameObject.transform.parent != null)
            {
                doorsRen = doorRen;
            }
        }
    }

    private void Start()
    {
        if(leverState)
        {
            // True means the lever points left and false means right, which matches the checks in
            // OnPlayerTrigger.
            anim.Play("Lever_left");
        }
        else
        {
            anim.Play("Lever_right");
        }

        // Doors set to start open in the Inspector get the open sprite and a disabled collider.
        if(!doorsClosed)
        {
            doorsRen.sprite = sprite_door_open;
            doorsClosed = false;
            // Only the first BoxCollider2D found under doors is switched on or off.
            doors.GetComponentInChildren<BoxCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// Activated when an object enters a trigger
    /// </summary>
    /// <param name="other">Collider2d that is in the trigger with this object</param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))//if the player is what entered the trigger
        {
            //Get a player component
            Player player = other.GetComponent<Player>();
            if (player != null)//and if the object contains a player then run the function
            {
                //Call the function to react to a collision
                OnPlayerTrigger(player);
            }
        }
    }

    /// <summary>
    /// What directs the reaction to the player's collision with this object
    /// </summary>
    /// <param name="player">Player component that accessed the trigger, or with which a collision occurred</param>
    private void OnPlayerTrigger(Player player)
    {
        // The lever flips only when the player's movement pushes it the other way. Standing still,
        // or moving in the direction it already points, changes nothing.
        if(player.moveX == -1 && leverState == false)//Player moves left & lever is in the right position
        {
            leverState = true;
            anim.Play("Lever_left");
            change = 1;
        }
        else if(player.moveX == 1 && leverState == true)//Player moves right & lever is in the left position
        {
            leverState = false;
            anim.Play("Lever_right");
            change = 1;
        }
        
        // Each flip toggles the doors, whichever way the lever moved, so the door state follows
        // the number of flips, not the lever's side.
        if(change == 1)//Was the position changed
        {
            //Sound
            SoundManager.Instance.LeverSound();

            //Change a status of doors & collisions
            if (doorsClosed)
            {
                doorsRen.sprite = sprite_door_open;
                doorsClosed = false;
                doors.GetComponentInChildren<BoxCollider2D>().enabled = false;
            }
            else
            {
                doorsRen.sprite = sprite_door_closed;
                doorsClosed = true;
                doors.GetComponentInChildren<BoxCollider2D>().enabled = true;
            }

            change = 0;
        }
    }
}
