/*
 * Drives a harder variant of the boss that resets itself through Initialize and takes its
 * projectiles from ObjectManager. It enters from the right and then moves through Jumping, Resting
 * and Balling. Each jump that rises past y=10 hovers at y=15 over the player for trackDuration and
 * then dives, while FollowTarget.instance is told Target, Warning, LockIn, Stop and Hide at each
 * stage. Resting runs away from the player for restDuration, and Balling runs to a side edge and
 * fires whenever its cooldown allows until attackCount reaches totalAttacks. If the player object
 * goes inactive, the boss switches to Exiting and heads left.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class HardcorePierre : ElectricianBehavior
{
    public float turnTime = 0f;
    public bool hasTurned = false;
    public float turnCooldown = 0.5f;
    public float attackTime = 0f;
    /// <summary>
    /// Seconds of time spent at an edge before the next shot in Balling. attackTime only
    /// accumulates while the boss is at an edge.
    /// </summary>
    public float attackCooldown = 5f;
    public bool hasAttacked = false;
    public int attackCount = 0;
    public float attackInterval = 0.5f;
    public Sprite[] spriteAttacking;
    public float attackAnimationTime = 0f;
    public float attackAnimationDuration = 0.15f;
    public bool playAttackAnimation = false;
    /// <summary>
    /// Shots before Balling hands over to Jumping. Initialize draws 3 or 4, and each switch to
    /// Resting sets Random.Range(2, 3), which with integer bounds is always 2.
    /// </summary>
    public int totalAttacks = 3;
    public int jumpCount = 0;
    /// <summary>
    /// Entering from Entering or Balling sets this to 1 before Jumping reads it, so each Jumping
    /// phase makes one jump. Initialize's draw of 1 to 3 is overwritten before use.
    /// </summary>
    public int totalJumps = 2;
    public Transform projectile;
    public bool hasEntered = false;
    protected enum AIState { Balling, Jumping, Entering, Exiting, Resting };
    protected AIState jeanState = AIState.Entering;
    public bool hasTeleported = false;
    public bool isTeleporting = false;
    private float trackTime = -1f;
    public float trackDuration = 2f;
    private bool trackSoundPlayed = false;
    /// <summary>
    /// Marks that the current fall is a dive, so the landing calls the shake once.
    /// </summary>
    private bool wasSuperJump = false;
    [HideInInspector]
    public GameObject otherExit;
    public int randomizer;
    public float colorChangeTime = 0.1f;
    public float colorChangeTimer;
    public int colorCounter;
    /// <summary>
    /// Seconds spent Resting before the boss moves on to Balling.
    /// </summary>
    public float restDuration = 1f;
    private float restTimer;

    /// <summary>
    /// Finds the exit and entrance objects by tag. It also registers the projectile with
    /// ObjectManager under the prefab's name, which is the key Shoot later passes to Spawn2D.
    /// ObjectManager.instance must already exist here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        otherExit = GameObject.FindWithTag("Exit");
        exit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("RightEntrance");

        ObjectManager.instance.AddNewObject(projectile.name, "Projectiles", 10, "Projectiles", null);   
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// After the base class's own reset, this returns the state to Entering and clears every
    /// counter, flag and timer used by the states below. It also draws totalAttacks as 3 or 4 and
    /// totalJumps as 1 to 3.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        jeanState = AIState.Entering;
        Move("left");
        totalAttacks = Random.Range(3, 5);
        totalJumps = Random.Range(1, 4);
        isExiting = false;
        hasTurned = false;
        hasTeleported = false;
        isTeleporting = false;
        hasEntered = false;
        trackSoundPlayed = false;
        turnTime = 0f;
        attackTime = 0f;
        attackCount = 0;
        jumpCount = 0;
        attackAnimationTime = 0f;
        playAttackAnimation = false;
    }

    protected override void Update()
    {
        // The base class's per-frame logic runs before the states below read isFalling, isJumping
        // and hasJumped.
        base.Update();

        //run off for exit
        if (isExiting)
        {
            // While exiting, reaching or passing x=-8.5 makes the boss move left and jump.
            if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f || -8.5f > transform.position.x)
            {
                Move("left");
                Jump();
            }
        }

        // On the ground and away from walls, motion stops unless a state calls Move later this
        // frame.
        if (!isFalling && !isJumping && bumpingWall == 0)
        {
            Move("stop");
        }
        else
        {
            isInvincible = false;
        }

        switch (jeanState)
        {
            //High traveling speed, as well as projectiles
            case AIState.Balling:
                {
                    speed = 8f;
                    // At either edge (within 0.25 of x=±8.5), the boss stops and turns to face the
                    // other edge.
                    if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f || Mathf.Abs(8.5f - transform.position.x) < 0.25f)
                    {
                        if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f)
                        {
                            Move("stop");
                            facingRight = true;
                            facingLeft = false;
                        }
                        else if (Mathf.Abs(8.5f - transform.position.x) < 0.25f)
                        {
                            Move("stop");
                            facingRight = false;
                            facingLeft = true;
                        }

                        // The first frame at an edge with hasAttacked clear fires a shot. After
                        // that, attackTime must pass attackCooldown (5 s) at edges before the next
                        // shot. Example: with totalAttacks 3, three shots need at least two full
                        // cooldowns spent at edges.
                        if (hasAttacked)
                        {
                            attackTime += Time.deltaTime;
                            if (attackTime > attackCooldown)
                            {
                                attackTime = 0f;
                                hasAttacked = false;
                            }
                        }
                        else
                        {
                            Shoot();
                            hasAttacked = true;
                            attackCount++;
                        }

                        // The handoff waits until attackCount reaches totalAttacks while the boss
                        // is falling and not jumping. It then starts Jumping with one jump at a
                        // launch velocity of 40.
                        if (attackCount >= totalAttacks && isFalling && !isJumping)
                        {
                            jeanState = AIState.Jumping;
                            jumpInitVelocity = 40f;
                            attackCount = 0;
                            totalJumps = 1;
                        }

                        // Still at an edge after the checks above, the boss calls Jump on every
                        // such frame.
                        if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f || Mathf.Abs(8.5f - transform.position.x) < 0.25f)
                        {
                            Jump();
                        }
                    }
                    else
                    {
                        // Off the edges, the boss runs away from the player's side. A player at
                        // the same x counts as being to the right, so the boss moves left.
                        if (player.activeSelf)
                        {
                            if (player.transform.position.x < transform.position.x)
                            {
                                //player is to left
                                Move("right");
                            }
                            else
                            {
                                //player is to right
                                Move("left");
                            }
                        }
                    }

                    break;
                }
            //AI will jump towards player, as well as teleport
            case AIState.Jumping:
                {
                    speed = 4f;
                    if (hasTurned)
                    {
                        turnTime += Time.deltaTime;

                        if (turnTime > turnCooldown)
                        {
                            turnTime = 0f;
                        }
                    }

                    // Landing after a dive calls FollowPlayer.instance.Shake once with a downward
                    // direction, then clears wasSuperJump.
                    if (!isFalling && !isJumping && wasSuperJump)
                    {
                        if (FollowPlayer.instance)
                        {
                            FollowPlayer.instance.Shake(Vector2.down, 1f, 0.25f);
                        }
                        wasSuperJump = false;
                    }

                    if (!hasJumped && player.activeSelf)
                    {

                        // With its jumps used up, the boss switches to Resting and timestamps
                        // restTimer. It also lowers the launch velocity to 25, sets totalAttacks
                        // for the next Balling, and hides FollowTarget.instance.
                        if (jumpCount >= totalJumps)
                        {
                            hasTeleported = false;
                            hasTurned = false;
                            jumpCount = 0;
                            jeanState = AIState.Resting;
                            restTimer = Time.time;
                            jumpInitVelocity = 25f;
                            totalAttacks = Random.Range(2, 3);
                            FollowTarget.instance.Hide();
                        }
                        else if (!isFalling && !isJumping)
                        {
                            // Jump may not start a jump, so the bookkeeping below runs only when
                            // isJumping became true.
                            Jump();

                            if (isJumping)
                            {
                                if (SFXManager.instance)
                                {
                                    SFXManager.instance.playSound("High Jump");
                                }
                                hasTeleported = false;
                                hasTurned = false;
                                hasJumped = true;
                                jumpCooldown = Random.Range(0.5f, 0.75f);
                                jumpCount++;
                            }

                            if (facingRight)
                            {
                                Move("stop");
                            }
                            else if (facingLeft)
                            {
                                Move("stop");
                            }

                        }
                    }

                    if (isFalling || isJumping)
                    {
                        //tracking above player
                        if (transform.position.y >= 10 && !hasTeleported)
                        {

                            //teleport when above player
                            if (player.activeSelf)
                            {
                                TeleportAbovePlayer();
                            }

                            isTeleporting = true;
                            Move("stop");
                            hasTeleported = true;
                            trackTime = Time.time;

                            FollowTarget.instance.Target();
                        }
                        else if (hasTeleported)
                        {
                            // After 2 s, the boss dives at -0.75 × jumpInitVelocity (-30 when that
                            // is 40) and sets wasSuperJump for the landing shake.
                            if (trackTime + trackDuration <= Time.time && isTeleporting)
                            {
                                isTeleporting = false;
                                trackSoundPlayed = false;
                                wasSuperJump = true;
                                jumpVelocity = (-jumpInitVelocity) * 0.75f;

                                if (SFXManager.instance)
                                {
                                    SFXManager.instance.playSound("Drop");
                                }

                                FollowTarget.instance.Stop();
                            }
                            else if (isTeleporting)
                            {
                                // Timeline after the lock: from 0.75 s, FollowTarget gets Warning
                                // every frame. At 1.5 s, Beeps plays and LockIn is called once. At
                                // 2 s the dive starts, and the boss re-centres over the player's x
                                // throughout.
                                if ((trackTime + 1.5f <= Time.time) && !trackSoundPlayed)
                                {
                                    if (SFXManager.instance)
                                    {
                                        SFXManager.instance.playSound("Beeps");
                                    }
                                    trackSoundPlayed = true;

                                    FollowTarget.instance.LockIn();
                                }
                                else if ((trackTime + 0.75f <= Time.time) && !trackSoundPlayed)
                                {
                                    FollowTarget.instance.Warning();
                                }

                                if (player.activeSelf)
                                {
                                    TeleportAbovePlayer();
                                }

                            }
                                                    
                        }
                    }

                    if (player.activeSelf)
                    {
                        // This uses the same ground spacing as the hops: beyond 3 units the boss
                        // walks toward the player, between 2.5 and 3 it stops, and inside 2.5 it
                        // walks away.
                        if (!isFalling && !isJumping)
                        {
                            hasTeleported = false;
                            hasTurned = false;


                            if (Mathf.Abs(player.transform.position.x - transform.position.x) > 3)
                            {
                                if (player.transform.position.x < transform.position.x)
                                {
                                    Move("left");
                                }
                                else if (player.transform.position.x > transform.position.x)
                                {

                                    Move("right");
                                }
                            }
                            else if (Mathf.Abs(player.transform.position.x - transform.position.x) > 2.5f)
                            {
                                if (player.transform.position.x < transform.position.x)
                                {
                                    Move("stop");
                                }
                                else if (player.transform.position.x > transform.position.x)
                                {
                                    Move("stop");
                                }

                            }
                            else if (player.transform.position.x < transform.position.x)
                            {
                                Move("right");
                            }
                            else if (player.transform.position.x > transform.position.x)
                            {
                                Move("left");
                            }
                        }
                    }


                    break;
                }
            //Jean runs towards the entrance, and jumps off the screen
            case AIState.Entering:
                {
                    // Near x=11, the boss hops left once; landing then starts Jumping with one
                    // jump at a launch velocity of 40.
                    if (Mathf.Abs(11f - transform.position.x) < enterDistance && !hasJumped)
                    {
                        Move("left");
                        Jump();

                        hasJumped = true;
                    }
                    else if (!isJumping && !isFalling && hasJumped)
                    {
                        hasJumped = false;
                        jumpTime = 0;
                        totalJumps = 1;
                        jeanState = AIState.Jumping;
                        jumpInitVelocity = 40f;
                    }

                    if (Mathf.Abs(8.5f - transform.position.x) < 0.25f)
                    {
                        Move("stop");
                        facingRight = false;
                        facingLeft = true;
                    }
                    else
                    {
                        Move("left");
                    }

                    break;
                }
            // Uses the same edge stop and flee movement as Balling, but at half of Balling's speed
            // and without shots or jumps. Once restDuration has passed since restTimer, the boss
            // moves on to Balling.
            case AIState.Resting:
                {
                    speed = 4f;
                    if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f || Mathf.Abs(8.5f - transform.position.x) < 0.25f)
                    {
                        if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f)
                        {
                            Move("stop");
                            facingRight = true;
                            facingLeft = false;
                        }
                        else if (Mathf.Abs(8.5f - transform.position.x) < 0.25f)
                        {
                            Move("stop");
                            facingRight = false;
                            facingLeft = true;
                        }

                    }
                    else
                    {
                        if (player.activeSelf)
                        {
                            if (player.transform.position.x < transform.position.x)
                            {
                                //player is to left
                                Move("right");
                            }
                            else
                            {
                                //player is to right
                                Move("left");
                            }
                        }
                    }

                    if (restTimer + restDuration <= Time.time)
                    {
                        jeanState = AIState.Balling;
                    }
                    break;
                }
        }

        // Checked after the state machine on every frame. An inactive player forces leftward
        // movement, sets isExiting and sets Exiting, which no case in the switch matches.
        if (!player.activeSelf)
        {
            Move("left");
            isExiting = true;
            jeanState = AIState.Exiting;
        }

        if (playAttackAnimation)
        {
            attackAnimationTime += Time.deltaTime;
            if (attackAnimationTime >= attackAnimationDuration)
            {
                playAttackAnimation = false;
                attackAnimationTime = 0;
            }
        }
    }

    protected override void LateUpdate()
    {
        // Resting shows plain white instead of the tint cycle. The cycle's timer and counter keep
        // their values while Resting lasts.
        if (jeanState != AIState.Resting)
        {
            colorChangeTimer += Time.deltaTime;
            if (colorChangeTimer >= colorChangeTime)
            {
                colorChangeTimer = 0;
                colorCounter++;

                switch (colorCounter)
                {
                    case 1:
                        {
                            // The Color components are floats in the 0..1 range, so 255 saturates to
                            // full channel strength; 128 is given as 128/255.
                            GetComponent<SpriteRenderer>().color = new Color(0, 255, 0);

                            break;
                        }
                    case 2:
                        {
                            GetComponent<SpriteRenderer>().color = new Color(128f / 255f, 255, 0);

                            break;
                        }
                    case 3:
                        {
                            GetComponent<SpriteRenderer>().color = new Color(255, 255, 0);

                            break;
                        }
                    case 4:
                        {
                            GetComponent<SpriteRenderer>().color = new Color(255, 128f / 255f, 0);

                            break;
                        }
                    default:
                        {
                            colorCounter = 0;

                            break;
                        }
                }
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().color = new Color(255, 255, 255);
        }

        // During the attack pose, the x scale follows facing and the attack sprite replaces the
        // base animation, wrapping spriteFrame past the end of spriteAttacking.
        if (playAttackAnimation)
        {
            if (facingLeft)
            {
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            }
            else if (facingRight)
            {
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            }

            frameTime = 1000000;
            if (spriteFrame >= spriteAttacking.Length)
            {
                spriteFrame = 0;
            }
            GetComponent<SpriteRenderer>().sprite = spriteAttacking[spriteFrame];
        }
        else
        {
            base.LateUpdate();
        }
    }

    /// <summary>
    /// Places the boss at the player's x, at y=15 and z=0.
    /// </summary>
    private void TeleportAbovePlayer()
    {
        transform.position = new Vector3(player.transform.position.x, 15f, 0f);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// Takes a projectile from ObjectManager by the prefab name registered in Awake, using the same
    /// side offset from localScale.x. It then sends the projectile the boss's tag, direction and
    /// transform.
    /// </summary>
    private void Shoot()
    {
        if (facingRight)
        {
            Transform newProjectile = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + transform.localScale.x / 2f + projectile.localScale.x / 2f, transform.position.y, 0f)).transform;
            newProjectile.SendMessage("SetSrcTag", tag);
            newProjectile.SendMessage("setGoRight", facingRight);
            newProjectile.SendMessage("setSource", transform);
        }
        else
        {
            Transform newProjectile = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + transform.localScale.x / 2f - projectile.localScale.x / 2f, transform.position.y, 0f)).transform;
            newProjectile.SendMessage("SetSrcTag", tag);
            newProjectile.SendMessage("setGoRight", facingRight);
            newProjectile.SendMessage("setSource", transform);
        }

        playAttackAnimation = true;
    }

    public override void KillMe()
    {
        base.KillMe();
    }
}
