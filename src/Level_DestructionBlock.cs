/*
 * Destroys this block when a player touches its trigger while a player-layer collider is
 * overlapping a thin strip just below the block. The trigger handler finds the Player component,
 * and OnPlayerTrigger uses CheckColInDir to test the strip under the block's collider.
 */
using UnityEngine;

public class Level_DestructionBlock : MonoBehaviour
{
    #region HeaderInformation
    [SerializeField]
    [Header("Collider")]
    protected Collider2D myCollider;

    [Header("Collision Layers")]
    public LayerMask solid_layer;
    public LayerMask oneway_layer;
    public LayerMask ladder_layer;
    public LayerMask player_layer;
    #endregion
    /// <summary>
    /// Uses the collider assigned in the Inspector if there is one, and otherwise falls back to
    /// this object's own Collider2D. If neither exists, it only logs a message.
    /// </summary>
    void Awake()
    {
        if (myCollider == null)
        {
            myCollider = GetComponent<Collider2D>();
            if (myCollider == null)
            {
                Debug.Log("This block has no Collider2D component");
            }
        }
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        // A Player-tagged collider has the Player component on the same object.
        if (other.CompareTag("Player"))
        {
            Player _ = other.GetComponent<Player>();
            if (_ != null)
            {
                OnPlayerTrigger(_);
            }
        }

        // A PlayerColl-tagged collider has its Player component on a child.
        if (other.CompareTag("PlayerColl"))
        {
            Player _ = other.GetComponentInChildren<Player>();
            if (_ != null)
            {
                OnPlayerTrigger(_);
            }
        }
    }
    /// <summary>
    /// Checks downward only, so the player must be in the strip under the block.
    /// </summary>
    void OnPlayerTrigger(Player player)
    {

        if (CheckColInDir(Vector2.down, player_layer))
        {
            if (player.transform.position.x < transform.position.x + 2 || player.transform.position.x > transform.position.x - 2)
            {
                Destroy(this.gameObject);
            }
        }

    }
    #region Helper_Functions
    /// <summary>
    /// Builds a box 0.1 units thick just outside the chosen side of the collider, inset 0.1 at both
    /// ends so the box does not reach past the corners. With center (0,0), extents (1,1) and dir
    /// down, it spans (−0.9,−1) to (0.9,−1.1). The x sign is checked before y, so a diagonal dir
    /// uses its horizontal side.
    /// </summary>
    public bool CheckColInDir(Vector2 dir, LayerMask layer)
    {
        // A zero dir matches no branch and leaves both corners at the origin.
        Vector2 topLeft = Vector2.zero;
        Vector2 bottomRight = Vector2.zero;

        if (dir.x > 0)
        {
            topLeft = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f);
            bottomRight = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f);
        }
        else if (dir.x < 0)
        {
            topLeft = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f);
            bottomRight = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f);
        }
        else if (dir.y > 0)
        {
            topLeft = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y + 0.1f);
            bottomRight = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y);
        }
        else if (dir.y < 0)
        {
            topLeft = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y);
            bottomRight = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y - 0.1f);
        }

        // OverlapArea returns a Collider2D. The cast uses Unity's object-to-bool conversion, which
        // is true when a collider on the layer is found.
        bool result = (bool)Physics2D.OverlapArea(topLeft, bottomRight, layer);


        return result;
    }
    #endregion
}
