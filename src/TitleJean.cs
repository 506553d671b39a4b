/*
 * Drives a title-screen walker built directly on Character, keeping its own sprite sets, animation
 * counters and scene references. Each Update it walks right, jumps out at the Exit object, checks
 * for landing on a Players-layer collider and, on a hit, bounces and sends takeDamage, then picks
 * a sprite through Render.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class TitleJean : Character
{
    public Sprite[] spriteIdle;
    public Sprite[] spriteRunning;
    public Sprite[] spriteFalling;

    public float jumpTime;
    public float jumpCooldown = 2f;
    protected bool hasJumped;

    protected GameObject player;
    protected GameObject exit;
    protected GameObject entrance;

    public int spriteFrame;
    public int currAnimSize;
    public float currTime;
    public float frameTime;

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        entrance = GameObject.FindWithTag("Entrance");
    }

    protected override void Initialize()
    {
        
        base.Initialize();
        isExiting = true;
        hasJumped = false;
        jumpTime = 0f;

    }

    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        if (isExiting) {
            // The exit triggers within 0.5 of the Exit object or anywhere to its right.
            if (Vector2.Distance(exit.transform.position, transform.position) < 0.5f || exit.transform.position.x < transform.position.x) {
                Move("right");
                Jump();
            }
        }

        Move("right");

        // A stomp counts only while falling and not jumping; jumpVelocity becomes half the initial
        // jump velocity, and the damage message goes to the object found by the Player tag.
        if (checkPlayer() && isFalling && !isJumping) {
            isInvincible = true;
            jumpVelocity = jumpInitVelocity/2;
            GameObject.FindWithTag("Player").SendMessage("takeDamage", 1);
        } else {
            isInvincible = false;
        }

        Render(Time.deltaTime);
    }


    protected override void FixedUpdate() {
        base.FixedUpdate();
    }

    /// <summary>
    /// Flips the scale to the facing side, then shows falling, running or idle frames; falling and
    /// idle hold their frame through a huge frame time, while running advances about six frames per
    /// second.
    /// </summary>
    private void Render(float addedTime) {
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
            frameTime = 1000000f;
            if (spriteFrame >= spriteFalling.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spriteFalling[spriteFrame];
        }
        else if (isMoving)
        {
            frameTime = 0.16666f;
            if (spriteFrame >= spriteRunning.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spriteRunning[spriteFrame];
        }
        else
        {
            frameTime = 1000000f;
            if (spriteFrame >= spriteIdle.Length)
            {
                spriteFrame = 0;
            }

            GetComponent<SpriteRenderer>().sprite = spriteIdle[spriteFrame];
        }

        currTime += addedTime;
        if (currTime >= frameTime) {
            currTime = 0;
            spriteFrame += 1;
        }
    }

    /// <summary>
    /// The test area is a strip 0.9 hitbox widths wide reaching 0.5 units below the feet; with
    /// hitboxSize (1, 2) at the origin it spans x -0.45 to 0.45 and y -1 to -1.5.
    /// </summary>
    protected bool checkPlayer() {
        return Physics2D.OverlapArea(new Vector2(transform.position.x + (hitboxSize.x * .45f), transform.position.y - (hitboxSize.y/2)), new Vector2(transform.position.x - (hitboxSize.x * .45f), transform.position.y - ((hitboxSize.y/2) + .5f)), 1 << LayerMask.NameToLayer("Players"));
    }
}
