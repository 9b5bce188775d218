/*
 * Drives a grounded boss that paces left and right between fixed x bounds and handles contact with
 * the player. A stomp from above while the player is falling damages the boss and bounces the
 * player, and any other touch kills the player. Update runs the Actor base update, refreshes the
 * ground state and chooses a direction and speed. LateUpdate then applies the horizontal speed
 * through MoveH and syncs the animation. Die only sets a flag that switches the animation to the
 * death clip.
 */
using UnityEngine;
using TMPro;

public class Boss_4 : Actor
{
    static Boss_4 instance;
    public static Boss_4 Instance 
    {
        get { return instance; }
    }

    public enum States
    {
        Normal,
        Death
    }

    public bool canMove;
    public bool bossDead;
    public new Vector3 endPoint_1;
    public new Vector3 endPoint_2;
    [SerializeField] bool to1stEndPoint = true;
    [SerializeField] float speed;
    bool dead;
    public int moveX;
    SoundManager soundManager;
    public bool always_kill;
    
    [Header("Animator")]
    public Animator animator;
    public string dieAnimName;
    public string idleAnimName;
    
    [Header("Damage To Player")]
    public int DamageOnTouch = 1;
    public float MaxRun = 90f;
    public float RunReduce = 400f;
    public int damageFromPlayer = 9999;
    
    void Awake()
    {
        instance = this;
    }
    
    void Start()
    {
        soundManager = SoundManager.Instance; 
    }

    void Update()
    {
        //Run base
        base.Update();

        // The old value is saved before OnGround is read again, so wasOnGround and onGround hold
        // the previous and current frame.
        wasOnGround = onGround;
        onGround = OnGround();
        MoveBoss();
    }

    void LateUpdate()
    {
        // Speed.x is cleared whenever MoveH reports true.
        bool _success = MoveH(Speed.x * Time.deltaTime);
        if(_success)
        {
            Speed.x = 0;
        }
        UpdateSprite();
    }

    void MoveBoss()
    {   
        if (canMove)
        {
            //Horizontal movement
            if (moveX == 0 && MaxRun > 0)
            {
                // The integer Random.Range excludes its upper bound, so this yields -1, 0 or 1; a
                // 0 makes the boss choose again next frame.
                moveX = Random.Range(-1, 2);
            }
            if (moveX == -1)
            {                
                // The boss turns only when it is past a bound and still heading outward, so it
                // bounces between x 540 and 895.
                if(transform.position.x < 540)
                {
                    moveX = 1;
                }
            }
            else if (moveX == 1)
            {
                if(transform.position.x > 895)
                {
                    moveX = -1;
                }
            }
            // In the air the boss accelerates at 65 %; with the defaults it approaches ±90 at 400
            // units/s² on the ground and 260 in the air.
            float runMult = (onGround ? 1f : .65f);
            Speed.x = Calc.Approach(Speed.x, moveX * MaxRun, RunReduce * runMult * Time.deltaTime);
        }
    }

    void Normal_Update()
    {
        Vector2 size = (GameManager.instance == null ? Vector2.one * 16f : GameManager.instance.TileSize);
        int move = 2;
    }

    void Death_Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other) 
    {
        // Enter and Stay both call the handler, so contact is checked on every physics step while
        // the boss and player overlap.
        if(other.CompareTag("Player") && !GetComponent<Health>().dead)
        {
            Player player = other.GetComponent<Player>();
            if(player != null)
            {
                OnPlayerTrigger(player);
            }
        }
    }

    void OnTriggerStay2D(Collider2D other) 
    {
        if(other.CompareTag("Player") && !GetComponent<Health>().dead)
        {
            Player player = other.GetComponent<Player>();
            if(player != null)
            {
                OnPlayerTrigger(player);
            }
        }
    }

    void OnPlayerTrigger(Player player)
    {
        if(!player.playerDead)
        {
            if(always_kill)
            {
                player.Die();
            }
            else if(CheckColInDir(Vector2.up, player_layer))
            {
                if(player.Speed.y < 0)
                {
                    Health _health = GetComponent<Health>();
                    if(_health != null)
                    {
                        _health.TakeDamage(damageFromPlayer);
                    }
                    player.EnemyJump();
                    soundManager.EnemyKillSound();
                }
            }
            else
            {
                player.Die();
            }
        }
    }

    void UpdateSprite()
    {
        if(dead)
        {
            AnimatorStateInfo asi = animator.GetCurrentAnimatorStateInfo(0);
            // Play is called only when the clip is not already active, so it does not restart
            // every frame.
            if(!asi.IsName(dieAnimName))
            {
                animator.Play(dieAnimName);
            }
        }
        else
        {
            if(!animator.GetCurrentAnimatorStateInfo(0).IsName(idleAnimName))
            {
                animator.Play(idleAnimName);
            }
        }
    }

    public void Die()
    {
        dead = true;
    }
}
