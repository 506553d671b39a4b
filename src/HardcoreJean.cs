/*
 * Runs a three-state enemy that goes from Entering into alternating Balling and Jumping rounds
 * until the player goes inactive and it leaves to the right. In Balling it races to a wall point
 * at x = ±8.5, stops facing inward and fires a counted series of pooled projectiles with a rest
 * after each shot. In Jumping it hops at the player a counted number of times while keeping a set
 * distance on the ground. The counts are redrawn at random at each switch. Update drives the
 * states and the attack-animation timer, while LateUpdate tints the sprite during Balling and
 * shows attack frames after each shot.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class HardcoreJean : ElectricianBehavior
{
    /// <summary>
    /// Minimum time between mid-air turns in Jumping; hasTurned blocks a new turn until turnTime
    /// passes it.
    /// </summary>
    public float turnCooldown = 0.5f;
    public float turnTime;
    public bool hasTurned;

    /// <summary>
    /// Rest after each shot in Balling before the next shot or the switch to Jumping, 5 s by
    /// default.
    /// </summary>
    public float attackCooldown = 5f;
    public float attackTime;
    public float attackInterval = 0.5f; //How long between shots
    public bool hasAttacked;
    /// <summary>
    /// Shots fired in the current Balling round; reaching totalAttacks hands control to Jumping.
    /// </summary>
    public int attackCount;
    public int totalAttacks = 3;

    public Sprite[] spriteAttacking;
    /// <summary>
    /// Time the attack frames stay up after Shoot sets playAttackAnimation; Update clears the flag
    /// once attackAnimationDuration passes.
    /// </summary>
    public float attackAnimationTime;
    public float attackAnimationDuration = 0.15f;
    public bool playAttackAnimation;

    /// <summary>
    /// Jumps made in the current Jumping round; reaching totalJumps sends the state back to
    /// Balling.
    /// </summary>
    public int jumpCount;
    public int totalJumps = 2;

    public GameObject projectile;

    public bool hasEntered;

    public GameObject otherExit;

    protected enum AIState
    {
        Balling,
        Jumping,
        Entering
    }

    protected AIState jeanState = AIState.Entering;
    private float origJumpVel;

    public float skipJumpVel;

    /// <summary>
    /// Balling tint cycle: colorCounter steps each time colorChangeTimer reaches colorChangeTime.
    /// </summary>
    public float colorChangeTimer;
    public float colorChangeTime = 0.1f;
    public int colorCounter;

    public int randomizer;

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        otherExit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("Entrance");
        // Registers the projectile prefab under its own name so Shoot can request copies from
        // ObjectManager by that name; projectile must be assigned before Awake, since
        // projectile.name is read here.
        ObjectManager.instance.AddNewObject(projectile.name, "Projectiles", 10, "Projectiles");
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Initialize()
    {
        base.Initialize();
        jeanState = AIState.Entering;

        // A random trigger distance from x = -11, so instances jump in at slightly different
        // points.
        enterDistance = Random.Range(0.25f, 0.75f);

        Move("right");

        // Integer Random.Range excludes its maximum, so totalAttacks is 2 to 4 and totalJumps is 1
        // to 3.
        totalAttacks = Random.Range(2, 5);
        totalJumps = Random.Range(1, 4);
        origJumpVel = jumpInitVelocity;

        hasEntered = false;
        turnTime     = 0f;
        turnCooldown = 0.5f;
        hasTurned = false;

        attackTime = 0f;
        hasAttacked = false;
        attackCount = 0;
        attackAnimationTime = 0f;
        playAttackAnimation = false;

        jumpCount = 0;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        if (isExiting)
        {
            if (Mathf.Abs(8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x)
            {
                Move("right");
                Jump();
            }
        }

        // When grounded and not against a wall it stops each frame; the state branches below may
        // issue movement again in the same frame.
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
            case (AIState.Balling):
                // Balling travel: away from both wall points it moves at 5.5 and calls Jump every
                // frame, choosing direction from the player's side; a player to its left gives
                // Move("right").
                if (!(Mathf.Abs(8.5f - transform.position.x) < 0.25f) && !(Mathf.Abs((-8.5f) - transform.position.x) < 0.25f)) //Wajean gets closer to the end.
                {
                    speed = 5.5f;
                    Jump();

                    if (isJumping)
                    {
                        hasJumped = true;
                    }

                    if (player.activeSelf)
                    {
                        if (player.transform.position.x < transform.position.x)
                        {
                            Move("right");
                        }
                        else
                        {
                            Move("left");
                        }
                    }
                }
                else
                {
                    // At a wall point it stops and faces the room's centre: at 8.5 it faces left,
                    // at -8.5 it faces right.
                    if (Mathf.Abs(8.5f - transform.position.x) < 0.25f)
                    {
                        Move("stop");
                        facingRight = false;
                        facingLeft = true;
                    }
                    else if (Mathf.Abs((-8.5f) - transform.position.x) < 0.25f)
                    {
                        Move("stop");
                        facingRight = true;
                        facingLeft = false;
                    }
                        
                        // After a shot, attackTime counts up to attackCooldown and only then is
                        // attackCount compared, so the last shot still gets its full rest before
                        // Jumping starts.
                        if (hasAttacked) //Let Wajean "rest" for a bit, then attack again.
                        {
                            attackTime += Time.deltaTime;
                            if (attackTime > attackCooldown)
                            {
                                attackTime = 0f;
                                hasAttacked = false;

                                if (attackCount >= totalAttacks)
                                {
                                    jeanState = AIState.Jumping;
                                    attackCount = 0;
                                    totalJumps = Random.Range(1, 4);
                                }
                            }
                        }
                        else if (!isJumping && !isFalling)
                        {
                            Shoot();
                            hasAttacked = true;
                            attackCount += 1;
                        }

                }

                break;
            case (AIState.Jumping):
                speed = 4.5f;
                // A mid-air turn locks further turns until turnTime exceeds turnCooldown.
                if (hasTurned)
                {
                    turnTime += Time.deltaTime;
                    if(turnTime > turnCooldown)
                    {
                        turnTime = 0f;
                        hasTurned = false;
                    }
                }
                // A new jump is decided only while hasJumped is clear; once jumpCount reaches
                // totalJumps the state returns to Balling with a fresh shot count.
                if (!hasJumped && player.activeSelf)
                {
                    if (jumpCount >= totalJumps)
                    {
                        jumpCount = 0;
                        jeanState = AIState.Balling;
                        totalAttacks = Random.Range(2, 5);
                    }
                    else if (Mathf.Abs(player.transform.position.x - transform.position.x) < 3f && !isFalling && !isJumping)
                    {
                        Jump();
                        if (isJumping)
                        {
                            hasJumped = true;
                            jumpCooldown = Random.Range(0.5f, 0.75f);
                            jumpCount += 1;
                        }

                        if (facingRight)
                        {
                            Move("right");
                        }
                        else if (facingLeft)
                        {
                            Move("left");
                        }
                    }
                }

                if (player.activeSelf)
                {
                    if (!hasTurned)
                    {
                        if (isFalling || isJumping) //turn around in the middle of the air, instead of in between jumps
                        {
                            if (player.transform.position.x < transform.position.x)
                            {
                                Move("left");
                                hasTurned = true;
                            } else if (player.transform.position.x > transform.position.x)
                            {
                                Move("right");
                                hasTurned = true;
                            }
                        }
                    }
                    //Chase the player
                    if (!isFalling && !isJumping)
                    {
                        if (Mathf.Abs(player.transform.position.x - transform.position.x) > 3f)
                        {
                            if (player.transform.position.x < transform.position.x)
                            {
                                Move("left");
                            } else if (player.transform.position.x > transform.position.x)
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
                        else
                        {
                             if (player.transform.position.x < transform.position.x)
                            {
                            Move("right");
                            }
                            else if (player.transform.position.x > transform.position.x)
                            {
                            Move("left");
                            }
                        }
                    }
                }



                break;
            case (AIState.Entering):
                // Entering: within enterDistance of x = -11 it jumps once; after landing,
                // hasJumped and jumpTime are cleared and Balling starts.
                if (Mathf.Abs((-11f) - transform.position.x) < enterDistance && !hasJumped)
                {
                    Move("right");
                    Jump();
                    hasJumped = true;
                }
                else if (!isJumping && !isFalling && hasJumped)
                {
                    hasJumped = false;
                    jumpTime = 0f;
                    jeanState = AIState.Balling;
                }

                // At x = -8.5 it halts facing right, otherwise it keeps walking right.
                if (Mathf.Abs((-8.5f) - transform.position.x) < 0.25f)
                {
                    Move("stop");
                    facingRight = true;
                    facingLeft = false;
                }
                else
                {
                    Move("right");
                }

                break;
        }

        // With the player inactive it heads right and sets isExiting, which arms the exit jump
        // near x = 8.5 checked at the top of Update.
        if (!player.activeSelf)
        {
            Move("right");
            isExiting = true;
        }

        //Handle attacking animations.
        if (playAttackAnimation)
        {
            attackAnimationTime += Time.deltaTime;
            if (attackAnimationTime >= attackAnimationDuration)
            {
                playAttackAnimation = false;
                attackAnimationTime = 0f;
            }
        }
    }

    protected override void LateUpdate()
    {
        // Every colorChangeTime seconds the counter steps through four tints; on the fifth step
        // the default case resets it to 0 without recoloring, so one cycle takes five steps, 0.5 s
        // at the default 0.1.
        if (jeanState == AIState.Balling)
        {
            colorChangeTimer += Time.deltaTime;
            if (colorChangeTimer >= colorChangeTime)
            {
                colorChangeTimer = 0f;
                colorCounter += 1;
                switch (colorCounter)
                {
                    case (1):
                        GetComponent<SpriteRenderer>().color = new Color(255f, 0f, 0f);
                        break;
                    case (2):
                        GetComponent<SpriteRenderer>().color = new Color(1f, 128f / 255f, 0f);
                        break;
                    case (3):
                        GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 0f);
                        break;
                    case (4):
                        GetComponent<SpriteRenderer>().color = new Color(128f / 255f, 1f, 0f);
                        break;
                    default:
                        colorCounter = 0;
                        break;
                }
            }
        }
        else
        {
            // Any other state restores the base color each frame.
            GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f);
        }
        //Handle attacking animations.
        if (playAttackAnimation)
        {
            if (facingLeft)
            {
                transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
            }
            else if (facingRight)
            {
                transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
            }

            // A huge frame time and no currTime update here keep the attack frame fixed; the index
            // is only clamped into spriteAttacking.
            frameTime = 1000000f;
            if (spriteFrame >= spriteAttacking.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spriteAttacking[spriteFrame];
        }
        else //Implement generic character movement and animation.
        {
            base.LateUpdate();
        }
        
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// Spawns one projectile from the pool on the facing side, passes it the shooter's tag,
    /// direction and transform by SendMessage, and starts the attack animation.
    /// </summary>
    private void Shoot()
    {
        if (facingRight)
        {
            // The spawn point is offset by half the body scale plus half the projectile scale;
            // with localScale.x at 1 and a projectile scale of 0.5 it lies 0.5 + 0.25 = 0.75 to
            // the right.
            var bullet = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + (transform.localScale.x/2) + (projectile.transform.localScale.x/2), transform.position.y, 0)).transform;

            bullet.SendMessage("SetSrcTag", this.tag);

            bullet.SendMessage("setGoRight", facingRight);

            bullet.SendMessage("setSource", this.transform);
        }
        else
        {
            // With localScale.x at -1 and the same projectile this gives -0.5 - 0.25 = -0.75, to
            // the left.
            var bullet = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + (transform.localScale.x/2) - (projectile.transform.localScale.x/2), transform.position.y, 0)).transform;

            bullet.SendMessage("SetSrcTag", this.tag);

            bullet.SendMessage("setGoRight", facingRight);

            bullet.SendMessage("setSource", this.transform);
        }
        playAttackAnimation = true;
    }
}
