/*
 * Runs a boss enemy as a state machine of Entering, Balling and Jumping on top of the shared
 * ElectricianBehavior update. Entering walks it in and jumps at the entrance, and the first
 * landing switches to Balling, where it runs left until near x 8.5 or -8.5, faces right at -8.5
 * and fires a set number of shots, each followed by a cooldown, before a super jump starts
 * Jumping. Jumping chases the player, shoots while high in the air, hovers and drops after a super
 * jump, and returns to Balling after totalJumps jumps. A nearby player triggers a spin that pushes
 * them away, projectiles on one layer stun it and make it vulnerable, and Render cycles a colour
 * tint over the state's sprites.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof (EnemyBehavior))]
public class FinalJean : ElectricianBehavior
{
    public float turnCooldown = 0.5f;
    /// <summary>
    /// Overwritten by the state each frame, 0.5 in Balling and 1.25 in Jumping.
    /// </summary>
    public float attackCooldown = 5f;
    public float attackInterval = 0.5f;
    public float attackAnimationDuration = 0.15f;
    /// <summary>
    /// Re-rolled in Start and whenever Jumping ends; Random.Range with ints excludes the upper
    /// bound, so it is 3 or 4.
    /// </summary>
    public int totalAttacks = 3;
    /// <summary>
    /// Likewise re-rolled, to 1 or 2, whenever Balling ends.
    /// </summary>
    public int totalJumps = 2;

    public float turnTime;
    public bool hasTurned;
    public float attackTime;
    public bool hasAttacked;
    public int attackCount;

    public Sprite[] spriteJumping;
    public Sprite[] spriteAttacking;
    public Sprite[] spriteSpinning;
    public Sprite[] spriteHurt;
    public float attackAnimationTime;
    public bool playAttackAnimation;

    public int jumpCount;

    public enum AIState {Balling = 0, Jumping = 1, Entering = 2, Spinning = 3}

    /// <summary>
    /// Starts in Entering, which hands over to Balling after the first landing.
    /// </summary>
    public AIState jeanState = AIState.Entering;
    public float colorChangeTime = 0.1f;

    public float spinDuration = 0.25f;

    public Transform projectile;
    public bool hasEntered;
    public bool caped = true;

    public GameObject otherExit;
    private float origJumpVel;
    public float skipJumpVel;
    public float colorChangeTimer;
    /// <summary>
    /// Steps 1 to 4 through the tint colours; on the fifth step the default case resets it to 0
    /// without changing the colour, so the next step starts again at 1.
    /// </summary>
    public int colorCounter;
    public bool projectileSpinning;

    public bool isSpinning;
    public float spinTimer;
    public int spinCount;
    /// <summary>
    /// isSpinning lasts spinDuration seconds; hasSpun then stays set for spinCooldown more,
    /// blocking a new spin.
    /// </summary>
    public bool hasSpun;
    public float spinForce = 10f;
    public float spinCooldown = 0.5f;
    /// <summary>
    /// Set by superJump and cleared on landing; while set, the Jumping state runs the hover and
    /// drop sequence.
    /// </summary>
    public bool wasSuperJump;
    public bool dropped;
    public int spinFrame = 0;
    public int randomizer;
    public bool stunned = false;
    /// <summary>
    /// Holds Time.time at the start of the stun; the stun ends once stunDuration seconds have
    /// passed.
    /// </summary>
    public float stunTimer = 0f;
    public float stunDuration = 0.5f;

    void Start()
    {
        base.Start ();
        exit = GameObject.FindWithTag ("Exit");
        otherExit = GameObject.FindWithTag ("LeftExit");
        entrance = GameObject.FindWithTag ("Entrance");
        // OnEnable runs before Start, so this narrower range replaces the one Initialize picked
        // for the first appearance.
        enterDistance = Random.Range (0.25f, 0.75f);
        Move ("right");
        totalAttacks = Random.Range (3, 5);
        totalJumps = Random.Range (1, 3);
        origJumpVel = jumpInitVelocity;
        // With this set, the base Update never clears isInvincible, so the boss can be hurt only
        // after GetStunned lowers both flags.
        stayInvincible = true;
    }

    void Update()
    {
        // The shared update runs first, so a stomp on the player and the jump cooldown are handled
        // before any state logic.
        base.Update ();
        // A Tackles shot that reaches it stuns it (the shot hits in its own LateUpdate, after this).
        if (CheckTacklesProjectileHit ())
        {
            GetStunned ();
        }
        if (!stunned)
        {
            //Trick player into thinking you're going to exit.
            //If small john is near exit...
            if (isExiting && (Mathf.Abs (8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x))
            {
                Move ("right");
                Jump ();
            }
            // On the ground and not against a wall the boss stops every frame, so any movement
            // must be reissued by the state code below; in the air or at a wall it is made
            // invincible.
            if (!isFalling && !isJumping && bumpingWall == 0)
            {
                Move ("stop");
            }
            else
            {
                isInvincible = true;
            }
            if (!isFalling && !isJumping && player)
            {
                // A player within 1.5 hitbox widths either side starts a spin, pushing them 4
                // units away from the boss's side through a GetPunched message; if both x
                // positions are equal no push is sent.
                if (checkSpin () && !hasSpun)
                {
                    isSpinning = true;
                    hasSpun = true;
                    spinTimer = Time.time;
                    if (player.transform.position.x < transform.position.x)
                    {
                        player.SendMessage ("GetPunched", -4f);
                    }
                    if (player.transform.position.x > transform.position.x)
                    {
                        player.SendMessage ("GetPunched", 4f);
                    }
                    if (SFXManager.instance)
                    {
                        SFXManager.instance.playSound ("Spin");
                    }
                }
            }
            // A nearby projectile on the TacklesProjectiles2 layer starts the spin animation and
            // keeps refreshing spinTimer, so it lasts until spinDuration after the projectile
            // leaves; the sound plays only when the spin begins.
            if (checkProjectileSpin ())
            {
                if (!projectileSpinning)
                {
                    projectileSpinning = true;
                    if (SFXManager.instance)
                    {
                        SFXManager.instance.playSound ("Spin");
                    }
                }
                spinTimer = Time.time;
            }

            switch (jeanState)
            {
                case AIState.Balling:

                    attackCooldown = 0.5f;
                    // Outside the 0.25-unit windows around x 8.5 and -8.5 the boss runs at speed
                    // 10 and jumps, and moves left only when there is a player.
                    if (!(Mathf.Abs (8.5f - transform.position.x) < 0.25f) && !(Mathf.Abs (-8.5f - transform.position.x) < 0.25f))
                    {
                        speed = 10f;
                        Jump ();
                        if (isJumping)
                        {
                            hasJumped = true;
                        }
                        if (player)
                        {
                            Move ("left");
                        }
                    }
                    else
                    {
                        // At the left point it stops and faces right, so the shots travel right.
                        if (Mathf.Abs (-8.5f - transform.position.x) < 0.25f)
                        {
                            Move ("stop");
                            facingRight = true;
                            facingLeft = false;
                        }
                        // Shots alternate with cooldowns: with totalAttacks 3, shot one sets
                        // attackCount to 1, and the cooldown after the third shot finds 3 >= 3 and
                        // switches to Jumping.
                        if (hasAttacked)
                        {
                            attackTime += Time.deltaTime;

                            if (attackTime > attackCooldown)
                            {
                                attackTime = 0;
                                hasAttacked = false;
                                if (attackCount >= totalAttacks)
                                {
                                    jeanState = AIState.Jumping;
                                    attackCount = 0;
                                    totalJumps = Random.Range (1, 3);
                                    // superJump acts only from the ground; if the boss is airborne
                                    // here it enters Jumping without one.
                                    superJump ();
                                }
                            }
                        }
                        else
                        {
                            Shoot ();
                            hasAttacked = true;
                            attackCount += 1;
                        }
                    }
                    break;
                case AIState.Jumping:

                    // Speed drops to 4 in the air, so jumps carry less sideways travel than
                    // running at 10.
                    attackCooldown = 1.25f;
                    if (!isJumping && !isFalling)
                    {
                        speed = 10f;
                    }
                    else
                    {
                        speed = 4f;
                    }
                //FinalJean has a tendency to jump...and jump a lot.
                //Jean has a cooldown that affects the rate at which he jumps.
                    if (hasTurned)
                    {
                        // After turnCooldown seconds, counted on the ground as well as in the air,
                        // another mid-air turn toward the player is allowed.
                        turnTime += Time.deltaTime;

                        if (turnTime > turnCooldown)
                        {
                            turnTime = 0;
                            hasTurned = false;
                        }
                    }

                    if (hasAttacked)
                    {
                        attackTime += Time.deltaTime;

                        if (attackTime > attackCooldown)
                        {
                            attackTime = 0;
                            hasAttacked = false;
                        }
                    }
                    else if (!isJumping && isFalling && transform.position.y >= 2.5f && !dropped && attackCount < 3)
                    {
                        // Shots here come only while descending at a height of 2.5 or more before
                        // the drop, and at most three until attackCount is cleared, which the drop
                        // does.
                        Shoot ();
                        attackCount += 1;
                        hasAttacked = true;
                    }
                    // After a super jump, while it descends above 2.5 with no drop yet, velocity
                    // is held at -1 so it hovers and can fire; at or below 2.5 drop sets dropped
                    // and the fall speed becomes the negative of jumpInitVelocity.
                    if (wasSuperJump)
                    {
                        if (!isJumping && transform.position.y <= 2.5f)
                        {
                            drop ();
                            jumpVelocity = -jumpInitVelocity;
                            playerGravity = -40;
                            attackCount = 0;
                        }
                        if (!isJumping && isFalling && !dropped)
                        {
                            jumpVelocity = -1f;
                        }
                        else if (!isJumping && !isFalling)
                        {
                            // Landing ends the sequence; clearing dropped lets the chase code
                            // below steer again.
                            wasSuperJump = false;
                            dropped = false;
                            playerGravity = -40;
                        }
                    }


                    // Jumps are counted only when the cooldown is clear; reaching totalJumps
                    // returns to Balling with a new shot total of 3 or 4.
                    if (!hasJumped && player != null)
                    {
                        if (jumpCount >= totalJumps)
                        {
                            jumpCount = 0;
                            jeanState = AIState.Balling;
                            totalAttacks = Random.Range (3, 5);
                        }
                        else if (Mathf.Abs (player.transform.position.x - transform.position.x) < 3f && !isFalling && !isJumping)
                        {
                            // The only jump issued here is a super jump after a finished spin;
                            // isJumping is read afterwards so the count grows only if a jump
                            // actually began.
                            if (hasSpun && !isSpinning)
                            {
                                superJump ();
                            }                      
                            if (isJumping)
                            { 
                                hasJumped = true;
                                jumpCount++;
                            }
                            //John should keep going the way he was going.
                            if (facingRight)
                            {
                                Move ("right");
                            }
                            else if (facingLeft)
                            {
                                Move ("left");
                            }
                        }
                    }

                    //Move towards the player if you are not jumping.
                    if (player != null && !dropped && !isSpinning)
                    {
                        //FinalJean does have the tendency to turn during a jump, but only once.
                        if (!hasTurned && (isFalling || isJumping))
                        {
                            //If the player is to the left, run at the player.
                            if (player.transform.position.x < transform.position.x)
                            {
                                Move ("left");
                                hasTurned = true;
                            }
                            //If the player is to the right, run at the player.
                            else if (player.transform.position.x > transform.position.x)
                            {
                                Move ("right");
                                hasTurned = true;
                            }
                        }
                        // On the ground the boss runs at a player more than 3 units away, keeps
                        // its current movement between 2.5 and 3, and moves away within 2.5; a
                        // player 2 units to its left makes it move right.
                        if (!isFalling && !isJumping)
                        {
                        //If the player is far away from the player, run towards the player, INTERCEPT!
                            if (Mathf.Abs (player.transform.position.x - transform.position.x) > 3f)
                            {
                            //If the player is to the left, run at the player.
                                if (player.transform.position.x < transform.position.x)
                                {
                                    Move ("left");
                                }
                            //If the player is to the right, run at the player.
                                else if (player.transform.position.x > transform.position.x)
                                {
                                    Move ("right");
                                }
                            }
                        //If the player is close, hold position as Jean prepares to dash at the player.
                            else if (Mathf.Abs (player.transform.position.x - transform.position.x) > 2.5f)
                            {
                            }
                            else if (player.transform.position.x < transform.position.x)
                            {
                                Move ("right");
                            }
                            else if (player.transform.position.x > transform.position.x)
                            {
                                Move ("left");
                            }
                        }
                    }
                    break;
                case AIState.Entering:
                    // Jumps once within enterDistance of x -11; the landing then clears hasJumped
                    // and switches to Balling.
                    if (Mathf.Abs (-11f - transform.position.x) < enterDistance && !hasJumped)
                    {
                        Move ("right");
                        Jump ();
                        hasJumped = true;
                    }
                    else if (!isJumping && !isFalling && hasJumped)
                    {
                        hasJumped = false;
                        jumpTime = 0;
                        jeanState = AIState.Balling;
                    }
                    // Walks right until within 0.25 of x -8.5, then stops facing right.
                    if (Mathf.Abs (-8.5f - transform.position.x) < 0.25f)
                    {
                        Move ("stop");
                        facingRight = true;
                        facingLeft = false;
                    }
                    else
                    {
                        Move ("right");
                    }
                    break;
            }
            // Without a player the boss heads right and sets isExiting, which makes it jump once
            // it reaches or passes x 8.5.
            if (!player)
            {
                Move ("right");
                isExiting = true;
            }
            // A projectile within 3 units to its right, one hitbox tall, triggers a jump attempt.
            if (CheckTacklesProjectileRight ())
            {
                Jump ();
            }
            // spinTimer is shared by both spins, so a projectile refresh also extends a body spin
            // and delays its cooldown.
            if (projectileSpinning && spinTimer + spinDuration <= Time.time)
            {
                projectileSpinning = false;
            }
            if (isSpinning)
            {
                // Resetting spinTimer here makes spinCooldown count from the spin's end; with 0.25
                // and 0.5, a new spin is possible 0.75 s after one began.
                if (spinTimer + spinDuration <= Time.time)
                {
                    isSpinning = false;
                    spinTimer = Time.time;
                }
            }
            else if (hasSpun && spinTimer + spinCooldown <= Time.time)
            {
                hasSpun = false;
            }
            if (playAttackAnimation)
            {
                // The attack sprite shows for attackAnimationDuration seconds after each Shoot.
                attackAnimationTime += Time.deltaTime;

                if (attackAnimationTime >= attackAnimationDuration)
                {
                    playAttackAnimation = false;
                    attackAnimationTime = 0;
                }
            }
        }
        else
        {
            // After stunDuration seconds the boss returns to full invincibility.
            if (stunDuration + stunTimer <= Time.time)
            {
                stunned = false;
                isInvincible = true;
                stayInvincible = true;
            }
            else
            {
                // Until then it is pushed downward at -20, with movement and jump cancelled every
                // frame.
                jumpVelocity = -20f;
                Move ("stop");
                CancelJump ();
            }

        }
    }

    /// <summary>
    /// Only this class's Render runs here, replacing the inherited animation.
    /// </summary>
    void LateUpdate()
    {
        Render (Time.deltaTime);
    }

    private void Render(float addedTime)
    {
        // The tint advances every colorChangeTime seconds, so with 0.1 a five-step cycle takes
        // half a second; while stunned each step sets white instead and the counter does not move.
        colorChangeTimer += Time.deltaTime;
        if (colorChangeTimer >= colorChangeTime)
        {
            colorChangeTimer = 0;
            if (stunned)
            {
                // Color channels are 0 to 1, so 255 is clamped by the renderer to full; 128 is
                // given as 128/255.
                GetComponent<SpriteRenderer> ().color = new Color (255f, 255f, 255f);
            }
            else
            {
                colorCounter++;
                switch (colorCounter)
                {
                    case 1:
                        GetComponent<SpriteRenderer> ().color = new Color (255f, 0f, 0f);
                        break;
                    case 2:
                        GetComponent<SpriteRenderer> ().color = new Color (255f, 128f / 255f, 0f);
                        break;
                    case 3:
                        GetComponent<SpriteRenderer> ().color = new Color (255f, 255f, 0f);
                        break;
                    case 4:
                        GetComponent<SpriteRenderer> ().color = new Color (128f / 255f, 255f, 0f);
                        break;
                    default: 
                        colorCounter = 0;
                        break;
                }
            }
        }
        // Stun takes priority over spinning, then attacking, then the movement sprites.
        if (stunned)
        {
            if (facingLeft)
            {
                transform.localScale = new Vector3 (-1, transform.localScale.y, transform.localScale.z);
            }
            else if (facingRight)
            {
                transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);
            }
            frameTime = 1000000f;
            if (spriteFrame >= spriteHurt.Length) //If the sprite frame exceeds what is available, go back to the first.
            {
                spriteFrame = 0;
            }
            GetComponent<SpriteRenderer> ().sprite = spriteHurt[spriteFrame];
        }
        else if (isSpinning || projectileSpinning)
        {
            frameTime = 0.125f;
            // The scale flips by spinFrame: with frameTime 0.125, currTime 0.03 gives 0 and scale
            // -1, and 0.09 gives 1 and scale 1, so the sprite mirrors within each frame.
            if (spinFrame == 0)
            {
                transform.localScale = new Vector3 (-1, transform.localScale.y, transform.localScale.z);
            }
            else if (spinFrame == 1)
            {
                transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);
            }

            if (spriteFrame >= spriteSpinning.Length) //If the sprite frame exceeds what is available, go back to the first.
            {
                spriteFrame = 0;
            }
            GetComponent<SpriteRenderer> ().sprite = spriteSpinning[spriteFrame];
        }
        else if (playAttackAnimation)
        {
            if (facingLeft)
            {
                transform.localScale = new Vector3 (-1, transform.localScale.y, transform.localScale.z);
            }
            else if (facingRight)
            {
                transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);
            }
            frameTime = 1000000f;
            if (spriteFrame >= spriteAttacking.Length) //If the sprite frame exceeds what is available, go back to the first.
            {
                spriteFrame = 0;
            }
            GetComponent<SpriteRenderer> ().sprite = spriteAttacking[spriteFrame];
        }
        else
        {
            if (facingLeft)
            {
                transform.localScale = new Vector3 (-1, transform.localScale.y, transform.localScale.z);
            }
            else if (facingRight)
            {
                transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);
            }

            if (isJumping)
            {
                frameTime = 1000000f;
                if (spriteFrame >= spriteJumping.Length) //If the sprite frame exceeds what is available, go back to the first.
                {
                    spriteFrame = 0;
                }
                GetComponent<SpriteRenderer> ().sprite = spriteJumping[spriteFrame];
            }
            else if (dropped)
            {
                frameTime = 1000000f;
                // Once dropped, the last falling sprite is held.
                GetComponent<SpriteRenderer> ().sprite = spriteFalling[spriteFalling.Length - 1];
            }
            else if (isFalling && wasSuperJump)
            {
                // During a super jump's fall the frames cycle at about twelve per second and wrap
                // to index 1, so the first frame is skipped after the first pass.
                frameTime = 0.08333f;
                if (spriteFrame >= spriteFalling.Length) //If the sprite frame exceeds what is available, go back to the second.
                {
                    spriteFrame = 1;
                }
                GetComponent<SpriteRenderer> ().sprite = spriteFalling[spriteFrame];
            }
            else if (isFalling)
            {
                // The frame follows vertical speed: with jumpInitVelocity 10, a velocity of -2.5
                // or above shows frame 0, down to -7.5 frame 1, and faster falls frame 2.
                if (jumpVelocity >= 0.25f * -jumpInitVelocity) //If your velocity is still high, set to weakest sprite
                {
                    spriteFrame = 0;
                }
                else if (jumpVelocity >= 0.75f * -jumpInitVelocity) //If your velocity is low, set to Leg outstretched
                {
                    spriteFrame = 1;
                }
                else //Fall to the ground
                {
                    spriteFrame = 2;
                }
                GetComponent<SpriteRenderer> ().sprite = spriteFalling[spriteFrame];
            }
            else if (isMoving)
            {
                frameTime = 0.083333f;
                if (spriteFrame >= spriteRunning.Length) //If the sprite frame exceeds what is available, go back to the first.
                {
                    spriteFrame = 0;
                }
                GetComponent<SpriteRenderer> ().sprite = spriteRunning[spriteFrame];
            }
            else
            {
                frameTime = 1000000f;
                if (spriteFrame >= spriteIdle.Length) //If the sprite frame exceeds what is available, go back to the first.
                {
                    spriteFrame = 0;
                }
                GetComponent<SpriteRenderer> ().sprite = spriteIdle[spriteFrame];
            }
        }
        currTime += addedTime;
        if (isSpinning || projectileSpinning)
        {
            // Computed after currTime grows and before it resets, so it drives the next frame's
            // flip.
            spinFrame = Mathf.FloorToInt (currTime * 2 / frameTime);
        }
        if (currTime >= frameTime)
        {
            currTime = 0;
            spriteFrame++;
        }
    }

    void FixedUpdate()
    {
        base.FixedUpdate ();

    }

    /// <summary>
    /// Spawns the shot beside the boss, offset by half its x scale plus or minus half the
    /// projectile's; facing left with scale -1 and a projectile 0.5 wide gives -0.5 - 0.25 = -0.75.
    /// </summary>
    void Shoot()
    {
        if (facingRight)
        {
            Component newShot = Instantiate (projectile, new Vector3 (transform.position.x + (transform.localScale.x / 2) + (projectile.localScale.x / 2), transform.position.y, 0), Quaternion.identity);
            newShot.SendMessage ("SetSrcTag", tag);
            newShot.SendMessage ("setGoRight", facingRight);
            newShot.SendMessage ("setSource", transform);
        }
        else
        {
            Component newShot = Instantiate (projectile, new Vector3 (transform.position.x + (transform.localScale.x / 2) - (projectile.localScale.x / 2), transform.position.y, 0), Quaternion.identity);
            newShot.SendMessage ("SetSrcTag", tag);
            newShot.SendMessage ("setGoRight", facingRight);
            newShot.SendMessage ("setSource", transform);
        }
        // Starts the attack sprite timer that Update counts down.
        playAttackAnimation = true;
    }

    bool CheckTackles()
    {
        bool found = false;
        // Box one hitbox wide, from a full hitbox height below the centre to half above it, on the
        // Tackles layer.
        Collider2D chk = Physics2D.OverlapArea (new Vector2 (transform.position.x + hitboxSize.x * 0.5f, transform.position.y - (hitboxSize.y * 1) / 1), new Vector2 (transform.position.x - hitboxSize.x * 0.5f, transform.position.y + (hitboxSize.y) / 2), 1 << LayerMask.NameToLayer ("Tackles"));
        if (chk) //If there is a player nearby,
        {
            print ("I see Tackles.");
            found = true;
        }
        return found;
    }

    public void GetStunned()
    {
        // Lowers both invincibility flags so damage can land until the stun ends, and sets gravity
        // to -40, the value the super-jump sequence also uses.
        stunned = true;
        stunTimer = Time.time;
        isInvincible = false;
        stayInvincible = false;
        Move ("stop");
        CancelJump ();
        playerGravity = -40f;
    }

    bool CheckTacklesProjectileHit()
    {
        bool found = false;
        // The box reaches an eighth of the hitbox past every side, so it is 1.25 hitboxes wide and
        // tall.
        Collider2D chk = Physics2D.OverlapArea (new Vector2 (transform.position.x + hitboxSize.x * (0.5f + 0.125f), transform.position.y - (hitboxSize.y * (0.5f + 0.125f))), new Vector2 (transform.position.x - hitboxSize.x * (0.5f + 0.125f), transform.position.y + (hitboxSize.y) * (0.5f + 0.125f)), 1 << LayerMask.NameToLayer ("TacklesProjectiles"));
        if (chk) //If there is a player nearby,
        {
            print ("I got hit."); 
            found = true;
        }
        return found;
    }

    bool CheckTacklesProjectileRight()
    {
        bool found = false;
        Collider2D chk = Physics2D.OverlapArea (new Vector2 (transform.position.x + 3f, transform.position.y - (hitboxSize.y * 1) / 2), new Vector2 (transform.position.x, transform.position.y + (hitboxSize.y) / 2), 1 << LayerMask.NameToLayer ("TacklesProjectiles"));
        if (chk) 
        {
            print ("I saw a projectile.");
            found = true;
        }
        return found;
    }

    bool CheckTacklesProjectileLeft()
    {
        bool found = false;
        // Mirror of the right-side check: from 3 units left up to the centre.
        Collider2D chk = Physics2D.OverlapArea (new Vector2 (transform.position.x, transform.position.y - (hitboxSize.y * 1) / 2), new Vector2 (transform.position.x - 3f, transform.position.y + (hitboxSize.y) / 2), 1 << LayerMask.NameToLayer ("TacklesProjectiles"));
        if (chk) 
        {
            print ("I saw a projectile.");
            found = true;
        }
        return found;
    }

    bool checkSpin()
    {
        bool found = false;
        // Box three hitbox widths wide, from a full hitbox height above the centre down to a
        // quarter unit below the feet.
        Collider2D chk = Physics2D.OverlapArea (new Vector2 (transform.position.x + hitboxSize.x * (1 + 0.5f), transform.position.y + hitboxSize.y), new Vector2 (transform.position.x - hitboxSize.x * 1.5f, transform.position.y - (hitboxSize.y / 2) - 0.25f), 1 << LayerMask.NameToLayer ("Players"));
        if (chk) //If there is a player nearby,
        {
            found = true;
        }
        return found;
    }

    bool checkProjectileSpin()
    {
        bool found = false;
        // Box 1.5 hitboxes in each dimension, centred on the boss.
        Collider2D chk = Physics2D.OverlapArea (new Vector2 (transform.position.x + hitboxSize.x * (0.5f + 0.25f), transform.position.y + hitboxSize.y * (0.5f + 0.25f)), new Vector2 (transform.position.x - hitboxSize.x * (0.5f + 0.25f), transform.position.y - (hitboxSize.y * (0.5f + 0.25f))), 1 << LayerMask.NameToLayer ("TacklesProjectiles2"));
        if (chk) //If there is a projectile nearby,
        {
            found = true;
        }
        return found;
    }

    public override void takeDamage(int dmg) //Use this for contact damage, because all contact-damage inducing enemies have custommized code.
    {
        // Damage lands only while isInvincible is false, as during a stun; with HP 3, a hit of 3
        // fails HP > dmg, so HP becomes 0, time slows to a quarter, the fall sound plays and the
        // player's win is reported before KillMe.
        if (!isInvincible)
        {
            if (HP > dmg)
            {
                HP -= dmg;
            }
            else
            {
                HP = 0;
                Time.timeScale = 0.25f;
                if (SFXManager.instance)
                {
                    SFXManager.instance.playSound ("Fall");
                }
                if (LevelManager.instance)
                {
                    LevelManager.instance.PlayerWon ();
                }
                KillMe ();
            }
        }
    }

    public override void takeVeggieDamage(int dmg) //Use this for contact damage, because all contact-damage inducing enemies have custommized code.
    {
        // Same rule as takeDamage, except the kill passes "veggie" to KillMe.
        if (!isInvincible)
        {
            if (HP > dmg)
            {
                HP -= dmg;
            }
            else
            {
                HP = 0;
                Time.timeScale = 0.25f;
                if (SFXManager.instance)
                {
                    SFXManager.instance.playSound ("Fall");
                }
                if (LevelManager.instance)
                {
                    LevelManager.instance.PlayerWon ();
                }
                KillMe ("veggie");
            }
        }
    }

    public override void KillMe()
    {
        base.KillMe ();
    }

    protected void Jump()
    {
        // Calls the inherited Jump unchanged.
        base.Jump ();
    }

    protected void superJump()
    {
        // Only from the ground: launches at 1.5 times the initial velocity, 15 for a
        // jumpInitVelocity of 10, and flags wasSuperJump for the hover and drop.
        if (!isJumping && !isFalling)
        {
            wasSuperJump = true;
            jumpUp = true;
            isJumping = true; 
            jumpVelocity = jumpInitVelocity * 1.5f;
            SFXManager.instance.playSound ("Jump");
        }
    }

    protected void drop()
    {
        // Marks the drop phase; the caller sets the fall velocity and gravity.
        dropped = true;
    }
}
