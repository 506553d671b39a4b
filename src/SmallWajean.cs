/*
 * Drives a small enemy that walks right from its first frame, jumping in near x = -11 and out past
 * x = 8.5. When the player comes within 2 units while it is grounded, it jumps in its facing
 * direction. Unless a slide cooldown runs, it queues a slide that starts on landing. During the
 * slide it punches the player on contact. LateUpdate holds the slide sprite while sliding and
 * otherwise defers to the base animation.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class SmallWajean : ElectricianBehavior
{
    // Animation variables
    // sliding
    public Sprite[] spriteSliding;

    // Slide variable
    public bool willSlide, isSliding, hasSlid;
    public float slideDuration = 0.5f;
    public float slideTime = 0.0f;
    public float slideCooldown = 1.0f;
    public float slideCdTime = 0.0f;
    public float punchForce = 10.0f;

    // Prespawn variables
    public float entryJumpSpeed = 4.0f;

    // Movement variables
    public float groundSpeed = 2.0f;
    public float slideSpeed = 5.0f;

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        entrance = GameObject.FindWithTag("Entrance");
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Initialize()
    {
        base.Initialize();
        // isExiting is set from the start, so the exit jump applies as soon as it reaches x = 8.5.
        isExiting = true;
        Move("right");

        willSlide = false;
        isSliding = false;
        hasSlid = false;
        slideTime = 0.0f;
        slideCdTime = 0.0f;
    }

    protected override void Update()
    {
        base.Update();

        // Jump in from the entrance
        if (Mathf.Abs(-11 - transform.position.x) < enterDistance)
        {
            // No entered flag here: each frame within enterDistance of x = -11 repeats the move,
            // speed and jump calls.
            Move("right");
            speed = entryJumpSpeed;
            Jump();
        }

        // If exiting, keep moving
        if (isExiting)
        {
            if (Mathf.Abs(8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x)
            {
                Move("right");
                // While sliding it still moves right here but skips the jump and keeps slideSpeed.
                if (!isSliding)
                {
                    speed = entryJumpSpeed;
                    Jump();
                }
            }
        }

        // React to player
        if (!hasJumped && player.activeSelf && Vector2.Distance(player.transform.position, transform.position) < 2.0f && !isFalling && !isJumping)
        {
            // Uses full 2D distance; hasJumped is only set if the jump actually started, while
            // jumpTime is reset either way.
            Jump();

            if (isJumping)
            {
                hasJumped = true;
            }

            jumpTime = 0.0f;

            if (facingRight)
            {
                Move("right");
            }
            else if (facingLeft)
            {
                Move("left");
            }

            // Cooldown for slide
            if (!hasSlid)
            {
                willSlide = true;
            }

        }

        if (!isFalling && !isJumping)
        {
            // A queued slide begins on the first grounded frame, resetting slideTime and switching
            // to slideSpeed; otherwise grounded speed returns to groundSpeed unless a slide is
            // running.
            if (willSlide)
            {
                willSlide = false;
                isSliding = true;
                slideTime = 0.0f;
                speed = slideSpeed;
            }
            else if (!isSliding)
            {
                speed = groundSpeed;
            }
        }

        // Increase hitbox for slide
        if (isSliding)
        {
            // Punching
            if (CheckPunch())
            {
                // Each frame of contact during the slide sends another punch.
                player.SendMessage("GetPunched", punchForce);
                player.SendMessage("setKiller", GetComponent<EnemyBehavior>().enemyID);
            }

            // The slide lasts slideDuration, then hasSlid blocks queuing a new one for
            // slideCooldown; with 0.5 and 1.0 the next slide can be queued 1.5 s after this one
            // began.
            slideTime += Time.deltaTime;
            if (slideTime >= slideDuration)
            {
                isSliding = false;
                hasSlid = true;
                speed = groundSpeed;
            }
        }

        // Slide cooldown
        if (hasSlid)
        {
            slideCdTime += Time.deltaTime;
            if (slideCdTime >= slideCooldown)
            {
                hasSlid = false;
                slideCdTime = 0.0f;
            }
        }

    }

    protected override void LateUpdate()
    {
        if (isSliding)
        {
            // The large frameTime holds the slide pose; all other animation is left to the base
            // LateUpdate.
            frameTime = 1000000.0f;

            if (spriteFrame >= spriteSliding.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spriteSliding[spriteFrame];
        }
        else
        {
            base.LateUpdate();
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// The hitbox points the way it faces, from 0.45 to 1 times hitboxSize.x, and reaches 0.25
    /// below the lower half-height.
    /// </summary>
    bool CheckPunch()
    {
        // Context in front
        float side = facingLeft ? -1 : 1;
        // side is -1 only when facing left, so facing neither way checks to the right.
        return Physics2D.OverlapArea(
                new Vector2(transform.position.x + side * hitboxSize.x, transform.position.y + hitboxSize.y / 2),
                new Vector2(transform.position.x + side * hitboxSize.x * 0.45f, transform.position.y - hitboxSize.y / 2 - 0.25f),
                1 << LayerMask.NameToLayer("Players"));
    }
}
