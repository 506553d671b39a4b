/*
 * Drives an enemy that jumps in near x = -11 and then keeps its distance from the player. While
 * the player is more than 2.5 units away in x it runs toward them. Within that range it runs past
 * them, hopping over them when they are in front. Once the player is inactive, it runs right and
 * jumps out near x = 8.5. Update decides direction, jumps and exit. Any reversal or jump raises
 * resetSpeed, and the next grounded frame drops speed to minSpeed, from where it climbs by one
 * unit per second up to maxSpeed. LateUpdate flips the sprite to the facing side and plays the
 * fall, run or idle frames, faster the nearer speed is to maxSpeed.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class BigLyco : ElectricianBehavior
{
    public bool hasEntered = false;
    /// <summary>
    /// Once hasTurned is true, turnTime counts up in Update and clears it after turnCooldown
    /// seconds.
    /// </summary>
    public bool hasTurned = false;
    public float turnTime = 0.0f;
    public float turnCooldown = 0.5f;

    // Movement variables
    public float minSpeed = 4.5f;
    public float maxSpeed = 6f;

    public GameObject otherEntrance;
    /// <summary>
    /// Honoured only on a grounded frame, so a jump keeps its speed until landing.
    /// </summary>
    public bool resetSpeed = false;

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        entrance = GameObject.FindWithTag("Entrance");
        otherEntrance = GameObject.FindWithTag("RightEntrance");
    }

    protected override void Initialize()
    {
        base.Initialize();
        isExiting = false;
        hasEntered = false;
        hasTurned = false;
        turnTime = 0.0f;
        Move("right");
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        // Prevent soft lock (only jump once)
        if (Mathf.Abs(-11 - transform.position.x) < enterDistance && !hasEntered && facingRight)
        {
            // Repeats each frame while within enterDistance of x = -11, facing right and not yet
            // entered; hasEntered turns true only at the first grounded speed reset.
            Move("right");
            Jump();
            resetSpeed = true;
        }
        if (Mathf.Abs(11 - transform.position.x) < enterDistance)
        {
            // Only Initialize clears this latch again.
            isExiting = true;
        }

        // If exiting, keep moving
        if (isExiting)
        {
            if (Mathf.Abs(8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x)
            {
                // At or right of 8.5, or within 0.25 of it, it keeps running right and jumping.
                Move("right");
                Jump();
                resetSpeed = true;
            }
        }

        // Cooldown for turn
        if (hasTurned)
        {
            turnTime += Time.deltaTime;

            if (turnTime > turnCooldown)
            {
                turnTime = 0.0f;
                hasTurned = false;
            }
        }

        // React to player
        if (!hasJumped && player.activeSelf && Mathf.Abs(player.transform.position.x - transform.position.x) < 2.5f && !isFalling && !isJumping && (player.transform.position.x < transform.position.x && !facingRight || player.transform.position.x >= transform.position.x && !facingLeft))
        {
            // Jumps over the player
            Jump();

            // Reached only when the player is within 2.5 in x and in front: left of it while not
            // facing right, or level or right of it while not facing left. hasJumped, the random
            // 0.5–1.5 s jumpCooldown and the reset are set only if the Jump call left the ground.
            if (isJumping)
            {
                hasJumped = true;
                jumpCooldown = Random.Range(0.5f, 1.5f);
                resetSpeed = true;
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

        // If the player is far, then it will approach
        if (player.activeSelf)
        {
            // resetSpeed is raised only when the chosen direction reverses the facing. Example:
            // player at x = 0, enemy at x = 1 facing left: the gap is within 2.5, so it moves
            // right, and the reversal resets speed.
            if (!isFalling && !isJumping)
            {
                if (Mathf.Abs(player.transform.position.x - transform.position.x) > 2.5f)
                {
                    // If the player is to his left, flip facing right
                    if (player.transform.position.x < transform.position.x)
                    {
                        if (facingRight)
                        {
                            resetSpeed = true;
                        }
                        Move("left");
                    }
                    // If the player is to his right, flip facing left
                    else if (player.transform.position.x > transform.position.x)
                    {
                        if (facingLeft)
                        {
                            resetSpeed = true;
                        }
                        Move("right");
                    }
                }
                else
                {
                    // Runs on past the player
                    if (player.transform.position.x < transform.position.x)
                    {
                        if (facingLeft)
                        {
                            resetSpeed = true;
                        }
                        Move("right");
                    }
                    else if (player.transform.position.x > transform.position.x)
                    {
                        if (facingRight)
                        {
                            resetSpeed = true;
                        }
                        Move("left");
                    }
                }
            }
        }
        else
        {
            Move("right");
            isExiting = true;
        }

        // After a grounded reset speed is minSpeed, then gains Time.deltaTime each frame, so with
        // 4.5 and 6 it reaches the cap 1.5 s later.
        if (!isFalling && !isJumping && resetSpeed)
        {
            resetSpeed = false;
            speed = minSpeed;

            if (!hasEntered)
            {
                hasEntered = true;
            }
        }

        speed += Time.deltaTime;
        if (speed >= maxSpeed)
        {
            speed = maxSpeed;
        }
    }

    /// <summary>
    /// Replaces the base LateUpdate entirely, doing its own facing flip and frame timing.
    /// </summary>
    protected override void LateUpdate()
    {
        if (facingLeft)
        {
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        }
        else if (facingRight)
        {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        }

        // With 4.5 to 6 the span is 1.5: speed of 5.5 or more gives 0.0833 s frames, 5.0 or more
        // gives 0.12 s, anything lower gives 0.1667 s.
        if (speed - minSpeed >= (maxSpeed - minSpeed) * 2 / 3)
        {
            frameTime = 0.0833333f;
        }
        else if (speed - minSpeed >= (maxSpeed - minSpeed) / 3)
        {
            frameTime = 0.12f;
        }
        else
        {
            frameTime = 0.1666666f;
        }

        if (isFalling)
        {
            // spriteFrame is shared by all three animations, so it is wrapped to 0 whenever it is
            // past the current array before indexing.
            if (spriteFrame >= spriteFalling.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spriteFalling[spriteFrame];
        }
        else if (isMoving)
        {
            if (spriteFrame >= spriteRunning.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spriteRunning[spriteFrame];
        }
        else
        {
            if (spriteFrame >= spriteIdle.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spriteIdle[spriteFrame];
        }

        currTime += Time.deltaTime;
        if (currTime >= frameTime)
        {
            currTime = 0.0f;
            // The index advances after the sprite is set, so an index that runs past the end is
            // wrapped on the next call.
            spriteFrame++;
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }
}
