/*
 * Runs a platformer character one frame at a time in three stages. Update reads ground contact,
 * counts down the jump, double-jump, cling, wall-slide and cooldown timers, and turns button
 * presses into buffered jump requests. The state machine then calls the active state's Name_Update
 * method, which reads those flags and writes Speed. LateUpdate moves the body by Speed times the
 * frame time, zeroes any blocked axis, picks an animation and camera offset, and calls Die when
 * the body overlaps the solid layer. Die, Respawn and the Respawn state's enter, update and exit
 * methods pause this loop and restart it at the level spawn point.
 */
using System.Collections;
using System.Collections.Generic;
using MonsterLove.StateMachine;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player : Actor
{
    /// <summary>
    /// Set in Awake to the last Player that woke; other objects reach the player through Instance.
    /// </summary>
    private static Player instance;
    public static Player Instance { get { return instance; } }

    private Level_UI level_UI;
    private Level_HUD level_HUD;
    private SoundManager soundManager;

    /// <summary>
    /// The state machine finds handlers by name, such as Normal_Update or Ducking_Enter, so
    /// renaming a value also means renaming its methods.
    /// </summary>
    public enum States
    {
        Normal,
        Ducking,
        LadderClimb,
        Dash,
        Respawn,
        LedgeGrab,
        LedgeClimb,
        Attack,
        BowAttack,
        DoubleJump
    }

    [Header("Movement Variables")]
    public float Gravity = 900f;
    public float MaxFall = -160f;
    public float FastFall = -240f;
    public float MaxRun = 90f;
    public float RunAccel = 1000f;
    public float RunReduce = 400f;
    public float AirMult = 0.65f;
    public float JumpSpeed = 135f;
    public float JumpHBoost = 40f;
    /// <summary>
    /// How long holding Jump keeps vertical speed at or above the launch speed; at zero the jump
    /// height does not depend on how long the button is held.
    /// </summary>
    public float VariableJumpTime;
    public float DoubleJumpSpeed = 135f;
    public float DoubleJumpHBoost = 40f;
    public float VariableDoubleJumpTime;
    public float SpringJumpSpeed = 275f;
    public float SpringJumpXSpeed = 200f;
    public float SpringJumpVariableTime;
    /// <summary>
    /// How long forceMoveX replaces horizontal input after a wall jump or a turn at a wall.
    /// </summary>
    public float WallJumpForceTime = 0.16f;
    public float WallJumpHSpeed = 130f;
    /// <summary>
    /// Extra reach, in units, of the boxes WallJumpCheck tests beside the collider.
    /// </summary>
    public int WallJumpCheckDist = 2;
    /// <summary>
    /// Fall cap at the start of a wall slide; Normal_Update blends it toward MaxFall as
    /// wallSlideTimer runs out.
    /// </summary>
    public float WallSlideStartMax = -20f;
    public float WallSlideTime = 1.2f;
    public float DashSpeed = 240f;
    public float EndDashSpeed = 160f;
    public float EndDashUpMult = 0.75f;
    public float DashTime = 0.15f;
    public float DashCooldown = 0.4f;
    /// <summary>
    /// How long Normal_Update skips horizontal acceleration after the player steers away from a
    /// wall while airborne.
    /// </summary>
    public float clingTime = 0.125f;
    /// <summary>
    /// A ground jump is still allowed for this long after leaving the ground.
    /// </summary>
    public float JumpGraceTime = 0.1f;
    /// <summary>
    /// A Jump press is remembered for this long, so pressing just before landing still jumps.
    /// </summary>
    public float JumpBufferTime = 0.1f;
    public float DoubleJumpGraceTime = 0.1f;
    public float DoubleJumpBufferTime = 0.1f;
    public float LadderClimbSpeed = 60f;

    [Header("Attacks")]
    public int MeleeAttackDamage = 1;
    public float MeleeAttackCooldownTime = 1f;
    public float BowAttackCooldownTime = 1f;

    [Header("Facing Direction")]
    public Facings Facing;

    [Header("Wall Slide Direction")]
    public int wallSlideDir; // can be -1, 0, 1

    [Header("Ladder")]
    public bool isInLadder;

    [Header("Respawn")]
    public float RespawnTime;

    /// <summary>
    /// Counts Respawn_Update time after the initial delay; Respawn_Exit resets it.
    /// </summary>
    private float respawnTimer;
    private Vector2 respawnPosition;

    [Header("Ducking & Colliders")]
    public BoxCollider2D myNormalCollider;
    public BoxCollider2D myDuckingCollider;
    public float DuckingFrictionMultiplier = 0.5f;

    [HideInInspector]
    public int moveX;
    private int moveY;
    /// <summary>
    /// Last frame's vertical input; Normal_Update compares it with moveY so a ladder grab triggers
    /// only on the frame the input changes.
    /// </summary>
    private int oldMoveY;

    /// <summary>
    /// Launch speed saved by a jump; while varJumpTimer runs and Jump is held, Normal_Update keeps
    /// Speed.y at or above it.
    /// </summary>
    private float varJumpSpeed;
    private float varJumpTimer;

    private float varDoubleJumpSpeed;
    private float varDoubleJumpTimer;

    /// <summary>
    /// Direction forced onto moveX after a wall jump or a turn at a wall.
    /// </summary>
    private int forceMoveX;
    private float forceMoveXTimer;
    /// <summary>
    /// Starts at 0 and moves toward MaxFall at 300 per second, so early falls are capped lower;
    /// reaching -160 from 0 takes about 0.53 s.
    /// </summary>
    private float maxFall;

    private float wallSlideTimer;
    private Vector2 DashDir;
    private float dashCooldownTimer;
    /// <summary>
    /// canStick allows one cling per wall contact; Update sets it back to true only when the player
    /// is grounded or no wall is beside them.
    /// </summary>
    private bool canStick;
    private bool sticking;
    private float stickTimer;
    private float jumpGraceTimer;
    private float jumpBufferTimer;
    /// <summary>
    /// True while a buffered Jump press is still valid; the state updates read it instead of the
    /// button.
    /// </summary>
    private bool jumpIsInsideBuffer;
    private float doubleJumpGraceTimer;
    private float doubleJumpBufferTimer;
    private bool doubleJumpIsInsideBuffer;
    /// <summary>
    /// Blocks a second double jump until a ground jump, a held variable jump or contact with a wall
    /// clears it.
    /// </summary>
    private bool doubleJumped;
    private float meleeAttackCooldownTimer;
    private float bowAttackCooldownTimer;

    /// <summary>
    /// Seconds Respawn_Update waits before it starts moving the body toward the spawn point.
    /// </summary>
    private float moveToRespawnPositionAfter = 0.5f;
    private float moveToRespawnPosTimer;

    private float ledgeClimbTime = 0.3f;
    private float ledgeClimbTimer;
    /// <summary>
    /// Offset added to the position when a ledge climb ends; the x part is mirrored by Facing.
    /// </summary>
    private Vector2 extraPosOnClimb = new Vector2(10f, 16f);

    /// <summary>
    /// Set to 1 on the ground and to 0 on the frame after a wall slide.
    /// </summary>
    public int cameraVariable = 1;
    public bool cameraFollowHorizontally = true;

    public bool playerStart;
    public bool playerVictory;
    public bool playerDead;
    public bool playerRespawning;

    /// <summary>
    /// Reflects the last touch in Input.touches; with no touches it keeps its previous value.
    /// </summary>
    public bool uiTouched;

    public GameObject bunny_dead;
    private bool wallSlideSoundPlayed;

    private PlayerSpriteAnimationHelper playerSpriteAnimationHelper;

    [Header("Squash & Stretch")]
    public Transform SpriteHolder;
    private SpriteRenderer SpriteHolderRen;
    public Vector2 SpriteScale = Vector2.one;
    [Header("Animator")]
    public Animator animator;
    [Header("Particles")]
    public GameObject RunParticle_GameObject;
    public GameObject jump_dustParticleL_prefab;
    public GameObject jump_dustParticleR_prefab;
    public GameObject doubleJump_dustParticleL_prefab;
    public GameObject doubleJump_dustParticleR_prefab;
    public GameObject wallJump_dustParticleL_prefab;
    public GameObject wallJump_dustParticleR_prefab;
    public GameObject enemyJump_dustParticlePrefab;
    /// <summary>
    /// Object pools: AddToLists fills each with five inactive instances, and SpawnParticle reuses
    /// them instead of creating new ones.
    /// </summary>
    private List<GameObject> circleParticle;
    private List<GameObject> jump_dustParticleL;
    private List<GameObject> jump_dustParticleR;
    private List<GameObject> doubleJump_dustParticleL;
    private List<GameObject> doubleJump_dustParticleR;
    private List<GameObject> wallJump_dustParticleL;
    private List<GameObject> wallJump_dustParticleR;
    private List<GameObject> enemyJump_dustParticle;

    private ParticleSystem RunParticle;

    public StateMachine<States> fsm;

    private ProCamera2D proCamera2D;

    /// <summary>
    /// Down plus Jump is excluded so the drop-through check in Normal_Update can handle it instead
    /// of ducking.
    /// </summary>
    public bool CanDuck
    {
        get { return onGround && moveX == 0 && moveY < 0 && !jumpIsInsideBuffer; }
    }

    public bool CanDash
    {
        get { return false; }
    }

    public bool CanAttack
    {
        get { return false; }
    }

    public bool CanShoot
    {
        get { return false; }
    }

    /// <summary>
    /// SavingScript.instance must exist before this runs, because the skin index is read from it
    /// here.
    /// </summary>
    void Awake()
    {
        base.Awake();

        //INITIALIZE THIS OBJECT
        instance = this;

        fsm = StateMachine<States>.Initialize(this);

        // If only the ducking collider is set, this only logs; with both set the standing one
        // becomes myCollider; otherwise myCollider is not assigned here.
        if (myNormalCollider == null && myDuckingCollider != null)
        {
            Debug.Log("The player has no Collider attached to it for the normal state");
        }
        else if (myDuckingCollider != null && myNormalCollider != null)
        {
            myCollider = myNormalCollider;
        }

        RunParticle = RunParticle_GameObject.GetComponent<ParticleSystem>();
        SpriteHolderRen = SpriteHolder.GetComponent<SpriteRenderer>();

        circleParticle = new List<GameObject>();
        jump_dustParticleL = new List<GameObject>();
        jump_dustParticleR = new List<GameObject>();
        doubleJump_dustParticleL = new List<GameObject>();
        doubleJump_dustParticleR = new List<GameObject>();
        wallJump_dustParticleL = new List<GameObject>();
        wallJump_dustParticleR = new List<GameObject>();
        enemyJump_dustParticle = new List<GameObject>();

        playerSpriteAnimationHelper = SpriteHolder.gameObject.GetComponent<PlayerSpriteAnimationHelper>();
        playerSpriteAnimationHelper.CurrentSheetIndex = SavingScript.instance.currentPlayerSkin;

        AddToLists();
    }

    /// <summary>
    /// Makes five of each kind; SpawnParticle's loops assume exactly five entries in these pools.
    /// </summary>
    void AddToLists()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject _instantiatedJump_dustL = Instantiate(jump_dustParticleL_prefab, new Vector2(0f, 0f), Quaternion.identity);
            jump_dustParticleL.Add(_instantiatedJump_dustL);
            _instantiatedJump_dustL.SetActive(false);

            GameObject _instantiatedJump_dustR = Instantiate(jump_dustParticleR_prefab, new Vector2(0f, 0f), Quaternion.identity);
            jump_dustParticleR.Add(_instantiatedJump_dustR);
            _instantiatedJump_dustR.SetActive(false);

            GameObject _instantiatedDoubleJump_dustL = Instantiate(doubleJump_dustParticleL_prefab, new Vector2(0f, 0f), Quaternion.identity);
            doubleJump_dustParticleL.Add(_instantiatedDoubleJump_dustL);
            _instantiatedDoubleJump_dustL.SetActive(false);

            GameObject _instantiatedDoubleJump_dustR = Instantiate(doubleJump_dustParticleR_prefab, new Vector2(0f, 0f), Quaternion.identity);
            doubleJump_dustParticleR.Add(_instantiatedDoubleJump_dustR);
            _instantiatedDoubleJump_dustR.SetActive(false);

            GameObject _instantiatedWallJump_dustL = Instantiate(wallJump_dustParticleL_prefab, new Vector2(0f, 0f), Quaternion.identity);
            wallJump_dustParticleL.Add(_instantiatedWallJump_dustL);
            _instantiatedWallJump_dustL.SetActive(false);

            GameObject _instantiatedWallJump_dustR = Instantiate(wallJump_dustParticleR_prefab, new Vector2(0f, 0f), Quaternion.identity);
            wallJump_dustParticleR.Add(_instantiatedWallJump_dustR);
            _instantiatedWallJump_dustR.SetActive(false);

            GameObject _instantiatedEnemyJump_dust = Instantiate(enemyJump_dustParticlePrefab, new Vector2(0f, 0f), Quaternion.identity);
            enemyJump_dustParticle.Add(_instantiatedEnemyJump_dust);
            _instantiatedEnemyJump_dust.SetActive(false);            
        }
    }

    /// <summary>
    /// Runs after every Awake in the scene, so the Level_UI and Level_HUD singletons set up there
    /// are available here.
    /// </summary>
    void Start()
    {
        proCamera2D = Camera.main.GetComponent<ProCamera2D>();
         // The player becomes a camera target only when the camera has no targets yet, so a target
         // set in the scene is kept.
         if (proCamera2D.CameraTargets.Count == 0)
         {
             proCamera2D.AddCameraTarget(transform, 1f, 1f, 0f);
             proCamera2D.OffsetX = 0f;
         }

        level_UI = Level_UI.Instance;
        level_HUD = Level_HUD.Instance;
        soundManager = FindObjectOfType<SoundManager>();

        // LadderClimb_Enter clears any jump buffer, and LadderClimb_Update switches to Normal as
        // soon as no ladder is found at the current height.
        fsm.ChangeState(States.LadderClimb);
        var em = RunParticle.emission;
        em.enabled = false;

        // Each level start resets the saved checkpoint index to 0.
        SavingScript.instance.lastCheckpoint_idx = 0;
    }
    /// <summary>
    /// Moves the first inactive pooled object of the named kind to an offset from the player and
    /// activates it; if all five are active, or the type matches no case, nothing spawns.
    /// </summary>
    void SpawnParticle(string type)
    {
        switch (type)
        {
            case "circle":
                for (int i = 0; i < 5; i++)
                {
                    if (circleParticle[i].activeInHierarchy == false)
                    {
                        circleParticle[i].transform.position = transform.position;
                        circleParticle[i].SetActive(true);
                        break;
                    }
                }
                break;

            case "jumpL":
                for (int i = 0; i < 5; i++)
                {
                    if (jump_dustParticleL[i].activeInHierarchy == false)
                    {
                        jump_dustParticleL[i].transform.position = new Vector2(transform.position.x - 16f, transform.position.y + 5f);
                        jump_dustParticleL[i].SetActive(true);
                        break;
                    }
                }
                break;

            case "jumpR":
                for (int i = 0; i < 5; i++)
                {
                    if (jump_dustParticleR[i].activeInHierarchy == false)
                    {
                        jump_dustParticleR[i].transform.position = new Vector2(transform.position.x + 16f, transform.position.y + 5f);
                        jump_dustParticleR[i].SetActive(true);
                        break;
                    }
                }
                break;

            case "dJumpL":
                for (int i = 0; i < 5; i++)
                {
                    if (doubleJump_dustParticleL[i].activeInHierarchy == false)
                    {
                        doubleJump_dustParticleL[i].transform.position = new Vector2(transform.position.x - 9.5f, transform.position.y - 13.5f);
                        doubleJump_dustParticleL[i].SetActive(true);
                        break;
                    }
                }

                break;
            case "dJumpR":
                for (int i = 0; i < 5; i++)
                {
                    if (doubleJump_dustParticleR[i].activeInHierarchy == false)
                    {
                        doubleJump_dustParticleR[i].transform.position = new Vector2(transform.position.x + 9.5f, transform.position.y - 13.5f);
                        doubleJump_dustParticleR[i].SetActive(true);
                        break;
                    }
                }
                break;

            // wJumpL comes from WallJump(1), a push to the right off a wall on the left, and is
            // placed half a unit right of the player and 16 below.
            case "wJumpL":
                for (int i = 0; i < 5; i++)
                {
                    if (wallJump_dustParticleL[i].activeInHierarchy == false)
                    {
                        wallJump_dustParticleL[i].transform.position = new Vector2(transform.position.x + 0.5f, transform.position.y - 16f);
                        wallJump_dustParticleL[i].SetActive(true);
                        break;
                    }
                }
                break;

            case "wJumpR":
                for (int i = 0; i < 5; i++)
                {
                    if (wallJump_dustParticleR[i].activeInHierarchy == false)
                    {
                        wallJump_dustParticleR[i].transform.position = new Vector2(transform.position.x - 0.5f, transform.position.y - 16f);
                        wallJump_dustParticleR[i].SetActive(true);
                        break;
                    }
                }
                break;

            case "eJump":
                for (int i = 0; i < 5; i++)
                {
                    if (enemyJump_dustParticle[i].activeInHierarchy == false)
                    {
                        enemyJump_dustParticle[i].transform.position = new Vector2(transform.position.x + 1f, transform.position.y - 4.5f);
                        enemyJump_dustParticle[i].SetActive(true);
                        break;
                    }
                }
                break;
        }
    }


    /// <summary>
    /// The camera offset uses Facing, not the new direction; Normal_Update turns Facing later, so
    /// right after a reversal the offset still points the old way.
    /// </summary>
    public void StartPlayerRun(int direction)
    {
        moveX = direction;
        if (moveX != 0 && !playerVictory)
        {
            proCamera2D.OffsetX = 0.45f * (int)Facing;
        }
    }

    /// <summary>
    /// Casts the int straight to Facings; the class uses Facing's integer value as a horizontal
    /// sign of -1 or 1.
    /// </summary>
    public void TurnSprite(int direction)
    {
        Facing = (Facings)direction;
    }

    /// <summary>
    /// Returns early in Respawn, so timers and input are frozen while the body travels to the spawn
    /// point.
    /// </summary>
    void Update()
    {
        base.Update();

        if (fsm.State == States.Respawn)
        {
            return;
        }

        // The previous value is kept before the ground probe runs again.
        wasOnGround = onGround;
        onGround = OnGround();

        //Timers
        if (varJumpTimer > 0f) varJumpTimer -= Time.deltaTime;
        if (varDoubleJumpTimer > 0f) varDoubleJumpTimer -= Time.deltaTime;

        // wallSlideTimer only drains on frames right after a slide and stops at 0; a landing
        // refills it.
        if (wallSlideDir != 0)
        {
            wallSlideTimer = Mathf.Max(wallSlideTimer - Time.deltaTime, 0);
            wallSlideDir = 0;
            cameraVariable = 0;
        }

        if (dashCooldownTimer > 0f) dashCooldownTimer -= Time.deltaTime;

        //Landing
        if (onGround)
        {
            cameraVariable = 1;

            wallSlideTimer = WallSlideTime;
            jumpGraceTimer = JumpGraceTime;
            doubleJumpGraceTimer = DoubleJumpGraceTime;
        }
        else if (jumpGraceTimer > 0f)
        {
            jumpGraceTimer -= Time.deltaTime;
        }
        else if (doubleJumpGraceTimer > 0f)
        {
            doubleJumpGraceTimer -= Time.deltaTime;
        }

        // The slide sound runs whenever the player is airborne with a solid one unit to either
        // side, and stops otherwise.
        if (!onGround && (CheckColInDir(Vector2.right * 1f, solid_layer) || CheckColInDir(Vector2.right * -1f, solid_layer)))
        {
            soundManager.StartBunnySlideSound();
            cameraFollowHorizontally = false;
        }
        else
        {
            soundManager.StopBunnySlideSound();
        }

        if (onGround)
        {
            cameraFollowHorizontally = true;
        }

        //Jumping & double jumping
        if (onGround || (!CheckColInDir(Vector2.right * 1f, solid_layer) && !CheckColInDir(Vector2.right * -1f, solid_layer)))
        {
            sticking = false;
            canStick = true;
        }

        if (stickTimer > 0f && sticking)
        {
            stickTimer -= Time.deltaTime;
            if (stickTimer <= 0f)
            {
                sticking = false;
            }
        }

        if (jumpIsInsideBuffer)
        {
            jumpBufferTimer -= Time.deltaTime;
        }

        foreach (Touch touch in Input.touches)
        {
            int id = touch.fingerId;
            if (EventSystem.current.IsPointerOverGameObject(id))
            {
                uiTouched = true;
            }
            else
            {
                uiTouched = false;
            }
        }

        // Presses are ignored over UI touches and before playerStart is set, so they never reach
        // the buffer.
        if (Input.GetButtonDown("Jump") && !uiTouched && playerStart)
        {
            jumpBufferTimer = JumpBufferTime;
        }

        // With JumpBufferTime 0.1, a press keeps the flag true for about 0.1 s of frames, unless a
        // jump zeroes jumpBufferTimer sooner.
        if (jumpBufferTimer > 0f)
        {
            jumpIsInsideBuffer = true;
        }

        else
        {
            jumpIsInsideBuffer = false;
        }

        // With no buffer time, only a press on this exact frame counts.
        if (JumpBufferTime <= 0f)
        {
            jumpIsInsideBuffer = Input.GetButtonDown("Jump");
        }

        //Double Jumping
        if (CheckColInDir(Vector2.right, solid_layer) || CheckColInDir(Vector2.left, solid_layer))
        {
            doubleJumped = false;
            doubleJumpGraceTimer = DoubleJumpGraceTime;
            doubleJumpBufferTimer = 0f;
        }

        if (doubleJumpIsInsideBuffer)
        {
            doubleJumpBufferTimer -= Time.deltaTime;
        }

        // Double jump presses are only buffered while airborne.
        if (Input.GetButtonDown("DoubleJump") && !onGround)
        {
            doubleJumpBufferTimer = DoubleJumpBufferTime;
        }

        if (doubleJumpBufferTimer > 0f)
        {
            doubleJumpIsInsideBuffer = true;
        }
        else
        {
            doubleJumpIsInsideBuffer = false;
        }

        if (DoubleJumpBufferTime <= 0f)
        {
            doubleJumpIsInsideBuffer = Input.GetButtonDown("DoubleJump");
        }

        //Force move x
        if (forceMoveXTimer > 0f)
        {
            forceMoveXTimer -= Time.deltaTime;
            moveX = forceMoveX;
        }

        //Vertical Input
        oldMoveY = moveY;
        // GetAxisRaw gives -1, 0 or 1, so the cast keeps the sign.
        moveY = (int)Input.GetAxisRaw("Vertical");

        if (meleeAttackCooldownTimer > 0f)
        {
            meleeAttackCooldownTimer -= Time.deltaTime;
        }

        if (bowAttackCooldownTimer > 0f)
        {
            bowAttackCooldownTimer -= Time.deltaTime;
        }

        //State machine updates after this, then comes the LateUpdate()
    }

    /// <summary>
    /// Runs after the state update has set Speed; moving x then y lets MoveH and MoveV resolve each
    /// axis on its own.
    /// </summary>
    void LateUpdate()
    {
        if (fsm.State == States.Respawn)
        {
            return;
        }

        //Horizontal Move
        bool hitSide = MoveH(Speed.x * Time.deltaTime);
        // When the move reports a hit, that axis's speed is cleared so the body doesn't press into
        // the obstacle on later frames.
        if (hitSide)
        {
            Speed.x = 0f;
        }

        //Vertical Move
        bool hitCeilingOrGround = MoveV(Speed.y * Time.deltaTime);
        if (hitCeilingOrGround)
        {
            Speed.y = 0f;
        }

        UpdateSprite();

        //Spikes Collision Detection
        if (CollisionSelf(solid_layer))
        {
            Die();
        }
    }

    /// <summary>
    /// Checks run in order and each state change returns at once, so ducking wins over the other
    /// actions and nothing later in this method runs on that frame.
    /// </summary>
    void Normal_Update() 
    {
        //Ducking
        if (CanDuck)
        {
            fsm.ChangeState(States.Ducking, StateTransition.Overwrite);
            return;
        }

        //Dash
        if (CanDash)
        {
            fsm.ChangeState(States.Dash, StateTransition.Overwrite);
            return;
        }

        //Attack
        if (CanAttack)
        {
            meleeAttackCooldownTimer = MeleeAttackCooldownTime;
            fsm.ChangeState(States.Attack, StateTransition.Overwrite);
            return;
        }

        //Shoot
        if (CanShoot)
        {
            bowAttackCooldownTimer = BowAttackCooldownTime;
            fsm.ChangeState(States.BowAttack, StateTransition.Overwrite);
            return;
        }

        //Wall Cling
        if ((moveX > 0 && CheckColInDir(Vector2.right * -1f, solid_layer)) || (moveX < 0 && CheckColInDir(Vector2.right * 1f, solid_layer)))
        {
            if (canStick && !onGround)
            {
                stickTimer = clingTime;
                sticking = true;
                canStick = false;
            }
        }

        //Running
        float mult = !onGround ? AirMult : 1f;
        if (!sticking)
        {
            if (Mathf.Abs(Speed.x) > MaxRun && Mathf.Sign(Speed.x) == moveX)
            {
                Speed.x = Calc.Approach(Speed.x, MaxRun * moveX, RunReduce * mult * Time.deltaTime);
            }
            else 
            {
                Speed.x = Calc.Approach(Speed.x, MaxRun * moveX, RunAccel * mult * Time.deltaTime);
            }
        }

        //Max Fall
        float max = MaxFall;
        maxFall = Calc.Approach(maxFall, max, 300f * Time.deltaTime);

        //Ladder
        if (moveY != 0 && moveY != oldMoveY && CheckColAtPlace(Vector2.up * moveY * 2, ladder_layer))
        {
            int x = (int)myCollider.bounds.center.x;
            int w = (int)(myCollider.bounds.extents.x);
            int e = 2;
            for (int i = -w-e; i <= w+e; i++)
            {
                if (CanClimbLadder(x + i, moveY))
                {
                    ClimbLadder(x + i, moveY);
                    return;
                }
            }
        }

        //Gravity
        if (!onGround)
        {
            float max2 = maxFall;

            //Wall Slide
            if (moveX == (int)Facing && moveY != -1)
            {
                if (Speed.y <= 0f && wallSlideTimer > 0f && CheckColInDir(Vector2.right * (int)Facing, solid_layer))
                {
                    wallSlideDir = (int)Facing;
                }
                  if (wallSlideDir != 0)
                  {
                    // The cap blends by the remaining slide time: with 0.6 of 1.2 s left,
                    // Lerp(-160, -20, 0.5) gives -90, so the slide speeds up as the timer drains.
                    max2 = Mathf.Lerp(MaxFall / 1f, WallSlideStartMax, wallSlideTimer / WallSlideTime);
                  }
            }

            Speed.y = Calc.Approach(Speed.y, max2, Gravity * Time.deltaTime);
        }

        // Hitting wall while falling
        if (onGround)
        {
            wallSlideSoundPlayed = false;
            if (Speed.y == 0f && CheckColInDir(Vector2.right * (int)Facing, solid_layer))
            {
                if (moveX != 0)
                {
                    // if player is still pressing direction button, we need to force
                    // a switch of this direction, if not, there's no point
                    forceMoveX = -moveX;
                    forceMoveXTimer = WallJumpForceTime;
                    if (!wallSlideSoundPlayed && !playerVictory)
                    {
                        soundManager.BunnyTurnSound();
                        wallSlideSoundPlayed = true;
                    }
                }
                Speed.x = WallJumpHSpeed * -moveX;
            }
        }

        //Turn the sprite
        if (wallSlideDir == 0)
        {
            if (moveX != 0)
            {
                if (onGround && !playerVictory)
                {
                    proCamera2D.OffsetX = 0.45f * (int)Facing;
                }
                Facings faceAux = (Facings)moveX;
                Facing = faceAux;
            }
        }


        //Jumping
        if (varJumpTimer > 0f)
        {
            if (Input.GetButton("Jump"))
            {
                Speed.y = Mathf.Max(Speed.y, varJumpSpeed);
                doubleJumped = false;
            }
            else
            {
                varJumpTimer = 0f;
            }
        }

        if(varDoubleJumpTimer > 0f)
        {
            if (Input.GetButton("DoubleJump"))
            {
                Speed.y = Mathf.Max(Speed.y, varDoubleJumpSpeed);
            }
            else
            {
                varDoubleJumpTimer = 0f;
            }
        }

        // Down plus a buffered jump on a one-way floor with no solid below drops through: the body
        // moves down 1 unit so the next ground probe no longer finds the platform.
        if (onGround && moveY < 0f && jumpIsInsideBuffer &&
            CheckColInDir(Vector2.down, oneway_layer) && !CheckColInDir(Vector2.down, solid_layer))
        {
            onGround = false;
            jumpGraceTimer = 0f;
            jumpIsInsideBuffer = false;
            jumpBufferTimer = 0f;
            transform.position += new Vector3(0f, -1f, 0f);
        }
        else if (jumpIsInsideBuffer)
        {
            if (onGround || jumpGraceTimer > 0f)
            {
                Jump();
            }
            else if (WallJumpCheck(-1))
            {
                WallJump(1);
            }

            else if (WallJumpCheck(1))
            {
                WallJump(-1);
            }
        }

        // A failed attempt keeps the buffer, so it is retried on each frame until the buffer runs
        // out or the conditions are met.
        if (doubleJumpIsInsideBuffer)
        {
            if (!onGround || doubleJumpGraceTimer > 0f)
            {
                //DoubleJump
                if (!doubleJumped)
                {
                    if (wallSlideDir == 0)
                    {
                        DoubleJump();
                    }
                }
            }
        }
    }

    /// <summary>
    /// myCollider is what the movement and wall checks measure, so it must point to whichever
    /// collider is enabled.
    /// </summary>
    void Ducking_Enter()
    {
        myDuckingCollider.enabled = true;
        myNormalCollider.enabled = false;
        myCollider = myDuckingCollider;
    }
    void Ducking_Exit()
    {
        myNormalCollider.enabled = true;
        myDuckingCollider.enabled = false;
        myCollider = myNormalCollider;
    }
    /// <summary>
    /// Same drop-through as Normal_Update, then back to Normal so that state handles the fall.
    /// </summary>
    void Ducking_Update()
    {
        if (onGround && moveY < 0f && jumpIsInsideBuffer &&
            CheckColInDir(Vector2.down, oneway_layer) && !CheckColInDir(Vector2.down, solid_layer))
        {
            onGround = false;
            jumpGraceTimer = 0f;
            jumpIsInsideBuffer = false;
            jumpBufferTimer = 0f;
            transform.position += new Vector3(0f, -1f, 0f);
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            return;
        }

        //Go to normal state
        if (moveY != -1 || !onGround)
        {
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            return;
        }

        //Running
        float mult = DuckingFrictionMultiplier;
        Speed.x = Calc.Approach(Speed.x, 0f, RunReduce * mult * Time.deltaTime);

        //Gravity
        if (!onGround)
        {
            float max = MaxFall;
            Speed.y = Calc.Approach(Speed.y, max, Gravity * Time.deltaTime);
        }
    }

    /// <summary>
    /// Clears a jump buffered before the climb so it can't fire on the first ladder frame.
    /// </summary>
    void LadderClimb_Enter()
    {
        jumpIsInsideBuffer = false;
        jumpBufferTimer = 0f;
        jumpGraceTimer = 0f;
    }

    void LadderClimb_Exit()
    {
    }

    void LadderClimb_Update()
    {
        //Jumping
        if (moveY < 0 && jumpIsInsideBuffer)
        {
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            return;
        }
        else if (moveX != 0 && jumpIsInsideBuffer || jumpIsInsideBuffer)
        {
            Jump();
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            return;
        }

        //Auto Jump when down is pressed and on top of ladder
        if (onGround && moveY < 0)
        {
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            return;
        }

        //Vertical Move
        Speed.y = Calc.Approach(Speed.y, LadderClimbSpeed * moveY, 10000 * Time.deltaTime);

        // && binds tighter than ||: the player leaves when moving down with no ladder half a tile
        // below, or when no ladder is at the current height at all.
        if (moveY < 0 && !CanClimbLadder((int)transform.position.x, -1) || !CanClimbLadder((int)transform.position.x, 0))
        {
            //exit ladder
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            return;
        }
        else if (moveY > 0)
        {
            if (!CanClimbLadder((int)transform.position.x, 1))
            {
                Jump();
                fsm.ChangeState(States.Normal, StateTransition.Overwrite);
                return;
            }
        }
    }

    /// <summary>
    /// Runs as a coroutine: it sets the dash velocity, waits DashTime plus one frame, sets the exit
    /// speed and returns to Normal. With no input it aims along Facing; straight up on the ground
    /// also gets a Facing x part.
    /// </summary>
    IEnumerator Dash_Enter()
    {
        dashCooldownTimer = DashCooldown;
        Speed = Vector2.zero;
        DashDir = Vector2.zero;

        Vector2 aim = new Vector2(moveX, moveY);
        if (aim == Vector2.zero)
        {
            aim = new Vector2((int)Facing, 0);
        }
        else if (aim.x == 0 && aim.y > 0 && onGround)
        {
            aim = new Vector2((int)Facing, aim.y);
        }

        // After normalizing, a diagonal aim (1,1) gives about (170,170) at DashSpeed 240, so
        // diagonals are no faster than straight dashes.
        aim.Normalize();

        Vector2 target = aim * DashSpeed;
        Speed = target;
        DashDir = aim;

        if (DashDir.x != 0)
        {
            Facing = (Facings)Mathf.Sign(DashDir.x);
        }

        // A downward dash on the ground turns into a horizontal one at double x speed.
        if (DashDir.y < 0 && onGround)
        {
            DashDir.y = 0;
            DashDir.x = Mathf.Sign(DashDir.x);
            Speed.y = 0;
            Speed.x *= 2;
        }

        yield return new WaitForSeconds(DashTime);
        yield return null;

        // Dashes that aim up or level leave at EndDashSpeed; downward dashes keep their current
        // speed, and any remaining upward speed is scaled by EndDashUpMult.
        if (DashDir.y >= 0)
        {
            Speed = DashDir * EndDashSpeed;
        }

        if (Speed.y > 0)
        {
            Speed.y = Speed.y * EndDashUpMult;
        }

        fsm.ChangeState(States.Normal, StateTransition.Overwrite);
    }

    void Dash_Update()
    {
    }

    /// <summary>
    /// Falls back to the world origin when there is no GameManager.
    /// </summary>
    void Respawn_Enter()
    {
        playerRespawning = true;
        if (GameManager.instance != null)
        {
            respawnPosition = GameManager.instance.LevelSpawnPoint.position;
        }
        else
        {
            respawnPosition = Vector2.zero;
        }

        moveToRespawnPosTimer = 0;
    }

    /// <summary>
    /// Respawn_Update only brings the body near the spawn point, so the exact position is set here;
    /// then the sprite is shown again, level-specific bosses are reset and health is refilled.
    /// </summary>
    void Respawn_Exit()
    {
        respawnTimer = 0;

        transform.position = respawnPosition;

        //Enable Sprite Renderer
        SpriteHolderRen.enabled = true;

        //LEVEL 1 , RESPAWN BOSS
        if (Level_Manager.Instance.levelNumber == 9)
        {
            //canMove = false, so the boss doesn't move on top of the respawned bunny
            Boss_1.Instance.canMove = false;
            Boss_1.Instance.Respawn();
        }

        //LEVEL 2 , RESPAWN BOSS
        if (Level_Manager.Instance.levelNumber == 41)
        {
            //canMove = false, so the boss doesn't move on top of the respawned bunny
            Boss_1.Instance.canMove = false;
            Boss_1.Instance.Respawn();
        }

        //Update elements on the game
        if (GameManager.instance != null)
        {
            GameManager.instance.PlayerRespawn();
        }

        // Requires a Health component on this object; healing by maxHealth brings it back to full.
        Health health = GetComponent<Health>();
        health.dead = false;
        health.TakeHeal(health.maxHealth);

        playerRespawning = false;
    }

    /// <summary>
    /// Update and LateUpdate return early in this state, so this is the only code that moves the
    /// player.
    /// </summary>
    void Respawn_Update()
    {
        if (moveToRespawnPositionAfter > 0)
        {
            moveToRespawnPosTimer += Time.deltaTime;
            if (moveToRespawnPosTimer < moveToRespawnPositionAfter)
                return;
        }

        respawnTimer += Time.deltaTime;
        // With RespawnTime 1, the state ends 1 s after the 0.5 s wait; each frame lerps from the
        // current position with a growing t, so the travel speeds up toward the end.
        float t = respawnTimer / RespawnTime;

        if (t >= 1)
        {
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            Debug.Log("Change State to:" + States.Normal);
            return;
        }

        transform.position = Vector2.Lerp(transform.position, respawnPosition, t);
    }

    /// <summary>
    /// No input is read: horizontal speed decays and gravity still applies.
    /// </summary>
    void Attack_Update()
    {
        //Gravity
        float mult = !onGround ? AirMult : 1f;
        Speed.x = Calc.Approach(Speed.x, 0f, RunReduce * mult * Time.deltaTime);

        if (!onGround)
        {
            float max = MaxFall;
            Speed.y = Calc.Approach(Speed.y, max, Gravity * Time.deltaTime);
        }
    }

    void BowAttack_Update()
    {
        //Gravity
        float mult = !onGround ? AirMult : 1f;
        Speed.x = Calc.Approach(Speed.x, 0f, RunReduce * mult * Time.deltaTime);

        if (!onGround)
        {
            float max = MaxFall;
            Speed.y = Calc.Approach(Speed.y, max, Gravity * Time.deltaTime);
        }
    }

    /// <summary>
    /// Clearing the speed and any wall slide makes the grab start from rest.
    /// </summary>
    void LedgeGrab_Enter()
    {
        Speed = Vector2.zero;
        if (wallSlideDir != 0)
        {
            wallSlideDir = 0;
        }
    }

    void LedgeGrab_Update()
    {
        // Down input, or input not pointing along Facing, drops the player with a fresh coyote
        // window; any other input starts the climb.
        if (moveY < 0 || (moveX != (int)Facing))
        {
            jumpGraceTimer = JumpGraceTime;
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            return;
        }
        else if (moveX == (int)Facing || moveY > 0)
        {
            fsm.ChangeState(States.LedgeClimb, StateTransition.Overwrite);
            return;
        }
        else if (moveY != -1)
        {
            Jump();
        }
        else if (WallJumpCheck((int)Facing))
        {
            WallJump(-(int)Facing);
        }

        fsm.ChangeState(States.Normal, StateTransition.Overwrite);
    }

    /// <summary>
    /// The collider is off so nothing blocks the body during the climb; with Speed zero and Normal
    /// not running, the body stays put until the exit.
    /// </summary>
    void LedgeClimb_Enter()
    {
        myCollider.enabled = false;

        ledgeClimbTimer = 0f;
        Speed = Vector2.zero;

        if (wallSlideDir != 0)
        {
            wallSlideDir = 0;
        }
    }

    void LedgeClimb_Exit()
    {
        // Facing right at (50,20), the player lands at (60,36).
        transform.position = new Vector2(transform.position.x + extraPosOnClimb.x * (int)Facing , transform.position.y + extraPosOnClimb.y);
        myCollider.enabled = true;
        onGround = true;
        wasOnGround = true;
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Chicken_Idle"))
        {
            animator.Play("Chicken_Idle");
        }
    }

    /// <summary>
    /// Returns to Normal after ledgeClimbTime, 0.3 s, which runs LedgeClimb_Exit.
    /// </summary>
    void LedgeClimb_Update()
    {
        ledgeClimbTimer += Time.deltaTime;
        if (ledgeClimbTimer >= ledgeClimbTime)
        {
            ledgeClimbTimer = 0f;
            fsm.ChangeState(States.Normal, StateTransition.Overwrite);
            return;
        }
    }

    /// <summary>
    /// Does nothing once playerVictory is set. The boost is added to the current x speed, so
    /// running at 90 with moveX 1 gives 130, and Speed.y becomes 135.
    /// </summary>
    public void Jump()
    {
        if (!playerVictory)
        {
            doubleJumped = false;
            wallSlideTimer = WallSlideTime;

            jumpGraceTimer = 0f;

            jumpBufferTimer = 0f;

            varJumpTimer = VariableJumpTime;

            Speed.x += JumpHBoost * moveX;
            Speed.y = JumpSpeed;

            varJumpSpeed = Speed.y;

            // Instantiate jump dust effect
            if (moveX > 0)
            {
                SpawnParticle("jumpL");
            }
            else
            {
                SpawnParticle("jumpR");
            }

            soundManager.BunnyJumpSound();
        }
    }

    /// <summary>
    /// Same launch as Jump, but it also works after victory, plays no jump sound, uses the enemy
    /// dust and shakes the camera.
    /// </summary>
    public void EnemyJump()
    {
        doubleJumped = false;
        wallSlideTimer = WallSlideTime;

        jumpGraceTimer = 0f;

        jumpBufferTimer = 0f;

        varJumpTimer = VariableJumpTime;

        Speed.x += JumpHBoost * moveX;
        Speed.y = JumpSpeed;

        varJumpSpeed = Speed.y;

        // Instantiate jump dust effect
        if (moveX > 0)
        {
            SpawnParticle("eJump");
        }
        else
        {
            SpawnParticle("eJump");
        }

        //Camera Shake
        ProCamera2DShake.Instance.Shake(0.25f, new Vector2(8f, 8f), 25, 0.8f, -1f, default(Vector3), 0.01f, false);
    }

    /// <summary>
    /// Allows one double jump per airtime; Jump, a held variable jump or contact with a wall make
    /// it available again.
    /// </summary>
    public void DoubleJump()
    {
        wallSlideTimer = WallSlideTime;

        doubleJumpGraceTimer = 0f;

        doubleJumpBufferTimer = 0f;

        varDoubleJumpTimer = VariableDoubleJumpTime;

        Speed.x += DoubleJumpHBoost * moveX;
        Speed.y = DoubleJumpSpeed;

        varDoubleJumpSpeed = Speed.y;

        doubleJumped = true;

        // Instantiate double jump dust
        if (moveX > 0)
        {
            SpawnParticle("dJumpL");
        }
        else
        {
            SpawnParticle("dJumpR");
        }

        soundManager.BunnyJump2Sound();
        
    }

    /// <summary>
    /// dir is the push direction away from the wall. Input is forced only when the player was
    /// holding a direction; a neutral wall jump leaves moveX at 0.
    /// </summary>
    void WallJump(int dir)
    {
        wallSlideTimer = WallSlideTime;

        jumpGraceTimer = 0f;
        jumpBufferTimer = 0f;
        doubleJumpGraceTimer = 0f;
        doubleJumpBufferTimer = 0f;

        varJumpTimer = VariableJumpTime;

        if (moveX != 0)
        {
            forceMoveX = dir;
            forceMoveXTimer = WallJumpForceTime;
        }
        Speed.x = WallJumpHSpeed * dir;
        Speed.y = JumpSpeed;

        varJumpSpeed = Speed.y;

        if (!playerVictory)
        {
            proCamera2D.OffsetY = 0.65f;
        }

        //Update elements on the game
        if (GameManager.instance != null)
        {
            //Instantiate wall jump dust effect
            if (dir == -1)
            {
                SpawnParticle("wJumpR");
            }
            else if (dir == 1)
            {
                SpawnParticle("wJumpL");
            }
        }

        soundManager.BunnyJumpSound();
    }

    /// <summary>
    /// Checks a box next to the collider on the dir side, reaching 0.5 plus WallJumpCheckDist out
    /// and inset 1 unit from top and bottom. With center x 100, extent 6 and a distance of 2, the
    /// left box spans x 91.5 to 94.
    /// </summary>
    bool WallJumpCheck(int dir)
    {
        Vector2 _min = Vector2.zero;
        Vector2 _max = Vector2.zero;

        if (dir == -1)
        {
            _min = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x - 0.5f - WallJumpCheckDist, myCollider.bounds.center.y + myCollider.bounds.extents.y - 1f);
            _max = new Vector2(myCollider.bounds.center.x - myCollider.bounds.extents.x, myCollider.bounds.center.y - myCollider.bounds.extents.y + 1f);
        }
        else if (dir == 1)
        {
            _min = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x, myCollider.bounds.center.y + myCollider.bounds.extents.y - 1f);
            _max = new Vector2(myCollider.bounds.center.x + myCollider.bounds.extents.x + 0.5f + WallJumpCheckDist, myCollider.bounds.center.y - myCollider.bounds.extents.y + 1f);
        }
        // OverlapArea returns a Collider2D, and Unity's implicit bool conversion makes this true
        // when any solid overlaps.
        return Physics2D.OverlapArea(_min, _max, (int)solid_layer);
    }

    /// <summary>
    /// Sets the horizontal speed instead of adding to it; the multiplier scales only the vertical
    /// launch, so 1.5 gives 412.5 with the defaults.
    /// </summary>
    public void SpringBounce(float _multiplier)
    {
        varJumpTimer = SpringJumpVariableTime;
        wallSlideTimer = WallSlideTime;

        jumpGraceTimer = 0f;

        Speed.x = SpringJumpXSpeed * moveX;
        Speed.y = SpringJumpSpeed * _multiplier;

        varJumpSpeed = Speed.y;
    }

    /// <summary>
    /// A ledge edge is found when the point half a tile ahead is solid at targetY and free one unit
    /// above; the tile size defaults to 16 without a GameManager.
    /// </summary>
    bool CanGrabLedge(int targetY, int direction)
    {
        Vector2 tileSize = GameManager.instance == null ? Vector2.one * 16f : GameManager.instance.TileSize;
        return !CollisionAtPlace(new Vector2(transform.position.x + (direction * (tileSize.x / 2f)), targetY + 1), solid_layer) &&
               CollisionAtPlace(new Vector2(transform.position.x + (direction * (tileSize.x / 2f)), targetY), solid_layer);
    }

    /// <summary>
    /// Hangs the collider's top one unit below targetY, then steps the body one unit at a time
    /// toward direction until a solid is adjacent.
    /// </summary>
    void GrabLedge(int targetY, int direction)
    {
        Facing = (Facings)direction;

        float yOffset = myCollider.bounds.extents.y + 1f;

        transform.position = new Vector2(transform.position.x, targetY - yOffset);

        Speed.y = 0f;

        while (!CheckColAtPlace(Vector2.right * direction, solid_layer))
        {
            transform.position = new Vector2(transform.position.x + direction, transform.position.y);
        }

        fsm.ChangeState(States.LedgeGrab, StateTransition.Overwrite);
    }

    /// <summary>
    /// direction 0 tests the current height. With a 16 tile, targetX 100, y 50 and direction 1, the
    /// check needs a ladder at (100,58), no ladder at 90 or 110, and no solid at (100,58), which
    /// keeps side-by-side ladders from matching.
    /// </summary>
    bool CanClimbLadder(int targetX, int direction)
    {
        Vector2 tileSize = GameManager.instance == null ? Vector2.one * 16f : GameManager.instance.TileSize;
        return CollisionAtPlace(new Vector2(targetX, transform.position.y + (direction * (tileSize.y / 2f))), ladder_layer) &&
               !CollisionAtPlace(new Vector2(targetX - ((tileSize.x / 2f) + 2f), transform.position.y + (direction * (tileSize.y / 2f))), ladder_layer) &&
               !CollisionAtPlace(new Vector2(targetX + ((tileSize.x / 2f) + 2f), transform.position.y + (direction * (tileSize.y / 2f))), ladder_layer) &&
               !CollisionAtPlace(new Vector2(targetX, transform.position.y + (direction * (tileSize.y / 2f))), solid_layer);
    }

    /// <summary>
    /// Snaps x to the ladder column and clears vertical speed so the climb starts lined up and
    /// still.
    /// </summary>
    void ClimbLadder(int targetX, int direction)
    {
            Speed.y = 0;
            transform.position = new Vector2(targetX, transform.position.y);
            fsm.ChangeState(States.LadderClimb, StateTransition.Overwrite);
    }

    /// <summary>
    /// Returns true only when it ends a running dash cooldown.
    /// </summary>
    public bool UseRefillDash()
    {
        if (dashCooldownTimer > 0f)
        {
            dashCooldownTimer = 0f;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scale is reapplied every call, and the root's x scale mirrors the body by Facing. Then the
    /// first matching branch picks the animation, so states outrank ground, wall slide, rising and
    /// falling in that order.
    /// </summary>
    private void UpdateSprite()
    {
        Vector3 squashAndStretchScale = new Vector3(SpriteScale.x, SpriteScale.y, 1);

        // Resetting to SpriteScale first is why the later wall-slide negation mirrors the sprite
        // steadily instead of flipping it on each frame.
        if (SpriteHolder.localScale != squashAndStretchScale)
            SpriteHolder.localScale = squashAndStretchScale;
        
        Vector3 localScaleFacing = new Vector3((int)Facing, transform.localScale.y, transform.localScale.z);

        if (transform.localScale != localScaleFacing)
        {
            transform.localScale = new Vector3((int)Facing, transform.localScale.y, transform.localScale.z);
        }

        if (fsm.State == States.LedgeClimb)
        {
            AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
            if (!_info.IsName("Chicken_Ledge"))
            {
                animator.Play("Chicken_Ledge");
            }
        }
        else if (fsm.State == States.LedgeGrab)
        {
            AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
            if (!_info.IsName("Chicken_WallJump"))
            {
                animator.Play("Chicken_WallJump");
            }

            var em = RunParticle.emission;
            em.enabled = true;
        }
        else if (fsm.State == States.LadderClimb)
        {
            AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
            if (!_info.IsName("LadderClimb"))
            {
                animator.Play("LadderClimb");
            }
            animator.SetFloat("LadderSpeed", moveY);
        }

        else if (fsm.State == States.BowAttack)
        {
            AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
            if (!_info.IsName("Shoot"))
            {
                animator.Play("Shoot");
            }
        }

        else if (fsm.State == States.Attack)
        {
            AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
            if (!_info.IsName("Attack"))
            {
                animator.Play("Attack");
            }
        }
        else if (fsm.State == States.Dash)
        {

            AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
            if (!_info.IsName("Dash"))
            {
                animator.Play("Dash");
            }
        }
        else if (onGround)
        {
            if (!playerVictory)
            {
                proCamera2D.OffsetY = 0f;
            }
            if (fsm.State == States.Ducking)
            {
                AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
                if (!_info.IsName("Ducking"))
                {
                    animator.Play("Ducking");
                }
            }
            else if (moveX == 0 && !playerDead)
            {
                AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
                if (!_info.IsName("Chicken_Idle"))
                {
                    animator.Play("Chicken_Idle");
                }
            }
            else if (pushing)
            {
                AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
                if (!_info.IsName("Push"))
                {
                    animator.Play("Push");
                }
            }
            else if (!playerDead)
            {
                AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
                if (!_info.IsName("Chicken_Run"))
                {
                    animator.Play("Chicken_Run");
                }

                if (playerStart)
                {
                    var em = RunParticle.emission;
                    em.enabled = true;
                }
            }
        }
        else if (wallSlideDir != 0)
        {
            if (!wallSlideSoundPlayed && !playerVictory)
            {
                soundManager.BunnyTurnSound();
                wallSlideSoundPlayed = true;
            }
            AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
            if (!_info.IsName("Chicken_WallJump"))
            {
                animator.Play("Chicken_WallJump");
            }

            SpriteHolder.localScale = new Vector3(-(SpriteHolder.localScale.x), SpriteHolder.localScale.y, SpriteHolder.localScale.z);

            var em = RunParticle.emission;
            em.enabled = true;
            if (!playerVictory)
            {
                proCamera2D.OffsetX = 0f;

                if (Speed.y < 0f)
                {
                    proCamera2D.OffsetY = -0.65f;
                }
                else
                {
                    proCamera2D.OffsetY = 0.65f;
                }
            }
        }
#region OLD ANIMATIONS
        //Going Up
        else if (Speed.y > 0f)
        {
            if (doubleJumped == false)
            {
                AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
                if (!_info.IsName("Chicken_Jump"))
                {
                    animator.Play("Chicken_Jump");
                }
            }
            else if (doubleJumped == true)
            {
                AnimatorStateInfo _info = animator.GetCurrentAnimatorStateInfo(0);
                if (!_info.IsName("Chicken_DoubleJump"))
                {
                    animator.Play("Chicken_DoubleJump");
                }
            }
            var em = RunParticle.emission;
            em.enabled = false;
        }
        //Falling
        else if (Speed.y <= 0f)
        {
            // Chicken_StartFall is restarted on each frame until the animator reports
            // Chicken_Fall.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Chicken_Fall"))
            {
                animator.Play("Chicken_StartFall");
            }

            var em = RunParticle.emission;
            em.enabled = false;
            // The upward lean set by a wall jump or wall climb flips to a downward lean once the
            // player starts to fall.
            if (!playerVictory && proCamera2D.OffsetY == 0.65f)
            {
                proCamera2D.OffsetY = -0.65f;
            }
        }
#endregion
    }

    /// <summary>
    /// Ignored while respawning. GameManager.PlayerDead is called on every accepted call, but the
    /// corpse, sounds and log happen only while playerDead is still false.
    /// </summary>
    public void Die()
    {
        if (!playerRespawning)
        {
            Speed = Vector2.zero;
            if (GameManager.instance != null)
            {
                GameManager.instance.PlayerDead();
            }
            moveX = 0;
            playerStart = false;

            if (!playerDead)
            {
                // The corpse appears 14 units below the player, uses the first sprite of the
                // current sheet and is destroyed after 2 seconds.
                GameObject _instantiated = Instantiate(bunny_dead, new Vector2(transform.position.x, transform.position.y - 14f), Quaternion.identity);
                _instantiated.GetComponentInChildren<SpriteRenderer>().sprite = PlayerSpritesHolder.Instance._currentSheet.Sprites[0];
                Destroy(_instantiated, 2f);

                SoundManager.Instance.StopMusic();
                SoundManager.Instance.BunnyDeathSound();
                Debug.Log("GameAnalytics.GameOver");
            }

            playerDead = true;
            var em = RunParticle.emission;
            em.enabled = false;

            //Camera Shake
            ProCamera2DShake.Instance.Shake(0.4f, new Vector2(8f, 8f), 25, 0.8f, -1f, default(Vector3), 0.01f, false);

            //Sprite renderer component is held by the sprite holder object.
            //If the cached renderer isn't null, disable it.
            //If it is, look it up on the sprite holder again.
            if (SpriteHolderRen != null)
            {
                SpriteHolderRen.enabled = false;
            }
            else
            {
                SpriteHolder.GetComponent<SpriteRenderer>().enabled = false;
            }
            
            //Stop Timers
            if (level_HUD != null)
            {
                level_HUD.ResetTextsTimer();
            }
            else
            {
                Level_HUD.Instance.ResetTextsTimer();
            }

        }
    }

    /// <summary>
    /// Unity's Invoke finds the method by its name string, so renaming Respawn would break this
    /// call without a compile error.
    /// </summary>
    public void InvokeRespawn()
    {
        Invoke("Respawn", 0.5f);
    }

    /// <summary>
    /// The state change runs Respawn_Enter, which reads the spawn point and sets playerRespawning,
    /// so Die calls are ignored from then until Respawn_Exit.
    /// </summary>
    public void Respawn()
    {
        playerDead = false;
        fsm.ChangeState(States.Respawn, StateTransition.Overwrite);

        
        soundManager.StartStageMusic();
    }
}
