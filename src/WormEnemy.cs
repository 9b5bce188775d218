using UnityEngine;

/// <summary>
/// The boss-2 worm: it runs toward moveX at up to MaxRun, facing the way it runs. The castle-2
/// cutscene holds it still (MaxRun 0) and then sets it chasing left.
/// </summary>
public class WormEnemy : Actor
{
    public float MaxRun = 140f;
    public float RunAccel = 400f;
    public int moveX;
    public Facings Facing = Facings.Left;

    void Update()
    {
        base.Update();
        wasOnGround = onGround;
        onGround = OnGround();
        Speed.x = Calc.Approach(Speed.x, moveX * MaxRun, RunAccel * Time.deltaTime);
        if (MoveH(Speed.x * Time.deltaTime))
        {
            Speed.x = 0;
        }
        transform.localScale = new Vector3((int)Facing * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
    }
}
