/*
 * Drives a boss enemy built on ElectricianBehavior as a per-frame state machine kept in jeanState.
 * In Jumping it hops toward the player. Once a hop rises past y=10, it hovers at y=15 over the
 * Tackles.instance object until Tackles nears the right edge while moving right, and then dives.
 * Touching Tackles while airborne breaks it and switches to Balling, where the boss bounces back
 * to x=-8.5, faces right and fires bursts of projectiles with cooldowns between them. Update sets
 * movement, speed and flags, while LateUpdate tints the sprite and swaps in the attack sprite
 * while one plays. Global Time.timeScale is slowed for the dive and set back to 1 in Balling.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class FinalPierre : ElectricianBehavior
{
    /// <summary>
    /// While hasTurned is set, turnTime accumulates and wraps to 0 once it passes turnCooldown.
    /// hasTurned itself is cleared when a new jump starts and on landing, not by this timer.
    /// </summary>
    public float turnTime = 0f;
    public bool hasTurned = false;
    public float turnCooldown = 0.5f;
    public float attackTime = 0f;
    /// <summary>
    /// Starts at 0.25 against an attackInterval of 0.5, so the first shot of the first burst comes
    /// after 0.25 s of grounded time. Each shot and each airborne frame resets it to 0, so a shot
    /// after either waits the full 0.5 s.
    /// </summary>
    public float attackIntervalTime = 0.25f;
    /// <summary>
    /// Seconds Balling waits after a finished burst, or after finding Tackles stunned, before
    /// attackCount is cleared and a new burst can begin.
    /// </summary>
    public float attackCooldown = 5f;
    public bool hasAttacked = false;
    public int attackCount = 0;
    public int numAttacks = 5;
    public float attackInterval = 0.5f;
    public Sprite[] spriteAttacking;
    public float attackAnimationTime = 0f;
    public float attackAnimationDuration = 0.15f;
    public bool playAttackAnimation = false;
    /// <summary>
    /// Shots per burst in Balling. When attackCount reaches this number, hasAttacked is set and the
    /// cooldown starts.
    /// </summary>
    public int totalAttacks = 3;
    public int jumpCount = 0;
    /// <summary>
    /// Start replaces this with Random.Range(1, 4), an integer draw of 1, 2 or 3. Entering sets it
    /// to 1.
    /// </summary>
    public int totalJumps = 2;
    public Transform projectile;
    public bool hasEntered = false;
    protected enum AIState { Balling, Jumping, Entering, Exiting };
    protected AIState jeanState = AIState.Jumping;
    public bool hasTeleported = false;
    public bool isTeleporting = false;
    /// <summary>
    /// Time.time at the moment the hover over Tackles locks in. Both the Beeps sound and the dive
    /// are timed from this value.
    /// </summary>
    private float trackTime = -1f;
    public float trackDuration = 2f;
    private bool trackSoundPlayed = false;
    [HideInInspector]
    public GameObject otherExit;
    public int randomizer;
    /// <summary>
    /// Seconds between tint steps in LateUpdate.
    /// </summary>
    public float colorChangeTime = 0.1f;
    public float colorChangeTimer;
    public int colorCounter;
    public bool hasSlammed = true;

    /// <summary>
    /// Before the first frame, this looks up the exit and entrance objects by tag and starts the
    /// boss walking left. It also sets jumpInitVelocity to 40 for the opening high jumps; a slam or
    /// a switch to Balling later lowers it to 25.
    /// </summary>
    private void Start()
    {
        base.Start();

        otherExit = GameObject.FindWithTag("Exit");
        exit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("RightEntrance");

        Move("left");
        totalJumps = Random.Range(1, 4);
        jumpInitVelocity = 40f;
        isExiting = false;
    }

    private void Update()
    {
        // The base class's per-frame logic runs before the state machine below reads isFalling,
        // isJumping, hasJumped and the other shared flags.
        base.Update();
                        

        //run off for exit
        if (isExiting)
        {
            // While exiting, reaching x=-8.5 (within 0.25) or anywhere left of it makes the boss
            // move left and call Jump on each such frame.
            if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f || -8.5f > transform.position.x)
            {
                Move("left");
                Jump();
            }
        }

        // On the ground and away from walls, horizontal motion stops unless a state branch below
        // calls Move again this frame. Any airborne or wall-contact frame clears isInvincible.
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
                    isInvincible = false;

                    // CheckTacklesProjectiles scans 3 units to the right, which is the way the
                    // boss faces at x=-8.5 in this state. A projectile found there on the
                    // TacklesProjectiles layer makes it jump.
                    if (CheckTacklesProjectiles())
                    {
                        Jump();
                    }

                    // Away from x=-8.5 the speed is 5.5. When the bounce after a slam lifts the
                    // boss to y>=10, it is snapped to x=-8.5, turned right, and Time.timeScale is
                    // set back to 1 from the 0.33 used for the dive.
                    if (!(Mathf.Abs(-8.5f - transform.position.x) < 0.25f))
                    {
                        speed = 5.5f;
                        if (transform.position.y >= 10f)
                        {
                            Time.timeScale = 1f;
                            transform.position = new Vector3(-8.5f, transform.position.y, transform.position.z);

                            facingLeft = false;
                            facingRight = true;
                        }
                    }
                    else
                    {
                        // Bursts only happen at x=-8.5 (within 0.25) and below y=5.
                        if (transform.position.y < 5f)
                        {
                            if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f)
                            {
                                Move("stop");
                                facingLeft = false;
                                facingRight = true;

                                // While grounded, the boss fires totalAttacks shots attackInterval
                                // apart and then waits attackCooldown. With the defaults, shots
                                // land at about 0.25, 0.75 and 1.25 s. On the next frame
                                // attackCount 3 >= 3 sets hasAttacked, and after 5 s the counters
                                // clear for a new burst.
                                if (!isFalling && !isJumping)
                                {
                                    if (hasAttacked)
                                    {
                                        attackTime += Time.deltaTime;
                                        if (attackTime > attackCooldown)
                                        {
                                            attackTime = 0f;
                                            hasAttacked = false;
                                            attackCount = 0;
                                        }
                                    }
                                    else
                                    {
                                        if (attackCount >= totalAttacks)
                                        {
                                            hasAttacked = true;
                                        }
                                        else
                                        {
                                            // Without Tackles.instance no shot is fired and the
                                            // counters do not advance.
                                            if (Tackles.instance)
                                            {
                                                if (!Tackles.instance.isStunned)
                                                {
                                                    attackIntervalTime += Time.deltaTime;
                                                    if (attackIntervalTime >= attackInterval)
                                                    {
                                                        Shoot();
                                                        attackCount++;
                                                        attackIntervalTime = 0f;
                                                    }
                                                }
                                                else
                                                {
                                                    // A stunned Tackles ends the burst early and starts
                                                    // the cooldown.
                                                    hasAttacked = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Any airborne frame here throws away the partial burst and
                                    // the cooldown, so the next landing starts a fresh burst.
                                    hasAttacked = false;
                                    attackCount = 0;
                                    attackTime = 0f;
                                    attackIntervalTime = 0f;
                                }
                            }
                        }
                    }

                    break;
                }
            //AI will jump towards player, as well as teleport
            case AIState.Jumping:
                {
                    speed = 4.75f;
                    if (hasTurned)
                    {
                        turnTime += Time.deltaTime;

                        if (turnTime > turnCooldown)
                        {
                            turnTime = 0f;
                        }
                    }

                    // A new hop is tried only while hasJumped is clear and a player exists. Once
                    // jumpCount reaches totalJumps, the boss switches to Balling with a lower
                    // launch velocity of 25 instead of jumping.
                    if (!hasJumped && player)
                    {

                        if (jumpCount >= totalJumps)
                        {
                            hasTeleported = false;
                            hasTurned = false;
                            jumpCount = 0;
                            jeanState = AIState.Balling;

                            jumpInitVelocity = 25f;
                        }
                        else if (!isFalling && !isJumping)
                        {
                            // Jump may not start a jump, so the bookkeeping below runs only if
                            // isJumping became true. As a result, jumpCount counts only jumps that
                            // actually started.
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
                                // This is the float overload of Random.Range, so the cooldown can
                                // be any value from 0.5 to 0.75 s.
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
                        // On contact with Tackles while airborne, Tackles is broken and the boss
                        // rebounds with the current jumpInitVelocity (40 on the first pass).
                        // jumpInitVelocity is then lowered to 25 and Balling takes over. Balling
                        // snaps the boss to x=-8.5 if this rebound carries it to y>=10.
                        if (CheckTackles())
                        {
                            isInvincible = true;
                            CrushTackles();
                            jumpVelocity = jumpInitVelocity;
                            jumpInitVelocity = 25f;
                            hasSlammed = true;

                            jeanState = AIState.Balling;
                        }

                        //tracking above Tackles
                        if (transform.position.y >= 10 && !hasTeleported)
                        {
                            if (Tackles.instance)
                            {
                                TeleportAboveTackles();
                            }

                            if (Tackles.instance && Mathf.Abs(Tackles.instance.transform.position.x - 8.5f) <= 0.15f && Tackles.instance.movingRight)
                            {
                                isTeleporting = true;
                                Move("stop");
                                hasTeleported = true;
                                trackTime = Time.time;
                            }
                        }
                        else if (hasTeleported)
                        {
                            // After trackDuration (2 s), the boss dives downward at 0.75 of
                            // jumpInitVelocity, for example -30 when that is 40. Time.timeScale
                            // 0.33 then runs the game at a third of normal speed.
                            if (trackTime + trackDuration <= Time.time && isTeleporting)
                            {
                                isTeleporting = false;
                                trackSoundPlayed = false;
                                jumpVelocity = (-jumpInitVelocity) * 0.75f;

                                if (SFXManager.instance)
                                {
                                    SFXManager.instance.playSound("Drop");
                                }

                                Time.timeScale = 0.33f;
                            }
                            else if (isTeleporting)
                            {
                                // Between lock and dive, the boss keeps re-centring on Tackles at
                                // y=15. Beeps plays once, 1.5 s after the lock, which is 0.5 s
                                // before the drop with the default trackDuration.
                                if ((trackTime + 1.5f <= Time.time) && !trackSoundPlayed)
                                {
                                    if (SFXManager.instance)
                                    {
                                        SFXManager.instance.playSound("Beeps");
                                    }
                                    trackSoundPlayed = true;
                                }

                                if (Tackles.instance)
                                {
                                    TeleportAboveTackles();
                                }
                            }

                            // While falling, x is kept on Tackles' x and the fall alone sets the
                            // height.
                            if (isFalling)
                            {
                                FollowTackles();
                            }
                        }
                    }

                    if (player)
                    {
                        // Once per jump, while airborne and not hovering, the boss steers toward
                        // the player's side. An equal x leaves the direction unchanged.
                        if (!hasTurned && ((isFalling || isJumping) && !isTeleporting))
                        {
                            if (player.transform.position.x < transform.position.x)
                            {
                                Move("left");
                                hasTurned = true;
                            }
                            else if (player.transform.position.x > transform.position.x)
                            {
                                Move("right");
                                hasTurned = true;
                            }
                        }

                        // On the ground the boss keeps a gap of about 2.5 to 3 units. Farther than
                        // 3, it walks toward the player; between 2.5 and 3, it stops; closer than
                        // 2.5, it walks away. Example: with the player at x=0, a boss at x=4 has a
                        // gap of 4 > 3 and gets Move("left"). A boss at x=1 has a gap under 2.5
                        // and gets Move("right").
                        if (!isFalling && !isJumping)
                        {
                            hasTeleported = false;
                            hasTurned = false;


                            if (Mathf.Abs(player.transform.position.x - transform.position.x) > 3f)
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
                    // Within enterDistance of x=11, and before any hop, the boss moves left and
                    // jumps. hasJumped marks that hop, so the landing hands over to Jumping with
                    // one jump and a launch velocity of 40.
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

                    // The boss walks left until it is within 0.25 of x=8.5, then stops there
                    // facing left.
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
        }

        // Shoot starts the attack pose. It lasts attackAnimationDuration (0.15 s) of scaled game
        // time before the normal animation resumes.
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

    /// <summary>
    /// Tints the sprite on a fixed cycle, then draws either the attack sprite or the base class's
    /// animation.
    /// </summary>
    private void LateUpdate()
    {
        colorChangeTimer += Time.deltaTime;
        if (colorChangeTimer >= colorChangeTime)
        {
            colorChangeTimer = 0;
            // Each colorChangeTime tick advances colorCounter, and counts 1 to 4 set four tints.
            // The fifth tick only resets the counter to 0, so the fourth tint stays for two ticks
            // and a full cycle takes 5 × 0.1 = 0.5 s.
            colorCounter++;

            switch (colorCounter)
            {
                case 1:
                    {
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

        if (playAttackAnimation)
        {

            if (facingLeft)
            {
                // During the attack pose, the x scale is forced to -1 or 1 to match the facing
                // flags.
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
            }
            else if (facingRight)
            {
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
            }

            // frameTime is set to a large value while the attack sprite shows. spriteFrame is
            // wrapped to 0 when it runs past the end of spriteAttacking, before it is used as an
            // index.
            frameTime = 1000000;
            if (spriteFrame >= spriteAttacking.Length)
            {
                spriteFrame = 0;
            }
            GetComponent<SpriteRenderer>().sprite = spriteAttacking[spriteFrame];
        }
        else
        {
            // Outside the attack pose, the base class draws its usual animation.
            base.LateUpdate();
        }
    }

    private void TeleportAbovePlayer()
    {
        transform.position = new Vector3(player.transform.position.x, 15f, 0f);
    }

    /// <summary>
    /// Places the boss at Tackles' x, at y=15 and z=0. Without Tackles.instance it does nothing.
    /// </summary>
    private void TeleportAboveTackles()
    {
        if (Tackles.instance)
        {
            transform.position = new Vector3(Tackles.instance.transform.position.x, 15f, 0f);
        }
    }

    /// <summary>
    /// Keeps the current height and sets x to Tackles' x and z to 0.
    /// </summary>
    private void FollowTackles()
    {
        if (Tackles.instance)
        {
            transform.position = new Vector3(Tackles.instance.transform.position.x, transform.position.y, 0f);
        }
    }

    private void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// Spawns the projectile half a boss scale plus half a projectile width to the side, using
    /// localScale.x. Facing right with scale 1 and a 0.5-wide projectile, it appears at x+0.75;
    /// facing left with scale -1, at x-0.75. SendMessage then passes the boss's tag, direction and
    /// transform to the projectile's components.
    /// </summary>
    private void Shoot()
    {
        if (facingRight)
        {
            Transform newProjectile = (Transform)Instantiate(projectile, new Vector3(transform.position.x + transform.localScale.x / 2f + projectile.localScale.x / 2f, transform.position.y, 0f), Quaternion.identity);
            newProjectile.SendMessage("SetSrcTag", tag);
            newProjectile.SendMessage("setGoRight", facingRight);
            newProjectile.SendMessage("setSource", transform);
        }
        else
        {
            Transform newProjectile = (Transform)Instantiate(projectile, new Vector3(transform.position.x + transform.localScale.x / 2f - projectile.localScale.x / 2f, transform.position.y, 0f), Quaternion.identity);
            newProjectile.SendMessage("SetSrcTag", tag);
            newProjectile.SendMessage("setGoRight", facingRight);
            newProjectile.SendMessage("setSource", transform);

        }

        playAttackAnimation = true;
    }

    /// <summary>
    /// Tells Tackles.instance to enter its "Broken" state, if Tackles exists.
    /// </summary>
    private void CrushTackles()
    {
        if (Tackles.instance)
        {
            Tackles.instance.ChangeState("Broken");
        }
    }

    /// <summary>
    /// Tests a box on the Tackles layer that is hitboxSize.x wide and runs from a full hitbox
    /// height below the boss's position to half a height above it. OverlapArea returns a
    /// Collider2D, which becomes true through Unity's null check, and a hit is logged with print.
    /// </summary>
    private bool CheckTackles()
    {
        bool hurtTackles = Physics2D.OverlapArea(
            new Vector2(transform.position.x + hitboxSize.x * 0.5f, transform.position.y - hitboxSize.y * 1f),
            new Vector2(transform.position.x - hitboxSize.x * 0.5f, transform.position.y + hitboxSize.y / 2f),
            1 << LayerMask.NameToLayer("Tackles"));

        if (hurtTackles)
        {
            print("I see Tackles.");
        }

        return hurtTackles;
    }

    /// <summary>
    /// Tests a box on the TacklesProjectiles layer from the boss's x to 3 units right, one hitbox
    /// height tall and centred on its y.
    /// </summary>
    private bool CheckTacklesProjectiles()
    {
        bool sawProjectile = Physics2D.OverlapArea(
            new Vector2(transform.position.x + 3f, transform.position.y - hitboxSize.y / 2f),
            new Vector2(transform.position.x, transform.position.y + hitboxSize.y / 2f),
            1 << LayerMask.NameToLayer("TacklesProjectiles"));

        if (sawProjectile)
        {
            print("I saw a projectile.");
        }

        return sawProjectile;
    }
}
