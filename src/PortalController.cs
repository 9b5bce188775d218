/*
 * Teleports a Player-tagged object that enters this portal's trigger to a linked second portal,
 * then launches it in the exit portal's facing direction. The two portals play their in and out
 * animations and a sound. The exit portal is then disabled for one second, so the arriving player
 * is not sent straight back.
 */
using UnityEngine;

public class PortalController : MonoBehaviour
{
    [SerializeField]
    GameObject secondPortal;
    PortalController secondPortalController;
    bool disabled;

    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public int direction;

    void Awake()
    {
        animator = GetComponent<Animator>();
        // secondPortal must carry a PortalController, because its animator and direction are read
        // on every teleport.
        secondPortalController = secondPortal.GetComponent<PortalController>();
    }

    void Start()
    {
        // direction is the negated horizontal scale. A scale x of 1 gives -1, and -1 gives 1.
        // Fractional scales are truncated by the int cast.
        direction = -(int)transform.localScale.x;
    }

    public void DisablePortalForSec()
    {
        disabled = true;
        // Invoke finds EnablePortal by name, so renaming that method would leave the portal
        // disabled for good.
        Invoke("EnablePortal", 1f);
    }

    void EnablePortal()
    {
        disabled = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Player player = other.GetComponent<Player>();
			if (player != null)
			{
				OnPlayerTrigger(player);
			}
        }
    }

    void OnPlayerTrigger(Player player)
    {
        if (!disabled)
        {
            SoundManager.Instance.PortalSound();
            animator.Play("Portal_in");
            secondPortalController.animator.Play("Portal_out");
            secondPortalController.DisablePortalForSec();

            player.transform.position = secondPortal.transform.position;
            // moveX takes the exit direction as well, so the player faces the same way it is
            // launched.
            player.moveX = secondPortalController.direction;
            // The launch uses the exit portal's direction too. For example, direction -1 adds -50
            // to Speed.x, and Speed.y always gains 50.
            player.Speed.x += 50 * secondPortalController.direction;
            player.Speed.y += 50;
        }
    }
}
