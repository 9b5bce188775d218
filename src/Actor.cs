/*
 * Moves a box-shaped actor in whole-unit steps, testing Physics2D overlap boxes before each step.
 * Fractional movement passed to MoveH and MoveV builds up in movementCounter until it rounds to at
 * least one unit. MoveHExact and MoveVExact then walk that distance one unit at a time and stop at
 * solid geometry. Horizontal moves climb or drop one-unit ledges, and can shove PushBlock actors
 * when canPushBlock and onGround are set. Every probe builds its box from myCollider.bounds, which
 * Awake resolves, and Update clears pushing so it only records pushes made since then.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D), typeof(BoxCollider2D))]
public class Actor : MonoBehaviour
{
    public bool canPushBlock;
    public bool pushing;
    
    [Header("Speed & SubPixel Movement Counter")]
    public Vector2 Speed;
    
    [Header("Collision Layers")]
    public LayerMask solid_layer;
    public LayerMask oneway_layer;
    public LayerMask ladder_layer;
    public LayerMask player_layer;

    [SerializeField, Header("Collider")]
    protected Collider2D myCollider;
    
    [Header("Variables")]
    public bool onGround = true;
    public bool wasOnGround = true;
    /// <summary>
    /// Sub-unit remainder of requested movement on each axis; zeroed whenever a move is stopped by
    /// a collision, so fractions left from a blocked move are not carried into the next call.
    /// </summary>
    public Vector2 movementCounter = Vector2.zero;

    protected void Awake()
    {
        // Only looks up the collider if none was assigned in the Inspector; every probe method
        // reads myCollider.bounds, so it must be set before any move.
        if (myCollider == null)
        {
            myCollider = GetComponent<Collider2D>();
            if (myCollider == null)
            {
                Debug.Log("This Actor has no Collider2D component");
            }
        }
    }
    
    protected void Update()
    {
        pushing = false;
    }
    
    /// <summary>
    /// Example: with movementCounter.x at 0.4, MoveH(0.3) makes 0.7, which rounds to 1; the counter
    /// keeps -0.3 and one unit is moved. Returns true only if that exact move hit something, and
    /// false when no whole unit was ready yet.
    /// </summary>
    public bool MoveH(float moveH)
    {
        movementCounter.x += moveH;
        int moveAmount = (int)Mathf.Round(movementCounter.x);
        if (moveAmount != 0)
        {
            movementCounter.x -= moveAmount;
            return MoveHExact(moveAmount);
        }
        return false;
    }
    
    /// <summary>
    /// Same accumulate-and-round scheme as MoveH, on the y axis.
    /// </summary>
    public bool MoveV(float moveV)
    {
        movementCounter.y += moveV;
        int moveAmount = (int)Mathf.Round(movementCounter.y);
        if (moveAmount != 0)
        {
            movementCounter.y -= moveAmount;
            return MoveVExact(moveAmount);
        }
        return false;
    }
    
    /// <summary>
    /// Walks moveH one unit per iteration so each step sees fresh collision results; on a blocking
    /// wall it returns true at once, leaving the position at the last free unit.
    /// </summary>
    public virtual bool MoveHExact(int moveH) //result == true means there was a collision
    {
        int sign = (int) Mathf.Sign(moveH);

        while (moveH != 0)
        {
            // Step up: if the next unit is solid but the unit diagonally above it is free, lift
            // one unit so a one-unit ledge is climbed instead of ending the move.
            if (CheckColAtPlace(Vector2.right * sign, solid_layer) && !CheckColAtPlace(Vector2.right * sign + Vector2.up, solid_layer))
            {
                transform.position = new Vector2(transform.position.x, transform.position.y + 1);
            }
            
            // Step down: if the unit ahead and the one below it are free but two below is solid,
            // drop one unit so walking off a one-unit step keeps the actor on the ground.
            if (!CheckColAtPlace(Vector2.right * sign, solid_layer) && !CheckColAtPlace(Vector2.right * sign + Vector2.down, solid_layer) &&
                CheckColAtPlace(Vector2.right * sign + Vector2.down * 2, solid_layer))
            {
                transform.position = new Vector2(transform.position.x, transform.position.y - 1);
            }
            
            // Still blocked after the ledge checks, so the obstacle is taller than one unit or is
            // a block.
            if (CheckColAtPlace(Vector2.right * sign, solid_layer))
            {
                if (canPushBlock && onGround)
                {
                    // Clamped so a push advances at most one unit in this call: after this
                    // iteration moveH reaches zero and the loop ends.
                    moveH = Mathf.Clamp(moveH, -1, 1);
                    Collider2D[] colliders = CheckColAtPlaceAll(Vector2.right * sign, solid_layer);

                    if (colliders.Length > 0)
                    {
                        foreach (var col in colliders)
                        {
                            // Colliders without an Actor are plain walls; only Actor components
                            // that are PushBlock instances are pushed, each by one unit in the
                            // move direction.
                            if (!col.GetComponent<Actor>())
                            {
                                continue;
                            }
                            PushBlock block = col.GetComponent<Actor>() as PushBlock;
                            
                            if (block)
                            {
                                bool result = block.MoveHExact(sign);

                                // The block's MoveHExact returns false when it moved without
                                // hitting anything, so pushing marks a push that actually went
                                // through.
                                if (!result && !pushing)
                                {
                                    pushing = true;
                                }
                            }
                        }
                    }
                }
                
                // Checked again because a pushed block may have cleared the way; if anything still
                // occupies the next unit, the actor stays put.
                if (CheckColAtPlace(Vector2.right * sign, solid_layer))
                {
                    movementCounter.x = 0;
                    return true;
                }
            }

            moveH -= sign;
            transform.position = new Vector2(transform.position.x + sign, transform.position.y);
        }
        return false;
    }

	public bool MoveVExact(int moveV) //result == true means there was a collision
    {
        // Same one-unit walk as MoveHExact, with no ledge or push handling.
        int sign = (int) Mathf.Sign(moveV);

        while (moveV != 0)
        {
            // Downward steps stop on OnGround, which also counts one-way platforms; upward steps
            // test only solid_layer, so one-way platforms never block rising.
            if ((sign <= 0 && OnGround()) || (sign > 0 && CheckColAtPlace(Vector2.up * sign, solid_layer)))
            {
                movementCounter.y = 0;
                return true;
            }

            moveV -= sign;
            transform.position = new Vector2(transform.position.x, transform.position.y + sign);
        }
        return false;
    }

	public virtual bool OnGround()
	{
        // A one-way platform counts only when the actor isn't already overlapping the one-way
        // layer, so a body still passing up through a platform is not treated as standing on it.
        return (CheckColAtPlace(Vector2.down, solid_layer) ||
                (CheckColAtPlace(Vector2.down, oneway_layer) && !CollisionSelf(oneway_layer)));
    }

    /// <summary>
    /// Probes a strip beside the collider, one unit wide to the right or left or half a unit tall
    /// above or below, inset by 0.1 along the other axis. The first matching branch wins, so a
    /// diagonal dir is treated as horizontal, and a zero dir leaves both points at the origin.
    /// </summary>
    public bool CheckColInDir(Vector2 dir, LayerMask layer)
    {
        Vector2 pointA = Vector2.zero;
        Vector2 pointB = Vector2.zero;

        if (dir.x > 0) //right
        {
            pointA = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f);
            pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x + 1, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f);
        }
        else if (dir.x < 0) //left
        {
            pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x - 1, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f);
            pointB = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f);
        }
        else if (dir.y > 0) //up
        {
            pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y + 0.5f);
            pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y);
        }
        else if (dir.y < 0) //down
        {
            pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y);
            pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y - 0.5f);
        }

        return (Physics2D.OverlapArea(pointA, pointB, layer) != null);
    }

    /// <summary>
    /// Same strip as CheckColInDir, but returns every overlapping collider.
    /// </summary>
    public Collider2D[] CheckColsInDirAll(Vector2 dir, LayerMask layer)
    {
        Vector2 pointA = Vector2.zero;
        Vector2 pointB = Vector2.zero;

        if (dir.x > 0) //right
        {
            pointA = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f);
            pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x + 1, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f);
        }
        else if (dir.x < 0) //left
        {
            pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x - 1, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f);
            pointB = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f);
        }
        else if (dir.y > 0) //up
        {
            pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y + 0.5f);
            pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y);
        }
        else if (dir.y < 0) //down
        {
            pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y);
            pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y - 0.5f);
        }
        return Physics2D.OverlapAreaAll(pointA, pointB, layer);
    }
    
    /// <summary>
    /// Tests the collider's own bounds shrunk by 0.1 on each side at the current position; it does
    /// not skip this actor's own collider.
    /// </summary>
    public bool CollisionSelf(LayerMask layer)
    {
        Vector2 pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f);
        Vector2 pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f);

        return (Physics2D.OverlapArea(pointA, pointB, layer) != null);
    }
    
    /// <summary>
    /// Same shifted box as CheckColAtPlace, without excluding this actor's own collider.
    /// </summary>
    public bool CheckColAtPlaceOld(Vector2 extraPos, LayerMask layer)
    {
        Vector2 pointA = Vector2.zero;
        Vector2 pointB = Vector2.zero;

        pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f) + extraPos;
        pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f) + extraPos;
        
        return (Physics2D.OverlapArea(pointA, pointB, layer) != null);
    }
    
    /// <summary>
    /// Tests the shrunk bounds shifted by extraPos and ignores this actor's own collider. Example:
    /// bounds centred at (5, 5) with extents (0.5, 0.5) give corners (4.6, 5.4) and (5.4, 4.6); an
    /// extraPos of Vector2.right moves them to (5.6, 5.4) and (6.4, 4.6), the next unit to the
    /// right.
    /// </summary>
    public bool CheckColAtPlace(Vector2 extraPos, LayerMask layer)
    {
        bool result = false;
        Vector2 pointA = Vector2.zero;
        Vector2 pointB = Vector2.zero;

        pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f) + extraPos;
        pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f) + extraPos;
       
        // The single-result query runs first; the full list is fetched only when something
        // overlaps, to look for a collider other than myCollider.
        if (Physics2D.OverlapArea(pointA, pointB, layer) != null)
        {
            Collider2D[] colliders = Physics2D.OverlapAreaAll(pointA, pointB, layer);

            if (colliders.Length > 0)
            {
                foreach (var col in colliders)
                {
                    if (col != myCollider)
                    {
                        result = true;
                        break;
                    }

                }
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// Same shifted box as CheckColAtPlace, but returns every hit, including this actor's own
    /// collider if it is on the layer.
    /// </summary>
    public Collider2D[] CheckColAtPlaceAll(Vector2 extraPos, LayerMask layer)
    {
        Vector2 pointA = Vector2.zero;
        Vector2 pointB = Vector2.zero;

        pointA = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x + 0.1f, myCollider.bounds.center.y + myCollider.bounds.extents.y - 0.1f) + extraPos;
        pointB = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x - 0.1f, myCollider.bounds.center.y - myCollider.bounds.extents.y + 0.1f) + extraPos;
        
        return Physics2D.OverlapAreaAll(pointA, pointB, layer);
    }
    
    /// <summary>
    /// Uses a fixed 2 by 2 box centred on a world position, independent of this actor's collider.
    /// </summary>
    public bool CollisionAtPlace(Vector2 position, LayerMask layer)
    {
        Vector2 pointA = new Vector2(position.x - 1, position.y + 1);
        Vector2 pointB = new Vector2(position.x + 1, position.y - 1);

        return (Physics2D.OverlapArea(pointA, pointB, layer) != null);
    }
}
