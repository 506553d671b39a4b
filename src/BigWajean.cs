/*
 * Drives an enemy that walks in from the left near x = -11, jumps out at or past x = 8.5, and
 * punches the player in a timed loop. Update runs a three-phase cycle of cooldown, windup and
 * punch on one shared timer, changing speed at each step and sending punch messages while its hit
 * area overlaps the player. LateUpdate shows punching or charging frames to match the phase and
 * otherwise defers to the base animation. Initialize resets the cycle and the flags Update reads.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class BigWajean : ElectricianBehavior
{
    /// <summary>
    /// Frame sets LateUpdate shows while punching or charging; in any other phase the base class
    /// animation is used.
    /// </summary>
    public Sprite[] spritePunching;
    public Sprite[] spriteCharging;
    public bool    isPunching;
    public bool    isCharging;
    /// <summary>
    /// One timer shared by the cooldown, windup and punch phases; every phase change resets it to
    /// zero so the next phase counts from its own start.
    /// </summary>
    public float   punchRestTime;
    public bool    isEntering   = true;
    public float   punchForce   = 10f;
    public float   punchDuration = .5f;
    public float   punchCooldown = 1f;
    public float chargeDuration = .333f;
    public float groundSpeed = 2f;
    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        entrance = GameObject.FindWithTag("Entrance");
    }


    /// <summary>
    /// Resets the punch cycle so a reused instance starts idle, walking right at groundSpeed, with
    /// an entry trigger distance of 0.25.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        enterDistance = 0.25f;
        isExiting = true;
        isPunching = false;
        isCharging = false;
        punchRestTime = 0f;
        speed = groundSpeed;
        Move("right");
    }

    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        // Within enterDistance of the entry point x = -11 it is sent right and Jump is called.
        if (Mathf.Abs((-11f) - transform.position.x) < enterDistance)
        {
            Move("right");
            Jump();
        }

        if (isExiting)
        {
            // Because Initialize sets isExiting, reaching or passing x = 8.5 sends it right with a
            // jump.
            if (Mathf.Abs(8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x)
            {
                Move("right");
                Jump();
            }
        }
        // While jumping it moves at 4 and the return skips the punch logic, so no phase timer
        // advances in the air.
        if (isJumping) {
            speed = 4f;
            return;
        }
        if (player)
        {
            if (isPunching)
            {
                if (CheckPunch())
                {
                    // The hit is sent on every frame of the punch phase in which the area overlaps
                    // a Players-layer collider.
                    player.SendMessage("GetPunched",punchForce);
                    player.SendMessage("setKiller", GetComponent<EnemyBehavior>().enemyID);
                }
                punchRestTime += Time.deltaTime;
                if (punchRestTime >= punchDuration)
                {
                    isPunching = false;
                    isCharging = false;
                    speed      = groundSpeed;
                    punchRestTime = 0f;
                }
            }
            else if (isCharging){ //windup
                punchRestTime += Time.deltaTime;
                if (punchRestTime >= chargeDuration)
                {
                    isPunching = true;
                    isCharging = false;
                    speed      = groundSpeed*3;
                    punchRestTime = 0f;
                }
            }else
            {
                // Idle phase: the cooldown only runs once past x = -11; after punchCooldown (1 s
                // by default) the windup starts and the punch sound plays.
                if(-11f < transform.position.x && !isJumping){ //Unable to attack until inside the room
                    {
                        speed = groundSpeed;
                        punchRestTime += Time.deltaTime;
                        if (punchRestTime >= punchCooldown)
                        {
                            isPunching = false;
                            isCharging = true;
                            // With groundSpeed 2 this gives about -0.67, the speed used during the
                            // windup.
                            speed      = groundSpeed/-3;
                            punchRestTime = 0f;
                            SFXManager.instance.playSound("Punch");
                            //actually starts to charge
                        }
                    }
                }
            }
        }
        else
        {
            isPunching = false;
            isCharging = false;
            speed      = groundSpeed;
        }
        
    }

    protected override void LateUpdate()
    {
        if (isPunching)
        {
            //Handle player sprites.
            if (facingLeft)
            {
                transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
            }
            else if (facingRight)
            {
                transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
            }

            if (isFalling)
            {
                // A huge frame time holds the current frame, so only the moving branch advances
                // frames, at about 12 per second.
                frameTime = 1000000f;
                // The index is bounded by spritePunching, the array it reads.
                if (spriteFrame >= spritePunching.Length)
                {
                    spriteFrame = 0;
                }

                GetComponent<SpriteRenderer>().sprite = spritePunching[spriteFrame];
            }
            else if (isMoving)
            {
                frameTime = 0.0833333f;
                if (spriteFrame >= spritePunching.Length)
                {
                    spriteFrame = 0;
                }
                GetComponent<SpriteRenderer>().sprite = spritePunching[spriteFrame];
            }
            else
            {
                frameTime = 1000000f;
                if (spriteFrame >= spritePunching.Length)
                {
                    spriteFrame = 0;
                }

                GetComponent<SpriteRenderer>().sprite = spritePunching[spriteFrame];
            }
            currTime += Time.deltaTime;
            if (currTime >= frameTime)
            {
                currTime = 0;
                spriteFrame += 1;
            }
        }
        else if (isCharging)
        {
            //Handle player sprites.
            if (isFalling)
            {
                frameTime = 1000000f;
                if (spriteFrame >= spriteCharging.Length)
                {
                    spriteFrame = 0;
                }

                GetComponent<SpriteRenderer>().sprite = spriteCharging[spriteFrame];
            }
            else if (isMoving)
            {
                frameTime = 0.0833333f;
                if (spriteFrame >= spriteCharging.Length)
                {
                    spriteFrame = 0;
                }
                GetComponent<SpriteRenderer>().sprite = spriteCharging[spriteFrame];
            }
            else
            {
                frameTime = 1000000f;
                if (spriteFrame >= spriteCharging.Length)
                {
                    spriteFrame = 0;
                }

                GetComponent<SpriteRenderer>().sprite = spriteCharging[spriteFrame];
            }
            currTime += Time.deltaTime;
            if (currTime >= frameTime)
            {
                currTime = 0;
                spriteFrame += 1;
            }
        }
        else
        {
            // Outside the punch cycle the base class picks the sprite.
            base.LateUpdate();
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// Tests a rectangle on the +x side of the body against the Players layer; with hitboxSize (1,
    /// 2) at the origin its corners are (1, 1) and (0.45, -1.25).
    /// </summary>
    private bool CheckPunch()
    {
        return Physics2D.OverlapArea(new Vector2(transform.position.x  + hitboxSize.x, transform.position.y + hitboxSize.y / 2),
                                     new Vector2(transform.position.x + hitboxSize.x * 0.45f, transform.position.y - hitboxSize.y / 2f - 0.25f),
                                     1 << LayerMask.NameToLayer("Players"));
    }
}
