/*
 * Drives a character that runs on its own, which the player controls only with mouse clicks.
 * Update moves it along its facing, turns it at front walls and handles tap-to-start, ground
 * jumps, one air jump, wall slides and wall jumps. The nested GroundState casts rays around the
 * collider in each FixedUpdate and sets touch flags that Update reads, and Update writes faceInt
 * back so the side rays follow the current facing. An obstacle hit runs a timed death sequence,
 * and MovePlayerToCheckpoint undoes it and moves the body to the active checkpoint. Jump dust
 * comes from pools of five inactive instances per kind, built in Start, and other objects hear of
 * start, portal and death through the delegate fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The object needs a Rigidbody2D, Animator, SpriteRenderer, BoxCollider2D and a Collider2D, which
/// Awake and GroundState fetch with GetComponent.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Invoked with no arguments when a Portal-tagged trigger is entered while alive; it is
	/// null-checked, so no subscriber is required.
	/// </summary>
	public CollisionDelegate portalCollisionEvent;
	public CollisionDelegate carrotCollisionEvent;
	/// <summary>
	/// Raised on each start tap, after physics has been switched on.
	/// </summary>
	public CollisionDelegate gameStartEvent;
	/// <summary>
	/// Raised inside DeathCoroutine before its first wait, so listeners run in the same frame as
	/// the death.
	/// </summary>
	public CollisionDelegate deathEvent;
	/// <summary>
	/// Created in Awake; its flags are refreshed in FixedUpdate and read in Update, so they can
	/// trail input by up to one physics step.
	/// </summary>
	public GroundState groundState;
	/// <summary>
	/// Base horizontal speed; runSpeed goes back to it whenever the wall-slide case does not apply.
	/// </summary>
	public float setRunSpeed;
	public float jumpForce;
	/// <summary>
	/// Downward speed while sliding on a back wall, scaled by pauseInt.
	/// </summary>
	public float slideSpeed;
	/// <summary>
	/// Working speed; it is zero during a wall slide, so the character stops moving sideways and
	/// stays against the wall.
	/// </summary>
	private float runSpeed;
	private int jumpNum;
	/// <summary>
	/// Blocks tap-to-start for one second after a respawn; StopforSecTime clears it.
	/// </summary>
	private bool stopForSec;
	/// <summary>
	/// True once the air jump is spent. The ground, a back wall and an enemy bounce clear it; a
	/// spring bounce sets it, so no air jump follows a spring.
	/// </summary>
	public bool doubleJump;
	/// <summary>
	/// Set by a wall jump so that the wall just left does not restart the slide; any other jump or
	/// a turn at a front wall clears it.
	/// </summary>
	public bool blockBackRaycast;
	/// <summary>
	/// While true, Update neither moves the body nor reads jumps; only the start-tap click clears
	/// it.
	/// </summary>
	public bool playerStop;
	public bool gameOver;
	public bool gamePaused;
	public bool lvlCompleted;
	public bool mousekeyPressed;
	public bool cutscene;
	public bool particleEmit;
	public Rigidbody2D rigid;
	private RaycastHit2D leftDownHit;
	private RaycastHit2D rightDownHit;
	private RaycastHit2D rightTopHit;
	private RaycastHit2D leftTopHit;
	private RaycastHit2D frontHit1;
	private RaycastHit2D frontHit2;
	private RaycastHit2D frontHit3;
	private RaycastHit2D backHit1;
	private RaycastHit2D backHit2;
	private RaycastHit2D backHit3;
	private RaycastHit2D topHit1;
	private RaycastHit2D topHit2;
	public Animator anim;
	private SpriteRenderer spriteRenderer;
	private Vector2 centerDown;
	private Vector2 centerCenter;
	private Vector2 centerTop;
	private Vector2 rightDown;
	private Vector2 leftDown;
	private Vector2 rightTop;
	private Vector2 leftTop;
	public GameObject jump_dustParticleL_prefab;
	public GameObject jump_dustParticleR_prefab;
	public GameObject doubleJump_dustParticleL_prefab;
	public GameObject doubleJump_dustParticleR_prefab;
	public GameObject wallJump_dustParticleL_prefab;
	public GameObject wallJump_dustParticleR_prefab;
	public GameObject enemyJump_dustParticlePrefab;
	public GameObject tapToStartText;
	public GameObject deathAnim;
	public GameObject tutorialWindow1;
	public GameObject tutorialWindow2;
	private List<GameObject> circleParticle;
	/// <summary>
	/// Each pool gets five inactive instances from AddToLists, indexed 0 to 4 by SpawnParticle.
	/// </summary>
	private List<GameObject> jump_dustParticleL;
	private List<GameObject> jump_dustParticleR;
	private List<GameObject> doubleJump_dustParticleL;
	private List<GameObject> doubleJump_dustParticleR;
	private List<GameObject> wallJump_dustParticleL;
	private List<GameObject> wallJump_dustParticleR;
	private List<GameObject> enemyJump_dustParticle;
	public ParticleSystem dust_runParticle;
	/// <summary>
	/// Picks the respawn point, 1, 2 or 3; any other value leaves the position where it is.
	/// </summary>
	public int activeCheckpoint;
	private GameObject checkpoint_1;
	private GameObject checkpoint_2;
	private GameObject checkpoint_3;
	private BoxCollider2D boxColl;
	private CameraMovement camMov;
	private SpriteRenderer ren;
	private SavingScript savingScript;
	private bool tutorial1Opened;
	private bool tutorial2Opened;
	/// <summary>
	/// Static, so it is shared by every controller, and it is built on the first SpawnParticle
	/// call.
	/// </summary>
	private static Dictionary<string, int> particleTypes;
	public bool faceRight = true;
	/// <summary>
	/// Allows one turn per physics probe: Update sets it when it flips the facing, and FixedUpdate
	/// clears it after the rays are cast again.
	/// </summary>
	private bool turnedSinceProbe;
	/// <summary>
	/// A value of 1 respawns the character facing right; any other value respawns it facing left.
	/// </summary>
	public int checkPointSide = 1;
	/// <summary>
	/// Multiplier on the slide speed; each start tap resets it to 1.
	/// </summary>
	public int pauseInt = 1;

	/// <summary>
	/// Caches components and scene objects before Start runs.
	/// </summary>
	private void Awake()
	{
		rigid = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		circleParticle = new List<GameObject>();
		jump_dustParticleL = new List<GameObject>();
		jump_dustParticleR = new List<GameObject>();
		doubleJump_dustParticleL = new List<GameObject>();
		doubleJump_dustParticleR = new List<GameObject>();
		wallJump_dustParticleL = new List<GameObject>();
		wallJump_dustParticleR = new List<GameObject>();
		enemyJump_dustParticle = new List<GameObject>();
		// The collider must already be present, because GroundState fixes width and height from
		// its bounds in the constructor.
		groundState = new GroundState(transform.gameObject);
		boxColl = GetComponent<BoxCollider2D>();
		camMov = FindObjectOfType<CameraMovement>();
		ren = GetComponent<SpriteRenderer>();
		savingScript = FindObjectOfType<SavingScript>();
		// Looked up by tag only once, so checkpoints created later are not found.
		checkpoint_1 = GameObject.FindGameObjectWithTag("Checkpoint_1");
		checkpoint_2 = GameObject.FindGameObjectWithTag("Checkpoint_2");
		checkpoint_3 = GameObject.FindGameObjectWithTag("Checkpoint_3");
    }
	/// <summary>
	/// Holds the character frozen until the first tap: kinematic, stopped, with run dust off.
	/// </summary>
	private void Start()
	{
		// The pools must exist before any jump calls SpawnParticle.
		AddToLists();
		runSpeed = this.setRunSpeed;
		this.playerStop = true;
		rigid.isKinematic = true;
		var e = dust_runParticle.emission;
		e.enabled = false;
		particleEmit = false;
	}
	private void FixedUpdate()
	{
		// Order matters: isFrontWall reads ceilingTouch, and isCeiling runs after it, so the front
		// check sees the ceiling result from the previous step.
		groundState.isGround();
		groundState.isBackWall();
		groundState.isFrontWall();
		groundState.isCeiling();
		// Lets Update turn again, now based on fresh ray results.
		turnedSinceProbe = false;
	}
	/// <summary>
	/// Each frame: turn at a front wall, choose slide or run speed, handle input and velocity,
	/// update the animator, apply facing to the sprite and faceInt, then toggle the run dust.
	/// </summary>
	private void Update()
	{
		if (groundState.frontWallTouch && !turnedSinceProbe)
		{
			// The flip is applied through faceInt further down in this frame, so the ray probes
			// use the new side from the next FixedUpdate on; until then the old hit turns no more.
			faceRight = !faceRight;
			turnedSinceProbe = true;
			blockBackRaycast = false;
		}
		// Wall slide: airborne, a back wall touched, no wall jump just made, and alive. Sideways
		// motion stops and the fall speed is pinned, so with slideSpeed 30 and pauseInt 1, y
		// velocity is -30 each frame whatever gravity does.
		if (groundState.backWallTouch && !groundState.groundTouch && !blockBackRaycast && !gameOver)
		{
			runSpeed = 0;
			rigid.velocity = new Vector2(rigid.velocity.x, -slideSpeed * pauseInt);
		}
		else
		{
			runSpeed = setRunSpeed;
		}
		// Jump and WallJump can set runSpeed and y velocity, so they run before the horizontal
		// velocity is written.
		if (playerStop == false)
		{
			if (lvlCompleted == false)
			{
				Jump();
				WallJump();
			}
			// Only x is overwritten, which keeps the y velocity from jumps and gravity; faceInt
			// still holds the value from before this frame's flip.
			rigid.velocity = new Vector2(runSpeed * groundState.faceInt, rigid.velocity.y);
		}
		else if (Input.GetMouseButtonDown(0) && gameOver == false && lvlCompleted == false && gamePaused == false && cutscene == false && stopForSec == false)
		{
			// Gravity scale 80 is set here because PausePlayer sets it to 0.
			rigid.gravityScale = 80;
			playerStop = false;
			rigid.isKinematic = false;
			tapToStartText.SetActive(false);
			if(gameStartEvent != null)
			{
				gameStartEvent();
			}
			pauseInt = 1;
		}
		Animations();
		// Facing is applied after movement, so a flip changes the velocity only from the next
		// frame on.
		if (faceRight == true)
		{
			spriteRenderer.flipX = false;
			groundState.faceInt = 1;
		}
		else
		{
			spriteRenderer.flipX = true;
			groundState.faceInt = -1;
		}
		// Run dust is on when on the ground or on a back wall, with no ceiling contact and while
		// moving; particleEmit keeps the emission module from being toggled every frame.
		if ((groundState.groundTouch == true || groundState.backWallTouch == true) && groundState.ceilingTouch == false && playerStop == false)
		{
			if (particleEmit == false)
			{
				particleEmit = true;
				var e = dust_runParticle.emission;
				e.enabled = true;
			}
		}
		else if (particleEmit == true)
		{
			particleEmit = false;
			var e = dust_runParticle.emission;
			e.enabled = false;
		}
    }
    /// <summary>
    /// On the ground, the air jump is restored and a click jumps. In the air, one extra jump is
    /// allowed when no wall is touched. Clicks over UI elements are ignored.
    /// </summary>
    private void Jump()
    {

        if (groundState.groundTouch == true)
        {
            doubleJump = false;
            runSpeed = setRunSpeed;
            if (Input.GetMouseButtonDown(0) && !IsPointerOverUIObject())
            {
                blockBackRaycast = false;
                rigid.velocity = new Vector2(rigid.velocity.x, jumpForce);
                // Facing right spawns the L variant, which is placed 16 units left of the pivot,
                // behind the character.
                if (faceRight)
                {
					SpawnParticle("jumpL");
				}
				else
				{
					SpawnParticle("jumpR");
				}
            }
        }
        else if (doubleJump == false && groundState.frontWallTouch == false && groundState.backWallTouch == false && Input.GetMouseButtonDown(0) && !IsPointerOverUIObject())
        {
            blockBackRaycast = false;
            rigid.velocity = new Vector2(rigid.velocity.x, jumpForce);
            doubleJump = true;
            if (faceRight)
            {
				SpawnParticle("dJumpL");
			}
			else
			{
				SpawnParticle("dJumpR");
			}
        }
    }
    /// <summary>
    /// Runs after Jump in the same frame. While airborne on a back wall, Jump's air branch is
    /// skipped, so a click here is only a wall jump.
    /// </summary>
    private void WallJump()
    {
        if (groundState.backWallTouch == true && groundState.groundTouch == false && groundState.ceilingTouch == false)
        {
            doubleJump = false;
            if (Input.GetMouseButtonDown(0) && !IsPointerOverUIObject())
            {
                // Keeps the slide case in Update from zeroing runSpeed while the back rays still
                // see the wall, so the body can move away from it.
                blockBackRaycast = true;
                runSpeed = setRunSpeed;
                rigid.velocity = new Vector2(rigid.velocity.x, jumpForce);
                if (faceRight)
                {
					SpawnParticle("wJumpL");
				}
				else
				{
					SpawnParticle("wJumpR");
				}
            }
        }
    }
    /// <summary>
    /// Called by other objects. It gives a bounce of half the jump height and restores the air
    /// jump; with jumpForce 100, y velocity becomes 50.
    /// </summary>
    public void JumpFromEnemy()
    {
        doubleJump = false;
        runSpeed = setRunSpeed;
        blockBackRaycast = false;
        rigid.velocity = new Vector2(rigid.velocity.x, jumpForce / 2);
		SpawnParticle("eJump");
    }
    /// <summary>
    /// Launches at 2.5 times jumpForce (100 becomes 250) and marks the air jump as spent.
    /// </summary>
    public void JumpFromSpring()
    {
        doubleJump = true;
        runSpeed = setRunSpeed;
        blockBackRaycast = false;
        rigid.velocity = new Vector2(rigid.velocity.x, jumpForce * 2.5f);
		SpawnParticle("eJump");
    }
    /// <summary>
    /// Sends velocity and touch flags to the Animator: frontWallTouch drives touchWall and
    /// backWallTouch drives wallSlide.
    /// </summary>
    private void Animations()
    {
        anim.SetFloat("ySpeed", rigid.velocity.y);
        anim.SetFloat("xSpeed", Mathf.Abs(rigid.velocity.x));
        anim.SetBool("touchFloor", groundState.groundTouch);
        anim.SetBool("touchWall", groundState.frontWallTouch);
        anim.SetBool("wallSlide", groundState.backWallTouch);
        anim.SetInteger("doubleJump", jumpNum);
    }


    /// <summary>
    /// Undoes DeathCoroutine: the colliders are solid again, the sorting layer and tag are restored
    /// and the camera drop is cleared. It then waits for a new tap, with facing taken from
    /// checkPointSide and position from activeCheckpoint.
    /// </summary>
    public void MovePlayerToCheckpoint()
    {
		stopForSec = true;
		// The coroutine is started by name, so the string must match the method name exactly.
		StartCoroutine("StopforSecTime");
        rigid.isKinematic = false;
        gameOver = false;
        anim.SetBool("Dead", false);
        // Clearing first leaves exactly one pending Alive trigger.
        anim.ResetTrigger("Alive");
        anim.SetTrigger("Alive");
        this.playerStop = true;
        boxColl.isTrigger = false;
        foreach (CircleCollider2D comp in GetComponents<CircleCollider2D>())
        {
            comp.isTrigger = false;
        }
        camMov.dropCamera = false;
        ren.sortingLayerName = "Chicken";
        // Restores the tag that DeathCoroutine changed to DeadPlayer.
        gameObject.tag = "MPlayer";
        tapToStartText.SetActive(true);
		if (checkPointSide == 1)
		{
			faceRight = true;
		}
		else
		{
			faceRight = false;
		}
		switch (activeCheckpoint)
        {
            case 1:
                transform.position = checkpoint_1.transform.position;
                break;
            case 2:
                transform.position = checkpoint_2.transform.position;
                break;
            case 3:
                transform.position = checkpoint_3.transform.position;
                break;
        }
    }
    /// <summary>
    /// Each tutorial window opens at most once per controller. Opening it stops the run, zeroes
    /// velocity and gravity and sets cutscene, which blocks tap-to-start while it stays true.
    /// </summary>
    public void TutorialStop(int tutorialNumber)
    {
        if (tutorialNumber == 1 && !tutorial1Opened)
        {
            tutorial1Opened = true;
            tutorialWindow1.SetActive(true);
            playerStop = true;
            PausePlayer();
            cutscene = true;
        }
        else if (tutorialNumber == 2 && !tutorial2Opened)
        {

            tutorial2Opened = true;
            tutorialWindow2.SetActive(true);
            playerStop = true;
            PausePlayer();
            cutscene = true;
        }
    }
    public void StopMovement()
    {
        playerStop = true;
    }
    /// <summary>
    /// Gravity scale 0 holds the body in place; the start tap sets it back to 80.
    /// </summary>
    public void PausePlayer()
    {
        rigid.velocity = new Vector2(0, 0);
        rigid.gravityScale = 0;
    }
    /// <summary>
    /// Parameterless callback type shared by the four event fields.
    /// </summary>
    public delegate void CollisionDelegate();

    /// <summary>
    /// Each branch needs gameOver to be false, so after an obstacle sets it, later triggers are
    /// ignored until a respawn.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Obstacle") && !gameOver)
        {
            StartCoroutine("DeathCoroutine");
            // StartCoroutine runs the coroutine up to its first wait at once, so deathEvent fires
            // while gameOver is still false.
            gameOver = true;
        }
        if (collision.gameObject.CompareTag("Portal") && !gameOver)
        {
            if (portalCollisionEvent != null)
            {
                portalCollisionEvent();
            }
        }
        if (collision.gameObject.CompareTag("Key") && !gameOver)
        {
        }
        if (collision.gameObject.CompareTag("Carrot") && !gameOver)
        {
        }
        if (collision.gameObject.CompareTag("Spring") && !gameOver)
        {
            var pos = transform.position;
            // A spring bounces the character only from above: at least 2 units over the spring's
            // origin and not against a back wall. A spring at y 10 needs a player y of 12 or more.
            if (pos.y >= collision.transform.position.y + 2 && groundState.backWallTouch == false)
            {
                JumpFromSpring();
            }
        }
    }

	/// <summary>
	/// Solid obstacle colliders start the same death path as obstacle triggers.
	/// </summary>
	public void OnCollisionEnter2D(Collision2D collision)
	{
        if (collision.gameObject.CompareTag("Obstacle") && !gameOver)
        {
			StartCoroutine("DeathCoroutine");
			gameOver = true;
        }
    }

    /// <summary>
    /// Starts the death sequence only when gameOver is false; gameOver itself is not changed here.
    /// </summary>
    public void Death()
    {
        if (!gameOver)
        {
            StartCoroutine("DeathCoroutine");
        }
    }
    /// <summary>
    /// Freezes the body, switches it to the dead layer and tag, plays the death animation and
    /// notifies listeners. After 0.3 s it launches the body upward and makes every collider a
    /// trigger so the body falls through the level as the camera drops. After another second the
    /// body is frozen again.
    /// </summary>
    IEnumerator DeathCoroutine()
    {
        ren.sortingLayerName = "DeadPlayer";
        gameObject.tag = "DeadPlayer";
        playerStop = true;
        var e = dust_runParticle.emission;
        e.enabled = false;
        particleEmit = false;
        rigid.velocity = new Vector2(0, 0);
        rigid.isKinematic = true;
        Instantiate(deathAnim, transform.position, Quaternion.identity);
        anim.ResetTrigger("Alive");
        anim.SetTrigger("Death");
        anim.SetBool("Dead", true);
        if (deathEvent != null)
        {
            deathEvent();
        }
        // Both waits use scaled time, so a time scale of 0 holds the sequence.
        yield return new WaitForSeconds(0.3f);
        rigid.isKinematic = false;
        // An impulse of 260 on y; the speed it produces depends on the body's mass.
        rigid.AddForce(new Vector2(0, 260), ForceMode2D.Impulse);
        boxColl.isTrigger = true;
        CircleCollider2D[] circleColls = GetComponents<CircleCollider2D>();
        foreach (CircleCollider2D comp in circleColls)
        {
            comp.isTrigger = true;

        }
		camMov.dropCamera = true;
		yield return new WaitForSeconds(1f);
		// Stops the fall so that the body stays put until MovePlayerToCheckpoint moves it.
		rigid.isKinematic = true;
    }
    /// <summary>
    /// Maps a type name to a pool and activates the first inactive instance at an offset from the
    /// character. Unknown or null names do nothing, and when all five instances are active nothing
    /// is spawned.
    /// </summary>
    private void SpawnParticle(string type)
    {
        if (type != null)
        {
            // Filled on first use; the static field keeps it for later calls and other instances.
            if (particleTypes == null)
            {
                particleTypes = new Dictionary<string, int>(8);
                particleTypes.Add("circle", 0);
                particleTypes.Add("jumpL", 1);
                particleTypes.Add("jumpR", 2);
                particleTypes.Add("dJumpL", 3);
                particleTypes.Add("dJumpR", 4);
                particleTypes.Add("wJumpL", 5);
                particleTypes.Add("wJumpR", 6);
                particleTypes.Add("eJump", 7);
            }
            int index;
            if (!particleTypes.TryGetValue(type, out index))
            {
                return;
            }
            switch (index)
            {
                case 0:
                    // The fixed bound of 5 matches the pool size set in AddToLists.
                    for (int i = 0; i < 5; i++)
                    {
                        if (!circleParticle[i].activeInHierarchy)
                        {
                            circleParticle[i].transform.position = transform.position;
                            circleParticle[i].SetActive(true);
                            break;
                        }
                    }
                    break;
                case 1:
                    for (int i = 0; i < 5; i++)
                    {
                        if (!jump_dustParticleL[i].activeInHierarchy)
                        {
                            // Offsets are in world units from the character's pivot; here the dust
                            // is 16 units left and 1.5 units down.
                            jump_dustParticleL[i].transform.position = new Vector2(transform.position.x - 16, transform.position.y - 1.5f);
                            jump_dustParticleL[i].SetActive(true);
                            break;
                        }
                    }
                    break;
                case 2:
                    for (int i = 0; i < 5; i++)
                    {
                        if (!jump_dustParticleR[i].activeInHierarchy)
                        {
                            jump_dustParticleR[i].transform.position = new Vector2(transform.position.x + 16f, transform.position.y - 1.5f);
                            jump_dustParticleR[i].SetActive(true);
                            break;
                        }
                    }
                    break;
                case 3:
                    for (int i = 0; i < 5; i++)
                    {
                        if (!doubleJump_dustParticleL[i].activeInHierarchy)
                        {
                            doubleJump_dustParticleL[i].transform.position = new Vector2(transform.position.x - 9.5f, transform.position.y - 13.5f);
                            doubleJump_dustParticleL[i].SetActive(true);
                            break;
                        }
                    }
                    break;
                case 4:
                    for (int i = 0; i < 5; i++)
                    {
                        if (!doubleJump_dustParticleR[i].activeInHierarchy)
                        {
                            doubleJump_dustParticleR[i].transform.position = new Vector2(transform.position.x + 9.5f, transform.position.y - 13.5f);
                            doubleJump_dustParticleR[i].SetActive(true);
                            break;
                        }
                    }
                    break;
                case 5:
                    for (int i = 0; i < 5; i++)
                    {
                        if (!wallJump_dustParticleL[i].activeInHierarchy)
                        {
                            // Wall dust uses the opposite side from jump dust: the L variant sits
                            // 2.5 units right and 16 units down.
                            wallJump_dustParticleL[i].transform.position = new Vector2(transform.position.x + 2.5f, transform.position.y - 16);
                            wallJump_dustParticleL[i].SetActive(true);
                            break;
                        }
                    }
                    break;
                case 6:
                    for (int i = 0; i < 5; i++)
                    {
                        if (!wallJump_dustParticleR[i].activeInHierarchy)
                        {
                            wallJump_dustParticleR[i].transform.position = new Vector2(transform.position.x - 2.5f, transform.position.y - 16);
                            wallJump_dustParticleR[i].SetActive(true);
                            break;
                        }
                    }
                    break;
                case 7:
                    for (int i = 0; i < 5; i++)
                    {
                        if (!enemyJump_dustParticle[i].activeInHierarchy)
                        {
                            enemyJump_dustParticle[i].transform.position = new Vector2(transform.position.x + 1f, transform.position.y - 4.5f);
                            enemyJump_dustParticle[i].SetActive(true);
                            break;
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Fills each pool with five instances at the origin, all deactivated so that SpawnParticle
    /// sees them as free. An instance is free again only once it is deactivated.
    /// </summary>
    private void AddToLists()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject temp = Instantiate(jump_dustParticleL_prefab, new Vector2(0, 0), Quaternion.identity);
            jump_dustParticleL.Add(temp);
            temp.SetActive(false);

            temp = Instantiate(jump_dustParticleR_prefab, new Vector2(0, 0), Quaternion.identity);
            jump_dustParticleR.Add(temp);
            temp.SetActive(false);

            temp = Instantiate(doubleJump_dustParticleL_prefab, new Vector2(0, 0), Quaternion.identity);
            doubleJump_dustParticleL.Add(temp);
            temp.SetActive(false);

            temp = Instantiate(doubleJump_dustParticleR_prefab, new Vector2(0, 0), Quaternion.identity);
            doubleJump_dustParticleR.Add(temp);
            temp.SetActive(false);

            temp = Instantiate(wallJump_dustParticleL_prefab, new Vector2(0, 0), Quaternion.identity);
            wallJump_dustParticleL.Add(temp);
            temp.SetActive(false);

            temp = Instantiate(wallJump_dustParticleR_prefab, new Vector2(0, 0), Quaternion.identity);
            wallJump_dustParticleR.Add(temp);
            temp.SetActive(false);

            temp = Instantiate(enemyJump_dustParticlePrefab, new Vector2(0, 0), Quaternion.identity);
            enemyJump_dustParticle.Add(temp);
            temp.SetActive(false);
        }
    }
    /// <summary>
    /// Casts an EventSystem ray at the mouse position; any UI raycast target hit counts, so clicks
    /// on buttons do not also jump.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }
    /// <summary>
    /// Clears the respawn lock one second of scaled time after the respawn.
    /// </summary>
    IEnumerator StopforSecTime()
    {
        yield return new WaitForSeconds(1f);
		stopForSec = false;
    }
    
    /// <summary>
    /// Ray probes around the player's collider, where only colliders tagged Floor count as solid.
    /// Width and height are half-extents plus margins: extents (8, 10) with offset y 0 give width
    /// 8.1 and height 10.2.
    /// </summary>
    public class GroundState
    {

        private GameObject player;
        private float width;
        private float height;
        private float length;

        private RaycastHit2D back_top_hit;
        private RaycastHit2D back_cen_hit;
        private RaycastHit2D back_dow_hit;
        private RaycastHit2D bottom1_hit;
        private RaycastHit2D bottom2_hit;
        private RaycastHit2D bottom3_hit;
        private RaycastHit2D top1_hit;
        private RaycastHit2D top2_hit;
        private RaycastHit2D front_top_hit;
        private RaycastHit2D front_cen_hit;
        private RaycastHit2D front_dow_hit;
        private Vector2 front_top_pos;
        private Vector2 front_cen_pos;
        private Vector2 front_dow_pos;

        private Vector2 back_top_pos;
        private Vector2 back_cen_pos;
        private Vector2 back_dow_pos;
        private Vector2 bottom1_pos;
        private Vector2 bottom2_pos;
        private Vector2 bottom3_pos;
        private Vector2 top1_pos;
        private Vector2 top2_pos;

        /// <summary>
        /// Each flag starts false and holds the result of the last call to its matching check.
        /// </summary>
        public bool frontWallTouch = false;
        public bool backWallTouch = false;
        public bool ceilingTouch = false;
        public bool groundTouch = false;

        /// <summary>
        /// +1 when facing right and -1 when facing left. PlayerController.Update writes it, and it
        /// mirrors the front and back rays.
        /// </summary>
        public int faceInt = 1;

        public GroundState(GameObject playerRef)
        {
            player = playerRef;

            width = player.GetComponent<Collider2D>().bounds.extents.x + 0.1f;   
            height = player.GetComponent<Collider2D>().bounds.extents.y + 0.2f - player.GetComponent<Collider2D>().offset.y;
            // Base ray length: front rays reach 1, back and ground rays 2, and ceiling rays 0.4.
            length = 2f;
        }

        /// <summary>
        /// True when the bottom ray hits, or when the top ray hits and either the centre ray hits
        /// or no ceiling is touched; the centre ray alone never counts.
        /// </summary>
        public void isFrontWall()
        {
            if (isFrontWallTop() && isFrontWallCenter() && isFrontWallDown() ||
                isFrontWallDown() && isFrontWallCenter() ||
                isFrontWallTop() && isFrontWallCenter() ||
                isFrontWallDown() ||
                isFrontWallTop() && !ceilingTouch)
            {
                frontWallTouch = true;
            }
            else
            {
                frontWallTouch = false;
            }
        }
        public bool isFrontWallTop()
        {
            // Starts just outside the leading edge, 1 unit below the top probe height, and reaches
            // length/2 forward.
            front_top_pos = new Vector2(player.transform.position.x + width * faceInt,
            player.transform.position.y + height - 1f);
            front_top_hit = Physics2D.Raycast(front_top_pos, Vector2.right * faceInt, length / 2);
            Debug.DrawLine(front_top_pos, new Vector2(front_top_pos.x + length / 2 * faceInt, front_top_pos.y), Color.blue);
            if (front_top_hit.collider != null && front_top_hit.collider.gameObject.CompareTag("Floor"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool isFrontWallCenter()
        {
            front_cen_pos = new Vector2(player.transform.position.x + width * faceInt,
            player.transform.position.y);
            front_cen_hit = Physics2D.Raycast(front_cen_pos, Vector2.right * faceInt, length / 2);
            Debug.DrawLine(front_cen_pos, new Vector2(front_cen_pos.x + length / 2 * faceInt, front_cen_pos.y), Color.blue);
            if (front_cen_hit.collider != null && front_cen_hit.collider.gameObject.CompareTag("Floor"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool isFrontWallDown()
        {
            front_dow_pos = new Vector2(player.transform.position.x + width * faceInt,
            player.transform.position.y - height + 0.2f);
            front_dow_hit = Physics2D.Raycast(front_dow_pos, Vector2.right * faceInt, length / 2);
            Debug.DrawLine(front_dow_pos, new Vector2(front_dow_pos.x + length / 2 * faceInt, front_dow_pos.y), Color.blue);
            if (front_dow_hit.collider != null && front_dow_hit.collider.gameObject.CompareTag("Floor"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The rays start behind the collider, found by negating faceInt; a Floor hit on any one of
        /// the three sets backWallTouch.
        /// </summary>
        public void isBackWall()
        {
            back_top_pos = new Vector2(player.transform.position.x - width * faceInt,
            player.transform.position.y + height - 1);
            back_cen_pos = new Vector2(player.transform.position.x - width * faceInt,
            player.transform.position.y);
            back_dow_pos = new Vector2(player.transform.position.x - width * faceInt,
            player.transform.position.y - height + 0.2f);


            back_top_hit = Physics2D.Raycast(back_top_pos, -Vector2.right * faceInt, length);
            back_cen_hit = Physics2D.Raycast(back_cen_pos, -Vector2.right * faceInt, length);
            back_dow_hit = Physics2D.Raycast(back_dow_pos, -Vector2.right * faceInt, length);

            Debug.DrawLine(back_top_pos, new Vector2(back_top_pos.x - length * faceInt, back_top_pos.y), Color.yellow);
            Debug.DrawLine(back_cen_pos, new Vector2(back_cen_pos.x - length * faceInt, back_cen_pos.y), Color.yellow);
            Debug.DrawLine(back_dow_pos, new Vector2(back_dow_pos.x - length * faceInt, back_dow_pos.y), Color.yellow);

            if ((back_top_hit.collider != null && back_top_hit.collider.gameObject.CompareTag("Floor")) || 
                (back_cen_hit.collider != null && back_cen_hit.collider.gameObject.CompareTag("Floor")) ||
                (back_dow_hit.collider != null && back_dow_hit.collider.gameObject.CompareTag("Floor")))
            {
                backWallTouch = true;
            }

            else
            {
                backWallTouch = false;
            }
        }
        /// <summary>
        /// Three downward rays start below the collider, at the centre and 0.2 in from each side,
        /// and any Floor hit sets groundTouch. With width 8.1 the side rays sit 7.9 units from the
        /// centre.
        /// </summary>
        public void isGround()
        {
            bottom1_pos = new Vector2(player.transform.position.x, player.transform.position.y - height);
            bottom2_pos = new Vector2(player.transform.position.x + (width - 0.2f), player.transform.position.y - height);
            bottom3_pos = new Vector2(player.transform.position.x - (width - 0.2f), player.transform.position.y - height);
            bottom1_hit = Physics2D.Raycast(bottom1_pos, -Vector2.up, length);
            bottom2_hit = Physics2D.Raycast(bottom2_pos, -Vector2.up, length);
            bottom3_hit = Physics2D.Raycast(bottom3_pos, -Vector2.up, length);
            // With no hit the point is the zero vector, so the debug line then runs to the world
            // origin.
            Debug.DrawLine(bottom1_pos, bottom1_hit.point, Color.red);
            Debug.DrawLine(bottom2_pos, bottom2_hit.point, Color.red);
            Debug.DrawLine(bottom3_pos, bottom3_hit.point, Color.red);
            if ((bottom1_hit.collider != null && bottom1_hit.collider.gameObject.CompareTag("Floor")) ||
                (bottom2_hit.collider != null && bottom2_hit.collider.gameObject.CompareTag("Floor")) ||
                (bottom3_hit.collider != null && bottom3_hit.collider.gameObject.CompareTag("Floor")))
            {
                groundTouch = true;
            }
            else
            {
                groundTouch = false;
            }
        }
        /// <summary>
        /// Two short upward rays of length 0.4 start 1 unit below the top probe height, each 0.2 in
        /// from a side.
        /// </summary>
        public void isCeiling()
        {
            top1_pos = new Vector2(player.transform.position.x + (width - 0.2f), player.transform.position.y + (height - 1f));
            top2_pos = new Vector2(player.transform.position.x - (width - 0.2f), player.transform.position.y + (height - 1f));
            top1_hit = Physics2D.Raycast(top1_pos, Vector2.up, length / 5);
            top2_hit = Physics2D.Raycast(top2_pos, Vector2.up, length / 5);
            Debug.DrawLine(top1_pos, new Vector2(top1_pos.x, top1_pos.y + length / 5), Color.green);
            Debug.DrawLine(top2_pos, new Vector2(top2_pos.x, top2_pos.y + length / 5), Color.green);
            if ((top1_hit.collider != null && top1_hit.collider.gameObject.CompareTag("Floor")) ||
                (top2_hit.collider != null && top2_hit.collider.gameObject.CompareTag("Floor")))
            {
                ceilingTouch = true;
            }
            else
            {
                ceilingTouch = false;
            }
        }
    }
}
