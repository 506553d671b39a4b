/*
 * A boss character whose behaviour is a per-frame state machine. Update acts on tacklesState,
 * Render (called from LateUpdate) picks the sprite array and advances frames, and ChangeState
 * switches states and does the setup each one needs. It starts in Intro, becomes Caged, and breaks
 * free into Tantrum after enough heavy hits, which is recorded in PlayerPrefs; ChangeState also
 * offers Charging, Rolling and Broken. Flags such as willShake, shakeEffect, wasHit, isRoaring and
 * isStunned carry work between Update, Render and the damage handlers. For example, Update sets
 * isRoaring and Render fires the spit projectile on the roar's second frame. Debris and
 * projectiles come from ObjectManager pools that Awake registers by prefab name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tackles : Character
{
    /// <summary>
    /// Render indexes these with spriteFrame after wrapping it to 0, so any array a state draws
    /// from must be non-empty while that state is shown.
    /// </summary>
    public Sprite[] spriteIdle, spriteRunning, spriteFalling, spriteCaged, spriteTantrum, spriteRolling, spriteBroken, spriteBrokenRoar, spriteBrokenStunned;
    /// <summary>
    /// Debris prefabs spawned by name: cageBits on each cage hit that does not break it, cagePieces
    /// when the cage breaks, armorPieces on entering Broken.
    /// </summary>
    public Transform[] cageBits;
    public Transform[] cagePieces;
    public Transform[] armorPieces;

    /// <summary>
    /// In Update, Happy runs the same attack loop as Broken, but Render draws it through its
    /// default idle, running and falling branch.
    /// </summary>
    public enum AIState {Intro, Caged, Sleeping, Charging, Rolling, Tantrum, Jumping, Entering, Broken, Happy};
    public AIState tacklesState;
    /// <summary>
    /// Index into whichever sprite array Render is currently drawing; it is wrapped to 0 once it
    /// passes that array's length.
    /// </summary>
    public int spriteFrame;
    public int currAnimSize;
    /// <summary>
    /// currTime adds up frame deltas until it reaches frameTime, which Render sets again every
    /// frame for the current state.
    /// </summary>
    public float currTime;
    public float frameTime;
    /// <summary>
    /// Seconds spent in Intro, counted from introTimer, before switching to Caged.
    /// </summary>
    public float introTime = 4.77f;
    public float fadeInTime = 4.5f;
    /// <summary>
    /// Hits with dmg above 1 needed to break the cage; lighter hits are ignored while caged.
    /// </summary>
    public int numHits = 3;
    /// <summary>
    /// jumpCount jumps make one Tantrum burst, and jumpCooldown seconds must pass after a burst
    /// before the next one starts.
    /// </summary>
    public int jumpCount = 3;
    public float jumpCooldown = 3f;
    public float jumpTime;
    public bool hasJumped;
    public float enterDistance = 0.5f;
    /// <summary>
    /// Rolling reverses direction once x goes past +stageBounds or below -stageBounds.
    /// </summary>
    public float stageBounds = 14f;
    public float spinChargeUpDuration = 2f;
    /// <summary>
    /// Seconds between a throw burst ending (spitting set) and the roar that spits a projectile.
    /// </summary>
    public float attackCooldown = 1.5f;
    /// <summary>
    /// throwCooldown is the pause after a roar before axes start again, re-rolled between 1.66 and
    /// 2.33; throwInterval is the minimum gap between axes, timed from throwIntervalTime.
    /// </summary>
    public float throwCooldown = 0.66f;
    public float throwIntervalTime = 0.1f;
    public float throwInterval = 0.5f;

    /// <summary>
    /// Direction of travel while Rolling; GetPunched and GetPunchedUpward also set it from the sign
    /// of the force.
    /// </summary>
    public bool movingRight;

    /// <summary>
    /// player is the one stomped and pushed on heavy landings, and its distance sets axe speed;
    /// currentEnemy drives facing, Tantrum jumping, Rolling contact damage and the Broken/Happy
    /// attacks.
    /// </summary>
    public GameObject player, currentEnemy;
    protected GameObject exit, entrance;
    
    public float introTimer;

    static Tackles _instance;

    public int hits = 0;
    public int numJumps = 0;
    public float jumpTimer = 0f;
    /// <summary>
    /// Both are consumed on the first Update with the character grounded: willShake pushes the
    /// player and makes a strong shake, shakeEffect makes only a lighter shake.
    /// </summary>
    public bool willShake = false;
    public bool shakeEffect = false;
    /// <summary>
    /// Passed to the player's GetPunched on a heavy landing, with its sign taken from the way the
    /// player faces.
    /// </summary>
    public float jumpForce;

    private float spinChargeUpStartTime;

    /// <summary>
    /// Base speed captured in Awake; punches overwrite speed, and Rolling restores this value once
    /// grounded.
    /// </summary>
    private float normalSpeed;

    /// <summary>
    /// Set by heavy damage and punches; while it is set Rolling stops steering, and it is cleared
    /// on landing.
    /// </summary>
    private bool wasHit;

    public Transform projectile;
    public Transform axe;

    public bool playAttackAnimation = false;
    /// <summary>
    /// Time the current spit wait started; the roar fires attackCooldown seconds after it.
    /// </summary>
    public float attackTimer = 0f;

    /// <summary>
    /// Attack cycle flags: spitting means waiting for the roar, hasThrown means waiting out
    /// throwCooldown after it, and throwCount counts axes toward totalThrows.
    /// </summary>
    public bool spitting = false;
    public int totalThrows;
    public bool hasThrown = false;
    public float throwTime = 0f;
    public int throwCount = 0;

    /// <summary>
    /// Render plays the stunned or roar animation while these are set and clears each one when its
    /// animation runs past its last frame.
    /// </summary>
    public bool isStunned;
    public bool isRoaring;

    public static Tackles instance
    {
        get {
            return _instance;
        }
    }

	/// <summary>
	/// Keeps the first instance as the singleton and destroys the GameObject of any later one, then
	/// captures speed and registers object pools.
	/// </summary>
	protected override void Awake()
	{   
        base.Awake();

        if (_instance)
            Destroy(this.gameObject);
        else
            _instance = this;

        // Falls back to the level's player when none was assigned in the inspector.
        if (!player)
            player = LevelManager.instance.player;
        
        normalSpeed = speed;

        // initialize object pool things
        if (ObjectManager.instance)
        {
            // Pools are keyed by prefab name, and Shoot, Throw and the damage handlers spawn by
            // these same names, so the names must stay in step.
            ObjectManager.instance.AddNewObject(projectile.name, "Projectiles", 10, "Projectiles");
            ObjectManager.instance.AddNewObject(axe.name, "Projectiles", 10, "Projectiles");

            foreach (Transform bit in cageBits)
                ObjectManager.instance.AddNewObject(bit.name, "Tackles", 1, "Tackles");
            foreach (Transform piece in cagePieces)
                ObjectManager.instance.AddNewObject(piece.name, "Tackles", 1, "Tackles");
            foreach (Transform piece in armorPieces)
                ObjectManager.instance.AddNewObject(piece.name, "Tackles", 1, "Tackles");
        }
    }

    /// <summary>
    /// Resets all per-run combat state and picks the starting state from the persisted cage flag.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();

        // takeDamage and takeVeggieDamage set this key when the cage breaks, so a later run skips
        // Intro and Caged and goes straight to Tantrum.
        if (PlayerPrefs.HasKey("Uncaged"))
        {
            ChangeState("Tantrum");
            GetComponent<SpriteRenderer>().color = new Color(255, 255, 255);
        }
        else
        {
            tacklesState = AIState.Intro;
            GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
        }
        // The float overload of Random.Range includes both ends; the int overload leaves out its
        // maximum, so totalThrows is 1, 2 or 3.
        throwCooldown = Random.Range(1.66f, 2.33f);
        totalThrows = Random.Range(1, 4);

        // Render overwrites the color every frame once the state is not Intro.
        GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
        jumpTime = 0f;
        introTimer = 0f;

        hits = 0;

        numJumps = 0;
        jumpTimer = 0f;
        willShake = false;
        shakeEffect = false;

        spinChargeUpStartTime = 0f;

        wasHit = false;

        playAttackAnimation = false;
        attackTimer = 0f;

        spitting = false;
        hasThrown = false;
        throwTime = 0f;
        throwCount = 0;

        isStunned = false;
        isRoaring = false;
    }
    protected override void Start()
	{   
        base.Start();
    }

    /// <summary>
    /// Sets the target that the Tantrum, Rolling, Broken and Happy logic reads; the Transform
    /// overload stores its GameObject.
    /// </summary>
    public void UpdateCurrentEnemy(GameObject newEnemy){
        currentEnemy = newEnemy;
    }

    public void UpdateCurrentEnemy(Transform newEnemy){
        currentEnemy = newEnemy.gameObject;
    }
    /// <summary>
    /// Each frame runs, in order: stomp damage, landing effects, the behaviour of the current
    /// state, and finally wall reversal.
    /// </summary>
    protected override void Update()
	{
        base.Update();

        // Stomp: while descending (falling but not jumping) with the player inside the strip under
        // the feet, the player takes 1 damage on each such frame; Caged is excluded.
        if (checkPlayer() && isFalling && !isJumping && tacklesState != AIState.Caged)
        {
            isInvincible = true;
            
            if (player.activeSelf)
                player.SendMessage("takeDamage", 1);
        }

        if (!isFalling && !isJumping)
        {
            if (willShake)
            {
                // The push follows the player's facing: with jumpForce 10, a player facing right
                // gets GetPunched(10) and one facing left gets GetPunched(-10).
                if (player.activeSelf)
                    if (player.GetComponent<PlayerBehavior>().facingRight)
                        player.SendMessage("GetPunched", jumpForce);
                    else
                        player.SendMessage("GetPunched", -jumpForce);
                if (FollowPlayer.instance)
                    FollowPlayer.instance.Shake(Vector2.down, 1f, 0.25f);
                if (SFXManager.instance) {SFXManager.instance.playSound("Tackles Land");}
                willShake = false;
            }
            if (shakeEffect)
            {
                if (FollowPlayer.instance)
                    FollowPlayer.instance.Shake(Vector2.down, 0.5f, 0.125f);
                if (SFXManager.instance) {SFXManager.instance.playSound("Tackles Land");}
                shakeEffect = false;
            }
        }
        switch (tacklesState) {
            case AIState.Intro:
                // Stamps the start time on the first Intro frame; after introTime seconds the
                // state becomes Caged.
                if (introTimer == 0)
                    introTimer = Time.time;

                if (introTimer + introTime <= Time.time)
                    ChangeState("Caged");
            break;
            // Caged only turns to face the player; breaking out happens in the damage handlers.
            case AIState.Caged:
                if (player.activeSelf)
                {
                    if (player.transform.position.x >= transform.position.x)
                    {
                        facingRight = true;
                        facingLeft = false;
                    }
                    else
                    {
                        facingLeft = true;
                        facingRight = false;
                    }
                }
                break;
            case AIState.Tantrum:
                if (player.activeSelf)
                {
                    if (player.transform.position.x >= transform.position.x)
                    {
                        facingRight = true;
                        facingLeft = false;
                    }
                    else
                    {
                        facingLeft = true;
                        facingRight = false;
                    }
                }

                if (currentEnemy)
                {
                    // A burst ignores the cooldown between its own jumps, because jumpTimer is
                    // stamped only when the burst ends. With jumpCount 3, the next jump fires as
                    // soon as the character is grounded once jumpCooldown has passed since the
                    // last burst.
                    if (numJumps < jumpCount)
                    {
                        if (jumpTimer + jumpCooldown < Time.time && !isFalling && !isJumping)
                        {
                            numJumps++;

                            // Trace with jumpCount 3: jumps 1 and 2 use velocity 20 with a light
                            // shake, and jump 3 uses 30 with the heavy landing that pushes the
                            // player.
                            if (numJumps == jumpCount)
                            {
                                willShake = true;
                                jumpInitVelocity = 30;
                            }
                            else
                            {
                                shakeEffect = true;
                                jumpInitVelocity = 20;
                            }
                            Jump();
                        }
                    }
                    else
                    {
                        // One frame after the last jump, numJumps equals jumpCount, so the burst
                        // is reset and the cooldown starts from now.
                        jumpTimer = Time.time;
                        numJumps = 0;
                    }

                    if (wasHit && !isFalling && !isJumping)
                        wasHit = false;
                }
                break;
            case AIState.Charging:
                // Holds still while spinning up; after spinChargeUpDuration seconds it switches to
                // Rolling.
                Move("stop");
                if (spinChargeUpStartTime + spinChargeUpDuration <= Time.time)
                    ChangeState("Rolling");

                if (wasHit && !isFalling && !isJumping)
                    wasHit = false;
                break;
            case AIState.Rolling:
                if (player.activeSelf)
                {
                    if (!wasHit)
                    {
                        // Within 3 units while grounded, it hops only when rolling toward the
                        // player; shakeEffect is set before that direction check.
                        if (Mathf.Abs(player.transform.position.x - transform.position.x) < 3f && !isFalling && !isJumping)
                        {
                            shakeEffect = true;

                            if (movingRight && player.transform.position.x > transform.position.x)
                                Jump();
                            else if (!movingRight && player.transform.position.x < transform.position.x)
                                Jump();
                        }

                        // Steers only when grounded and restores normalSpeed in case a punch
                        // changed speed.
                        if (!isFalling && !isJumping){
                            speed = normalSpeed;

                            if (movingRight)
                                Move("right");
                            else
                                Move("left");
                        }
                    }
                    else
                        if (!isFalling && !isJumping)
                        {
                            wasHit = false;
                            speed = normalSpeed;
                        }
                }

                if (transform.position.x > stageBounds)
                    movingRight = false;
                else if (transform.position.x < -stageBounds)
                    movingRight = true;
                
                // Contact damage to currentEnemy applies only while airborne, so a hop over the
                // target is what hurts it.
                if (checkEnemy())
                {
                    if (isFalling || isJumping)
                    {
                        isInvincible = true;

                        if (currentEnemy)
                            currentEnemy.SendMessage("takeDamage", 1);
                    }
                }
                break;
            case AIState.Broken:

                // Broken pins the character at x 7.5 every frame.
                transform.position = new Vector3(7.5f, transform.position.y, transform.position.z);

                // Attacks only when not stunned and while currentEnemy is within x -9 to 9. Cycle:
                // throw totalThrows axes at least throwInterval apart, set spitting, roar
                // attackCooldown later, then wait throwCooldown before a new burst.
                if (!isStunned && currentEnemy && player.activeSelf && currentEnemy.transform.position.x >= -9 && currentEnemy.transform.position.x <= 9)
                {
                    facingLeft = true;
                    facingRight = false;

                    if (spitting)
                    {
                        if (attackTimer + attackCooldown <= Time.time)
                        {
                            isRoaring = true;
                            spriteFrame = 0;
                            throwTime = Time.time;
                            spitting = false;
                        }
                    }
                    else
                    {
                        if (hasThrown)
                        {
                            if (throwTime + throwCooldown <= Time.time)
                            {
                                hasThrown = false;
                                throwCount = 0;

                                throwCooldown = Random.Range(1.66f, 2.33f);
                            }
                        }
                        else
                        {
                            // Example: totalThrows 2 means axes go at 0 s and 0.5 s; the check
                            // after that sets spitting, so the roar comes about 1.5 s later.
                            if (throwCount >= totalThrows)
                            {
                                spitting = true;
                                hasThrown = true;
                                attackTimer = Time.time;

                                totalThrows = Random.Range(1, 4);
                            }
                            else
                            {
                                if (throwIntervalTime + throwInterval <= Time.time)
                                {
                                    throwIntervalTime = Time.time;
                                    Throw();
                                    throwCount++;
                                }
                            }
                        }
                    }
                }
                break;
            case AIState.Happy:
                // Same pinned position and attack cycle as Broken.
                transform.position = new Vector3(7.5f, transform.position.y, transform.position.z);

                if (!isStunned && currentEnemy && player.activeSelf && currentEnemy.transform.position.x >= -9 && currentEnemy.transform.position.x <= 9)
                {
                    facingLeft = true;
                    facingRight = false;

                    if (spitting)
                    {
                        if (attackTimer + attackCooldown <= Time.time)
                        {
                            isRoaring = true;
                            spriteFrame = 0;
                            throwTime = Time.time;
                            spitting = false;
                        }
                    }
                    else
                    {
                        if (hasThrown)
                        {
                            if (throwTime + throwCooldown <= Time.time)
                            {
                                hasThrown = false;
                                throwCount = 0;

                                throwCooldown = Random.Range(1.66f, 2.33f);
                            }
                        }
                        else
                        {
                            if (throwCount >= totalThrows)
                            {
                                spitting = true;
                                hasThrown = true;
                                attackTimer = Time.time;

                                totalThrows = Random.Range(1, 4);
                            }
                            else
                            {
                                if (throwIntervalTime + throwInterval <= Time.time)
                                {
                                    throwIntervalTime = Time.time;
                                    Throw();
                                    throwCount++;
                                }
                            }
                        }
                    }
                }
                break;
            default:
                // States without their own case only turn to face currentEnemy.
                if (currentEnemy)
                {
                    if (currentEnemy.transform.position.x >= transform.position.x)
                    {
                        facingRight = true;
                        facingLeft = false;
                    }
                    else
                    {
                        facingLeft = true;
                        facingRight = false;
                    }
                }
                break;
        }

        // Set at the end of every Update; takeDamage lowers HP only when isInvincible is false.
        isInvincible = true;

        // When bumpingWall and movement are both -1, movement is turned to the right, and when
        // both are 1, to the left.
        if (bumpingWall == -1 && movement == -1)
            Move("right");
        if (bumpingWall == 1 && movement == 1)
            Move("left");
	}

    /// <summary>
    /// Runs after Update so each frame's state changes show up in the same frame.
    /// </summary>
    protected void LateUpdate()
    {
        Render(Time.deltaTime);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    private void Render(float addedTime)
    {
        // A negative x scale mirrors the sprite, and Shoot's spawn offset reads the same scale.
        if (facingLeft)
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        else if (facingRight)
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);

        switch (tacklesState) {
            case AIState.Intro:
                frameTime = 0.3333333f;
                if (isFalling)
                {
                    // The huge frame time keeps a single frame showing while falling.
                    frameTime = 1000000;
                    if (spriteFrame >= spriteCaged.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteCaged[spriteFrame];
                }
                else
                {
                    if (spriteFrame >= spriteCaged.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteCaged[spriteFrame];
                }
                break;
            case AIState.Caged:
                frameTime = 0.16666f;
                if (isFalling)
                {
                    frameTime = 1000000;
                    if (spriteFrame >= spriteFalling.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteFalling[spriteFrame];
                }
                else
                {
                    if (spriteFrame >= spriteCaged.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteCaged[spriteFrame];
                }
                break;
            case AIState.Tantrum:
                if (isFalling)
                {
                    frameTime = 1000000;
                    if (spriteFrame >= spriteFalling.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteFalling[spriteFrame];
                }
                else
                {
                    frameTime = 0.16666f;
                    if (spriteFrame >= spriteIdle.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteIdle[spriteFrame];
                }
                break;
            case AIState.Charging:
                // The frame time drops by 0.028 for each whole second of spin-up: elapsed 0.5 s
                // gives 0.166666 - 0.028 = 0.138666, and elapsed 1.5 s gives 0.110666, so the spin
                // speeds up before Rolling.
                frameTime = 0.1666660f - (0.028f * (Mathf.Floor(Time.time - spinChargeUpStartTime) + 1));
                if (spriteFrame >= spriteRolling.Length)
                    spriteFrame = 0;
                GetComponent<SpriteRenderer>().sprite = spriteRolling[spriteFrame];
                break;
            case AIState.Rolling:
                // Fixed fast frame time for the rolling spin.
                frameTime = 0.0208888f;
                if (spriteFrame >= spriteRolling.Length)
                    spriteFrame = 0;
                GetComponent<SpriteRenderer>().sprite = spriteRolling[spriteFrame];
                break;
            case AIState.Broken:
                if (isStunned)
                {
                    frameTime = 0.3333333f;
                    // At the end of the stun animation, this frame sets no sprite; it wraps the
                    // frame, clears isStunned and stamps attackTimer.
                    if (spriteFrame >= spriteBrokenStunned.Length)
                    {
                        spriteFrame = 0;
                        isStunned = false;
                        attackTimer = Time.time;
                    }
                    else
                        GetComponent<SpriteRenderer>().sprite = spriteBrokenStunned[spriteFrame];
                }
                else if (isRoaring)
                {
                    frameTime = 0.3333333f;
                    // At the end of the roar it wraps to frame 0 and clears isRoaring, then draws
                    // roar frame 0 this one time.
                    if (spriteFrame >= spriteBrokenRoar.Length)
                    {
                        spriteFrame = 0;
                        isRoaring = false;
                    }
                    GetComponent<SpriteRenderer>().sprite = spriteBrokenRoar[spriteFrame];
                }
                else
                {
                frameTime = 0.3333333f;
                    if (spriteFrame >= spriteBroken.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteBroken[spriteFrame];
                }
                break;
            default:
                if (isFalling)
                {
                    frameTime = 1000000;
                    if (spriteFrame >= spriteFalling.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteFalling[spriteFrame];
                }
                else if (isMoving)
                {
                    frameTime = 0.16666f;
                    if (spriteFrame >= spriteRunning.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteRunning[spriteFrame];
                }
                else
                {
                    frameTime = 0.16666f;
                    if (spriteFrame >= spriteIdle.Length)
                        spriteFrame = 0;
                    GetComponent<SpriteRenderer>().sprite = spriteIdle[spriteFrame];
                }
                break;
        }
        if (tacklesState == AIState.Intro)
        {
            Debug.Log(GetComponent<SpriteRenderer>().color);
        }
        else
            GetComponent<SpriteRenderer>().color = new Color(255, 255, 255);

        // Advances at most one frame per call; any leftover time is dropped because currTime
        // resets to 0.
        currTime += addedTime;
        if (currTime >= frameTime)
        {
            currTime = 0;
            spriteFrame++;

            // Caged and Intro roar sounds play each time their animation reaches frame 6.
            if (tacklesState == AIState.Caged && SFXManager.instance && spriteFrame == 6)
            {
                SFXManager.instance.playSound("Mid Roar");
            }
            
            if (tacklesState == AIState.Intro && SFXManager.instance && spriteFrame == 6)
            {
                SFXManager.instance.playSound("Long Roar");
            }
            
            // The spit projectile is fired on roar frame 1 and only if an SFXManager exists, since
            // the sound and the shot share this check.
            if (isRoaring && tacklesState == AIState.Broken && SFXManager.instance && spriteFrame == 1)
            {
                SFXManager.instance.playSound("Tackles Spit");
                Shoot();
            }
            
            if (isStunned && tacklesState == AIState.Broken && SFXManager.instance && spriteFrame == 5)
            {
                SFXManager.instance.playSound("Long Roar");
            }
        }
    }

    /// <summary>
    /// Only heavy hits (dmg above 1) while caged count; every other hit through this path is
    /// ignored.
    /// </summary>
    public override void takeVeggieDamage(int dmg)
    {
        if (tacklesState == AIState.Caged && dmg > 1)
        {
            hits++;

            if (FollowPlayer.instance)
                FollowPlayer.instance.Shake(Vector2.down, 0.5f, 0.25f);

            // With numHits 3, hits 1 and 2 throw off cage bits, and hit 3 spawns the cage pieces,
            // enters Tantrum and saves the Uncaged key.
            if (hits >= numHits)
            {
                foreach (Transform piece in cagePieces)
                    ObjectManager.instance.Spawn2D(piece.name, transform.position);
                
                ChangeState("Tantrum");
                PlayerPrefs.SetInt("Uncaged",1);
            }
            else
            {
                foreach (Transform bit in cageBits)
                    ObjectManager.instance.Spawn2D(bit.name, transform.position);
            }
        }
    }
    /// <summary>
    /// Caged: heavy hits wear down the cage as in takeVeggieDamage. Otherwise a heavy hit makes it
    /// hop in place, knocks Rolling back to Charging, and arms a heavy landing.
    /// </summary>
    public override void takeDamage(int dmg)
    {        
        if (tacklesState == AIState.Caged)
        {
            if (dmg > 1)
            {
                hits++;

                if (FollowPlayer.instance)
                    FollowPlayer.instance.Shake(Vector2.down, 0.5f, 0.25f);

                if (hits >= numHits)
                {
                    foreach (Transform piece in cagePieces)
                        ObjectManager.instance.Spawn2D(piece.name, transform.position);
                    
                    ChangeState("Tantrum");
                    PlayerPrefs.SetInt("Uncaged",1);
                }
                else
                {
                    foreach (Transform bit in cageBits)
                        ObjectManager.instance.Spawn2D(bit.name, transform.position);
                }
            }
        }
        else if (dmg > 1)
        {
            Jump();

            Move("stop");

            if (tacklesState == AIState.Rolling)
                ChangeState("Charging");

            willShake = true;
            wasHit = true;
            if (FollowPlayer.instance)
                FollowPlayer.instance.Shake(Vector2.down, 1f, 0.25f);
        }
        // HP drops only when isInvincible is false; a hit equal to or above the remaining HP sets
        // HP to 0 and calls KillMe.
        if (!isInvincible){
            if (HP > dmg)
                HP -= dmg;
            else
            {
                HP = 0;
                KillMe();
            }
        }
    }

    /// <summary>
    /// Spawns the spit projectile ahead of the mouth, tags it as this object's projectile, and
    /// sends it in the facing direction.
    /// </summary>
    private void Shoot()
    {
        if (facingRight)
        {
            GameObject shot = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + transform.localScale.x / 2 + projectile.localScale.x / 2, transform.position.y + (transform.localScale.y / 2), 0));

            shot.SendMessage("SetSrcTag", tag + " Projectile");
            shot.SendMessage("setGoRight", facingRight);
            shot.SendMessage("setSource", transform);
        }
        else
        {
            // The x offset reads localScale.x, which Render sets to -1 when facing left, so this
            // branch mirrors the spawn point.
            GameObject shot = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + (transform.localScale.x / 2 + projectile.localScale.x * 0.5f), transform.position.y + (transform.localScale.y / 8), 0));

            shot.SendMessage("SetSrcTag", tag + " Projectile");
            shot.SendMessage("setGoRight", facingRight);
            shot.SendMessage("setSource", transform);
            
        }
    }

    /// <summary>
    /// Spawns an axe 1.25 units left of centre. When the player is active, its speed is the
    /// horizontal distance times a random 0.6 to 0.8: a player 10 units away gives a speed of 6 to
    /// 8.
    /// </summary>
    private void Throw()
    {
        GameObject thrownAxe = ObjectManager.instance.Spawn2D(axe.name, new Vector3(transform.position.x - 1.25f, transform.position.y + (transform.localScale.y/4), 0));

        thrownAxe.SendMessage("SetSrcTag", tag);
        thrownAxe.SendMessage("setGoRight", facingRight);
        thrownAxe.SendMessage("setSource", transform);
        if (player.activeSelf)
            thrownAxe.SendMessage("SetSpeed", Mathf.Abs(player.transform.position.x - transform.position.x)*Random.Range(0.6f, 0.8f));

        if (thrownAxe.GetComponent<VegieBehavior>())
        {
            if (player.activeSelf)
                thrownAxe.SendMessage("SetSpeed", Mathf.Abs(player.transform.position.x - transform.position.x)*Random.Range(0.6f, 0.8f));
            thrownAxe.SendMessage("Throw");
        }
    }

    /// <summary>
    /// Maps a state name to tacklesState plus that state's setup; an unmatched name leaves the
    /// state unchanged.
    /// </summary>
    public void ChangeState(string newState)
    {
        switch(newState)
        {
            case ("Caged"):
                tacklesState = AIState.Caged;
                break;

            case ("Charging"):
                // Stamps the spin-up start that Update and Render time against, and sets the hop
                // velocity used while charging.
                tacklesState = AIState.Charging;
                spinChargeUpStartTime = Time.time;
                jumpInitVelocity = 20;
                break;

            case ("Rolling"):
                tacklesState = AIState.Rolling;
                // Hop velocity for the jumps made near the player while rolling.
                jumpInitVelocity = 25;
                break;

            case ("Tantrum"):
                tacklesState = AIState.Tantrum;
                // Starts the first jump cooldown from the moment Tantrum begins.
                jumpTimer = Time.time;
                break;

            case ("Broken"):
                // Enters Broken stunned from frame 0, pinned at x 7.5 and facing left, and
                // scatters the armor pieces from that position.
                tacklesState = AIState.Broken;
                isStunned = true;

                SFXManager.instance.playSound("Tackles Jump");
                SFXManager.instance.playSound("Short Roar");

                spriteFrame = 0;
                Move("stop");

                if (FollowPlayer.instance)
                    FollowPlayer.instance.ShakeY(1f);
                transform.position = new Vector3(7.5f, transform.position.y, transform.position.z);
                foreach (Transform piece in armorPieces)
                {
                    ObjectManager.instance.Spawn2D(piece.name, transform.position);
                }

                facingLeft = true;
                facingRight = false;
                break;
        }
    }

    /// <summary>
    /// Checks for a player in a strip 0.25 units tall just under the feet, spanning 90% of the
    /// hitbox width.
    /// </summary>
    protected bool checkPlayer()
    {
        return Physics2D.OverlapArea(
            new Vector2(transform.position.x + hitboxSize.x*0.45f,
                        transform.position.y - (hitboxSize.y/2)),
            new Vector2(transform.position.x - hitboxSize.x*0.45f,
                        transform.position.y - (hitboxSize.y/2) - 0.25f),           
            1 << LayerMask.NameToLayer("Players"));
    }

    /// <summary>
    /// True when currentEnemy's pivot point lies inside 90% of the hitbox width and the full hitbox
    /// height.
    /// </summary>
    protected bool checkEnemy()
    {
        if(currentEnemy && transform.position.x+hitboxSize.x*0.45f > currentEnemy.transform.position.x
            && transform.position.x-hitboxSize.x*0.45f < currentEnemy.transform.position.x
            && transform.position.y+hitboxSize.y/2 > currentEnemy.transform.position.y
            && transform.position.y-hitboxSize.y/2 < currentEnemy.transform.position.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Knocks the character sideways: speed becomes the size of the force, it is launched upward at
    /// 20, and it moves in the force's sign direction. wasHit keeps Rolling from steering until
    /// landing.
    /// </summary>
    public void GetPunched(float force)
    {
        speed = Mathf.Abs(force);
        jumpVelocity = 20;
        isJumping = true;

        FollowPlayer.instance.ShakeX(force * 0.02f);

        wasHit = true;

        if (force > 0)
        {
            Move("right");
            movingRight = true;
        }
        else
        {
            movingRight = false;
            Move("left");
        }
    }

    /// <summary>
    /// Like GetPunched, but with its own upward velocity, and it arms the heavy landing so touching
    /// down pushes the player and shakes the screen.
    /// </summary>
    public void GetPunchedUpward(float xForce, float yForce)
    {
        speed = Mathf.Abs(xForce);
        jumpVelocity = yForce;
        isJumping = true;

        willShake = true;

        FollowPlayer.instance.ShakeY(yForce * 0.02f);

        wasHit = true;

        if (xForce > 0)
        {
            Move("right");
            movingRight = true;
        }
        else
        {
            movingRight = false;
            Move("left");
        }
    }

    public override void Jump()
    {
        // Jumps only from the ground, using whatever jumpInitVelocity the current state last set.
        if (!isJumping && !isFalling)
        {
            jumpUp = true;
            isJumping = true;

            jumpVelocity = jumpInitVelocity;
            SFXManager.instance.playSound("Tackles Jump");
        }
    }
}
