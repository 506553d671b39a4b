/*
 * Runs an enemy as a chain of flag states advanced once per frame. It first jumps in near x = -11,
 * then punches in place while the player is within tauntDistance. If the player stays farther
 * away, it charges a taunt, throws up to three veggies, keeps throwing while faking, and after a
 * jump triggered by a close player lands into a slide. ReadyVeggie spawns a veggie from the
 * ObjectManager and holds it on the enemy until Throw releases it, and CheckPunch tests a box in
 * front against the player layer. LateUpdate reads the same flags in a fixed priority to pick
 * facing and sprites, falling back to the base animation. Losing the player ends every state,
 * drops any held veggie and sends him right to exit.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class HardcoreJohn : ElectricianBehavior
{
    public bool hasTurned = false;
    public float turnTime = 0.0f;
    public float turnCooldown = 0.5f;

    public float punchForce = 10.0f;
    public float punchDuration = 0.5f;
    public float punchCooldown = 1.0f;
    public float slideDuration = 0.5f;
    public float chargeDuration = 0.333f;
    public float fakeChargeUpDuration = 3.0f;
    /// <summary>
    /// Used both as the time spent far from the player before taunting and as the taunt's length
    /// before throwing starts.
    /// </summary>
    public float tauntChargeUpDuration = 3.0f;
    public float throwChargeUpDuration = 3.0f;

    // Animation variables
    // punching
    public Sprite[] spritePunching;
    // faking
    public Sprite[] spriteFaking;
    public Sprite[] spriteFakingIdle;
    public Sprite[] spriteFakingJumping;
    // sliding
    public Sprite[] spriteSliding;
    // taunting
    public Sprite[] spriteTaunting;
    public Sprite[] spriteTauntingMoving;
    // pending
    public Sprite[] spritePendingIdle;
    public Sprite[] spritePendingMoving;
    // throwing
    public Sprite[] spriteThrowingIdle;
    public Sprite[] spriteThrowingMoving;

    // Movement variables
    public bool isPunching = false, isCharging = false, isFaking = false, isTaunting = false, isSliding = false, isThrowing = false;
    /// <summary>
    /// After entry Update picks speed from these each frame: airborne uses fakeAirSpeed while
    /// faking, else airSpeed; grounded uses slideSpeed, then fakeSpeed, then groundSpeed in that
    /// priority.
    /// </summary>
    public float groundSpeed = 2.0f;
    public float airSpeed = 4.0f;
    public float slideSpeed = 6.0f;
    public float fakeSpeed = 3.0f;
    public float fakeAirSpeed = 4.5f;
    public float punchRestTime = 0.0f;
    /// <summary>
    /// Counts jab cycles while the player is far; after three the jabs stop until the player comes
    /// within tauntDistance, which resets it to 0.
    /// </summary>
    public int punchCount = 0;
    public float followDistance = 4.0f;
    public float waitDistance = 3.0f;
    public float slideTime = 0.0f;
    public float fakeChargeUpTime = 0.0f;
    public float tauntChargeUpTime = 0.0f;
    public float throwChargeUpTime = 0.0f;
    /// <summary>
    /// Each jab cycle is a shortPunchAnimationDuration wait, then the same time showing the punch
    /// sprites; playThrowAnimation is raised by Throw and cleared after throwAnimationDuration.
    /// </summary>
    public bool playShortPunchAnimation = false, playThrowAnimation = false;
    public float shortPunchAnimationDuration = 0.25f;
    public float shortPunchAnimationTime = 0.0f;
    public float throwAnimationDuration = 0.15f;
    public float throwAnimationTime = 0.0f;
    public float tauntDistance = 4.0f;

    // Entering and Exiting
    public bool isEntering = true;
    public float entryJumpSpeed = 4.0f;
    /// <summary>
    /// Marks the escape jump taken when the player came within 3 units; the next grounded frame
    /// with it set ends the current state.
    /// </summary>
    public bool wasJump = false;

    // Projectile variables
    public Transform projectile;
    public Transform[] veggies;
    /// <summary>
    /// Throwing overwrites this with veggieAttackCooldown, and that value stays for later faking
    /// throws.
    /// </summary>
    public float attackCooldown = 5.0f;
    public float attackTime;
    public float attackInterval = 0.5f;
    public float elecballAttackCooldown = 2.0f;
    public bool hasAttacked = false;
    /// <summary>
    /// Throws made in the current throwing state; the third ends throwing and starts faking.
    /// </summary>
    public int attackCount = 0;
    /// <summary>
    /// A readied veggie is held readyDuration seconds before Throw releases it.
    /// </summary>
    public bool veggieReady = false;
    public float readyDuration = 0.25f;
    public float readyTime = 0.0f;
    public float veggieAttackCooldown = 0.5f;
    /// <summary>
    /// The veggie spawned and parented to him but not yet thrown; jumping, losing the player and
    /// Initialize disable and clear it.
    /// </summary>
    public Transform pendingVeggie = null;

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        entrance = GameObject.FindWithTag("Entrance");
        foreach (Transform t in veggies)
        {
            // Registers each veggie name with the ObjectManager; ReadyVeggie later spawns by that
            // same name, so this has to run first.
            ObjectManager.instance.AddNewObject(t.name, "Projectiles", 5, "Projectiles", null);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        Move("right");
        isExiting = false;
        hasTurned = false;
        turnTime = 0.0f;

        playShortPunchAnimation = false;
        playThrowAnimation = false;

        isPunching = false;
        isCharging = false;
        isFaking = false;
        isTaunting = false;
        isSliding = false;
        isThrowing = false;

        veggieReady = false;

        wasJump = false;

        // Entry starts with both invincibility flags set; the y ≤ -4 check at the end of Update
        // clears them.
        isEntering = true;
        isInvincible = true;
        stayInvincible = true;

        attackTime = 0.0f;
        attackCount = 0;

        shortPunchAnimationTime = 0.0f;
        throwAnimationTime = 0.0f;

        speed = groundSpeed;
        Move("right");

        // A veggie still parented from before is disabled, not left attached.
        if (pendingVeggie)
        {
            pendingVeggie.gameObject.SetActive(false);
            pendingVeggie = null;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    void Punch(float force)
    {
        // The caller signs the force by facing; this enemy's enemyID is sent as the killer after
        // it.
        player.SendMessage("GetPunched", force);
        player.SendMessage("setKiller", GetComponent<EnemyBehavior>().enemyID);
    }

    protected override void Update()
    {
        base.Update();

        // During entry only this block sets speed. Within enterDistance of x = -11 he jumps right
        // once at entryJumpSpeed, and on the first grounded frame after that jump entry ends and
        // speed returns to groundSpeed.
        if (isEntering)
        {
            if (Mathf.Abs(-11 - transform.position.x) < enterDistance && !hasJumped)
            {
                Move("right");
                speed = entryJumpSpeed;
                Jump();
                hasJumped = true;
            }
            else if (!isJumping && !isFalling && hasJumped)
            {
                hasJumped = false;
                jumpTime = 0.0f;
                isEntering = false;
                speed = groundSpeed;
            }
            else
            {
                Move("right");
            }
        }
        else
        {
            // Speed is rechosen here every frame after entry, so a speed set anywhere else lasts
            // only until the next frame.
            if (isJumping || isFalling)
            {
                // Air
                if (isFaking)
                {
                    speed = fakeAirSpeed;
                }
                else
                {
                    speed = airSpeed;
                }
            }
            else
            {
                // Ground
                if (isSliding)
                {
                    speed = slideSpeed;
                }
                else if (isFaking)
                {
                    speed = fakeSpeed;
                }
                else
                {
                    speed = groundSpeed;
                }
            }
        }

        // If exiting, keep moving
        if (isExiting)
        {
            if (Mathf.Abs(8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x)
            {
                // Within 0.25 of x = 8.5 or past it, he runs right and keeps jumping while
                // exiting.
                Move("right");
                Jump();
            }
        }

        if (player.activeSelf && !isEntering)
        {
            // The states below run only on the ground; the first true flag among isFaking,
            // isSliding, isThrowing and isTaunting wins, else the default punch and taunt-charge
            // logic runs.
            if (!isFalling && !isJumping)
            {
                if (isFaking)
                {
                    // Within 3 units in x and before the escape jump, he jumps, drops any held
                    // veggie and hides FollowTarget. Back on the ground with wasJump set, faking
                    // turns into a slide.
                    if (Mathf.Abs(player.transform.position.x - transform.position.x) < 3.0f && !wasJump)
                    {
                        Jump();
                        wasJump = true;
                        playThrowAnimation = false;

                        if (pendingVeggie)
                        {
                            pendingVeggie.gameObject.SetActive(false);
                            pendingVeggie = null;
                        }

                        SFXManager.instance.playSound("Punch");
                        FollowTarget.instance.Hide();
                    }
                    else if (wasJump)
                    {
                        isFaking = false;
                        wasJump = false;
                        isSliding = true;

                        if (FollowPlayer.instance)
                        {
                            // The camera shake is skipped when no FollowPlayer instance exists.
                            FollowPlayer.instance.Shake(Vector2.down, 1, 0.25f);
                        }
                    }
                    else
                    {
                        // If the player is to his left, flip facing right
                        if (player.transform.position.x < transform.position.x)
                        {
                            Move("left");
                        }
                        // If the player is to his right, flip facing left
                        else if (player.transform.position.x > transform.position.x)
                        {
                            Move("right");
                        }

                        // Throw cycle: ready a veggie, hold it readyDuration, throw, then wait
                        // attackCooldown; faking has no throw limit. With 0.25 s hold and the 0.5
                        // s cooldown left by throwing, that is about one throw each 0.75 s.
                        if (!hasAttacked)
                        {
                            if (!veggieReady)
                            {
                                pendingVeggie = ReadyVeggie();
                                veggieReady = true;
                            }
                            else if (veggieReady)
                            {
                                readyTime += Time.deltaTime;

                                if (readyTime > readyDuration)
                                {
                                    hasAttacked = true;
                                    attackCount++;

                                    if (pendingVeggie)
                                    {
                                        Throw(pendingVeggie);
                                    }

                                    pendingVeggie = null;
                                    veggieReady = false;
                                    readyTime = 0.0f;
                                }
                            }
                        }
                        else
                        {
                            attackTime += Time.deltaTime;
                            if (attackTime > attackCooldown)
                            {
                                attackTime = 0.0f;
                                hasAttacked = false;
                            }
                        }

                        if (playThrowAnimation)
                        {
                            // Throw raised playThrowAnimation; clearing it after
                            // throwAnimationDuration limits the throw sprites to 0.15 s.
                            throwAnimationTime += Time.deltaTime;

                            if (throwAnimationTime >= throwAnimationDuration)
                            {
                                playThrowAnimation = false;
                                throwAnimationTime = 0.0f;
                            }
                        }
                    }
                }
                else if (isSliding)
                {
                    // Sliding stands still with isInvincible dropped for slideDuration, then
                    // returns to the default state.
                    Move("stop");

                    // Slide and punch around him
                    isInvincible = false;
                    slideTime += Time.deltaTime;

                    if (slideTime >= slideDuration)
                    {
                        slideTime = 0.0f;
                        isSliding = false;
                        speed = groundSpeed;
                        hasTurned = false;
                    }
                }
                else if (isThrowing)
                {
                    Move("stop");
                    // After the third throw attackCount is 3 with hasAttacked still true, so the
                    // next frame takes the final branch. Faking then starts with hasAttacked set,
                    // so its first throw waits a full attackCooldown.
                    attackCooldown = veggieAttackCooldown;

                    // Throw up to 3 veggies
                    if (!hasAttacked && attackCount < 3)
                    {
                        if (!veggieReady)
                        {
                            pendingVeggie = ReadyVeggie();
                            veggieReady = true;
                        }
                        else if (veggieReady)
                        {
                            readyTime += Time.deltaTime;
                            if (readyTime > readyDuration)
                            {
                                hasAttacked = true;
                                attackCount++;
                                if (pendingVeggie)
                                {
                                    Throw(pendingVeggie);
                                }

                                pendingVeggie = null;
                                veggieReady = false;
                                readyTime = 0.0f;
                            }
                        }
                    }
                    else if (attackCount < 3)
                    {
                        attackTime += Time.deltaTime;
                        if (attackTime > attackCooldown)
                        {
                            attackTime = 0.0f;
                            hasAttacked = false;
                        }
                    }
                    else
                    {
                        isThrowing = false;
                        isFaking = true;
                        attackCount = 0;
                        SFXManager.instance.playSound("Punch");
                    }

                    // Same escape as faking: a close player triggers one jump, and landing with
                    // wasJump set ends throwing and faking together, returning to the default
                    // state.
                    if (Mathf.Abs(player.transform.position.x - transform.position.x) < 3.0f && !wasJump)
                    {
                        Jump();
                        wasJump = true;
                        playThrowAnimation = false;

                        if (pendingVeggie)
                        {
                            pendingVeggie.gameObject.SetActive(false);
                            pendingVeggie = null;
                        }

                        FollowTarget.instance.Hide();
                    }
                    else if (wasJump)
                    {
                        if (pendingVeggie)
                        {
                            pendingVeggie.gameObject.SetActive(false);
                            pendingVeggie = null;
                        }

                        isThrowing = false;
                        isFaking = false;
                        wasJump = false;

                        playThrowAnimation = false;
                        attackCount = 0;
                    }

                    // Reset animation
                    if (playThrowAnimation)
                    {
                        throwAnimationTime += Time.deltaTime;

                        if (throwAnimationTime >= throwAnimationDuration)
                        {
                            playThrowAnimation = false;
                            throwAnimationTime = 0.0f;
                        }
                    }
                }
                else if (isTaunting)
                {
                    Move("stop");
                    // The taunt times throwChargeUpTime against tauntChargeUpDuration; at 3 s it
                    // switches to throwing.
                    throwChargeUpTime += Time.deltaTime;

                    if (throwChargeUpTime >= tauntChargeUpDuration)
                    {
                        isTaunting = false;
                        isThrowing = true;
                        throwChargeUpTime = 0.0f;
                    }

                    if (Mathf.Abs(player.transform.position.x - transform.position.x) < 3.0f && !wasJump)
                    {
                        Jump();
                        wasJump = true;
                        playThrowAnimation = false;

                        if (pendingVeggie)
                        {
                            pendingVeggie.gameObject.SetActive(false);
                            pendingVeggie = null;
                        }

                        FollowTarget.instance.Hide();
                    }
                    else if (wasJump)
                    {
                        // Landing after the escape jump ends the taunt without throwing;
                        // throwChargeUpTime keeps its value.
                        isTaunting = false;
                        wasJump = false;
                    }

                }
                else
                {
                    // Default state. Beyond tauntDistance he stands and charges; tauntChargeUpTime
                    // is not reset when the player comes close, so partial charge carries over.
                    if (Mathf.Abs(player.transform.position.x - transform.position.x) > tauntDistance)
                    {
                        // If the player is far, then he will stop and charge up a taunt
                        Move("stop");
                        tauntChargeUpTime += Time.deltaTime;
                        if (tauntChargeUpTime >= tauntChargeUpDuration)
                        {
                            isTaunting = true;
                            tauntChargeUpTime = 0.0f;
                            playShortPunchAnimation = false;
                        }
                        else
                        {
                            // Play punch three times before taunting
                            if (punchCount < 3)
                            {
                                if (playShortPunchAnimation)
                                {
                                    isInvincible = true;
                                    shortPunchAnimationTime += Time.deltaTime;

                                    if (shortPunchAnimationTime >= shortPunchAnimationDuration)
                                    {
                                        punchCount++;
                                        playShortPunchAnimation = false;
                                        shortPunchAnimationTime = 0.0f;
                                    }
                                }
                                else
                                {
                                    isInvincible = true;
                                    stayInvincible = true;
                                    shortPunchAnimationTime += Time.deltaTime;

                                    if (shortPunchAnimationTime >= shortPunchAnimationDuration)
                                    {
                                        SFXManager.instance.playSound("Jab");
                                        isInvincible = true;
                                        playShortPunchAnimation = true;
                                        shortPunchAnimationTime = 0.0f;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // Else stay and punch
                        isInvincible = true;
                        // Close to the player the jab cycle loops with no count, and punchCount
                        // restarts so moving away again gives three fresh jabs.
                        punchCount = 0;

                        // If the player is to his left, flip facing right
                        if (player.transform.position.x < transform.position.x)
                        {
                            Move("left");
                        }
                        // If the player is to his right, flip facing left
                        else if (player.transform.position.x > transform.position.x)
                        {
                            Move("right");
                        }

                        if (playShortPunchAnimation)
                        {
                            isInvincible = true;
                            shortPunchAnimationTime += Time.deltaTime;

                            if (shortPunchAnimationTime >= shortPunchAnimationDuration)
                            {
                                playShortPunchAnimation = false;
                                shortPunchAnimationTime = 0.0f;
                            }
                        }
                        else
                        {
                            isInvincible = true;
                            shortPunchAnimationTime += Time.deltaTime;

                            if (shortPunchAnimationTime >= shortPunchAnimationDuration)
                            {
                                SFXManager.instance.playSound("Jab");
                                isInvincible = true;
                                playShortPunchAnimation = true;
                                shortPunchAnimationTime = 0.0f;
                            }
                        }
                    }
                }
            }

            // Any veggie still held while he is airborne is removed, so one never flies off with
            // him after a jump, and none counts as readied for the next throw.
            if (isJumping || isFalling)
            {
                playThrowAnimation = false;
                if (pendingVeggie)
                {
                    pendingVeggie.gameObject.SetActive(false);
                    pendingVeggie = null;
                }
                veggieReady = false;
                readyTime = 0.0f;
            }
        }
        else if (!player.activeSelf)
        {
            // Losing the player ends every attack state and sends him right; the exit block above
            // takes over near x = 8.5.
            Move("right");
            isExiting = true;
            playShortPunchAnimation = false;
            playThrowAnimation = false;
            isFaking = false;
            isTaunting = false;
            isThrowing = false;
            isSliding = false;

            if (pendingVeggie)
            {
                pendingVeggie.gameObject.SetActive(false);
                pendingVeggie = null;
            }
        }

        // Punching
        if (CheckPunch())
        {
            if (!isFaking && !isSliding)
            {
                // Ordinary punches use force 5; while faking the force keeps its last value.
                punchForce = 5.0f;
            }
            else if (isSliding)
            {
                punchForce = 10.0f;
            }

            // The force is negated when facing left, so its sign follows facing.
            if (facingRight)
            {
                Punch(punchForce);
            }
            else if (facingLeft)
            {
                Punch(-1 * punchForce);
            }
        }

        // Spawning
        if (transform.position.y <= -4.0f)
        {
            isInvincible = false;
            stayInvincible = false;
        }

    }

    /// <summary>
    /// Sprite priority: short punch, throw animation, throwing, taunting, faking, sliding, else
    /// base LateUpdate. Each branch applies facing itself through localScale.x.
    /// </summary>
    protected override void LateUpdate()
    {
        if (playShortPunchAnimation)
        {
            if (facingLeft)
            {
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            }
            else if (facingRight)
            {
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            }

            frameTime = 0.1666666f;

            // spriteFrame is shared between all animations, so each branch wraps it before
            // indexing its own array.
            if (spriteFrame >= spritePunching.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spritePunching[spriteFrame];

            currTime += Time.deltaTime;
            if (currTime >= frameTime)
            {
                currTime = 0.0f;
                spriteFrame++;
            }
        }
        else
        {
            if (playThrowAnimation)
            {
                if (facingLeft)
                {
                    transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                }
                else if (facingRight)
                {
                    transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                }

                if (isMoving)
                {
                    frameTime = 0.1666666f;

                    if (spriteFrame >= spriteThrowingMoving.Length)
                    {
                        spriteFrame = 0;
                    }

                    GetComponent<SpriteRenderer>().sprite = spriteThrowingMoving[spriteFrame];
                }
                else
                {
                    frameTime = 0.1666666f;

                    if (spriteFrame >= spriteThrowingIdle.Length)
                    {
                        spriteFrame = 0;
                    }

                    GetComponent<SpriteRenderer>().sprite = spriteThrowingIdle[spriteFrame];
                }
            }
            else
            {
                if (isThrowing)
                {
                    if (facingLeft)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                    }
                    else if (facingRight)
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                    }

                    // While a veggie is held, the pending sprites replace the throwing or taunting
                    // ones.
                    if (pendingVeggie)
                    {
                        if (isMoving)
                        {
                            frameTime = 0.0833333f;

                            if (spriteFrame >= spritePendingMoving.Length)
                            {
                                spriteFrame = 0;
                            }

                            GetComponent<SpriteRenderer>().sprite = spritePendingMoving[spriteFrame];
                        }
                        else
                        {
                            frameTime = 0.1666666f;

                            if (spriteFrame >= spritePendingIdle.Length)
                            {
                                spriteFrame = 0;
                            }

                            GetComponent<SpriteRenderer>().sprite = spritePendingIdle[spriteFrame];
                        }
                    }
                    else if (isMoving)
                    {
                        frameTime = 0.0833333f;

                        if (spriteFrame >= spriteTauntingMoving.Length)
                        {
                            spriteFrame = 0;
                        }

                        GetComponent<SpriteRenderer>().sprite = spriteTauntingMoving[spriteFrame];
                    }
                    else
                    {
                        frameTime = 0.1666666f;

                        if (spriteFrame >= spriteTaunting.Length)
                        {
                            spriteFrame = 0;
                        }

                        GetComponent<SpriteRenderer>().sprite = spriteTaunting[spriteFrame];
                    }

                    currTime += Time.deltaTime;
                    if (currTime >= frameTime)
                    {
                        currTime = 0.0f;
                        spriteFrame++;
                    }
                }
                else if (isTaunting)
                {
                    if (facingLeft)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                    }
                    else if (facingRight)
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                    }

                    frameTime = 0.1666666f;

                    if (spriteFrame >= spriteTaunting.Length)
                    {
                        spriteFrame = 0;
                    }

                    GetComponent<SpriteRenderer>().sprite = spriteTaunting[spriteFrame];

                    currTime += Time.deltaTime;
                    if (currTime >= frameTime)
                    {
                        currTime = 0.0f;
                        spriteFrame++;
                    }
                }
                else if (isFaking)
                {
                    if (facingLeft)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                    }
                    else if (facingRight)
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                    }

                    if (pendingVeggie)
                    {
                        if (isMoving)
                        {
                            frameTime = 0.1666666f;

                            if (spriteFrame >= spritePendingMoving.Length)
                            {
                                spriteFrame = 0;
                            }

                            GetComponent<SpriteRenderer>().sprite = spritePendingMoving[spriteFrame];
                        }
                        else
                        {
                            frameTime = 0.1666666f;

                            if (spriteFrame >= spritePendingIdle.Length)
                            {
                                spriteFrame = 0;
                            }

                            GetComponent<SpriteRenderer>().sprite = spritePendingIdle[spriteFrame];
                        }
                    }
                    else if (isFalling || isJumping)
                    {
                        // A frameTime of 1,000,000 s keeps the current frame, giving a still pose
                        // for the faking jump, faking idle and slide.
                        frameTime = 1000000.0f;

                        if (spriteFrame >= spriteFakingJumping.Length)
                        {
                            spriteFrame = 0;
                        }

                        GetComponent<SpriteRenderer>().sprite = spriteFakingJumping[spriteFrame];
                    }
                    else
                    {
                        if (isMoving)
                        {
                            frameTime = 0.1666666f;

                            if (spriteFrame >= spriteTauntingMoving.Length)
                            {
                                spriteFrame = 0;
                            }

                            GetComponent<SpriteRenderer>().sprite = spriteTauntingMoving[spriteFrame];
                        }
                        else
                        {
                            frameTime = 1000000.0f;

                            if (spriteFrame >= spriteTaunting.Length)
                            {
                                spriteFrame = 0;
                            }

                            GetComponent<SpriteRenderer>().sprite = spriteTaunting[spriteFrame];
                        }
                    }

                    currTime += Time.deltaTime;
                    if (currTime >= frameTime)
                    {
                        currTime = 0.0f;
                        spriteFrame++;
                    }
                }
                else if (isSliding)
                {
                    if (facingLeft)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                    }
                    else if (facingRight)
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                    }

                    frameTime = 1000000.0f;

                    if (spriteFrame >= spriteSliding.Length)
                    {
                        spriteFrame = 0;
                    }

                    GetComponent<SpriteRenderer>().sprite = spriteSliding[spriteFrame];

                    currTime += Time.deltaTime;
                    if (currTime >= frameTime)
                    {
                        currTime = 0.0f;
                        spriteFrame++;
                    }
                }
                else
                {
                    base.LateUpdate();
                }
            }
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// Tests a box in front, spanning 0.5 to 1 times hitboxSize.x from the centre and hitboxSize.y
    /// tall, against the Players layer; any collider found counts as a hit. Example: hitboxSize (1,
    /// 2) facing right at (0, 0) checks x 0.5 to 1, y -1 to 1. While sliding it returns false.
    /// </summary>
    bool CheckPunch()
    {
        bool playerHit = false;

        if (isSliding)
        {
            // Sliding check
            return false;
        }

        if (facingRight)
        {
            // Context to the right
            playerHit = (Physics2D.OverlapArea(
                    new Vector2(transform.position.x + hitboxSize.x, transform.position.y + hitboxSize.y / 2),
                    new Vector2(transform.position.x + hitboxSize.x * 0.5f, transform.position.y - hitboxSize.y / 2),
                    1 << LayerMask.NameToLayer("Players")));
        }
        else
        {
            // Context to the left
            playerHit = (Physics2D.OverlapArea(
                    new Vector2(transform.position.x - hitboxSize.x, transform.position.y + hitboxSize.y / 2),
                    new Vector2(transform.position.x - hitboxSize.x * 0.5f, transform.position.y - hitboxSize.y / 2),
                    1 << LayerMask.NameToLayer("Players")));
        }

        return playerHit;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so any veggie index can be picked.
    /// Parenting without keeping world position makes (-0.5, 1) his local offset, and the veggie is
    /// told its origin, tag, direction and source.
    /// </summary>
    Transform ReadyVeggie()
    {
        FollowTarget.instance.Target();
        Transform projectile = ObjectManager.instance.Spawn2D(veggies[Random.Range(0, veggies.Length)].name, new Vector2(-0.5f, 1.0f)).transform;
        projectile.SetParent(transform, false);
        projectile.SendMessage("SetOrigLocalPos", new Vector3(-0.5f, 1.0f, 0.0f));
        projectile.SendMessage("SetSrcTag", tag);
        projectile.SendMessage("setGoRight", facingRight);
        projectile.SendMessage("setSource", transform);

        if (player.activeSelf)
        {
            // Speed is 0.6 to 0.8 times the horizontal gap: a 5-unit gap gives 3 to 4. With no
            // active player no speed is sent.
            projectile.SendMessage("SetSpeed", Mathf.Abs(player.transform.position.x - transform.position.x) * Random.Range(0.6f, 0.8f));
        }

        return projectile;
    }

    /// <summary>
    /// Detaches the held veggie keeping its world position, sends Throw only if it has a
    /// VegieBehavior, starts the throw animation, and locks and stops FollowTarget.
    /// </summary>
    void Throw(Transform projectile)
    {
        SFXManager.instance.playSound("Jab");
        projectile.SetParent(null, true);
        if (projectile.GetComponent<VegieBehavior>())
        {
            projectile.SendMessage("Throw");
        }

        playThrowAnimation = true;

        FollowTarget.instance.LockIn();
        FollowTarget.instance.Stop();
    }
}
