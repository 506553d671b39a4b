/*
 * Shared base for jumping enemies: it finds the player, hurts the player when the enemy lands on
 * them, runs a cooldown between jumps and animates the sprite. Start takes the player from
 * LevelManager.instance when there is one, otherwise from the title screen, and then calls
 * Character.Start. Each Update checks a thin strip under the feet for the Players layer, then
 * advances the jump cooldown; subclasses set hasJumped when they jump and wait for it to clear.
 * LateUpdate chooses the falling, running or idle sprites and flips the scale to match the facing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof (EnemyBehavior))]
public class ElectricianBehavior : Character
{
    public Sprite[] spriteIdle;
    public Sprite[] spriteRunning;
    public Sprite[] spriteFalling;
    public float jumpCooldown = 2f;
    /// <summary>
    /// When set, Update leaves isInvincible alone instead of clearing it, so a subclass can keep
    /// the enemy invincible.
    /// </summary>
    protected bool stayInvincible;
    public int spriteFrame; //Current index of sprite in Array
    public int currAnimSize; //Current Array size of sprite
    public float currTime; //Record elapsed time since last sprite change.
    public float frameTime; //How long a sprite will stay on the screen.
    public float enterDistance = 0.5f; //How close to the entrance the enemy jumps in.
    protected GameObject player;
    protected PlayerBehavior playerScript;
    protected GameObject exit;
    protected GameObject entrance;
    public float jumpTime;
    public bool hasJumped;

    protected override void Awake()
    {
        base.Awake ();
    }

    protected override void Start()
    {
        if (LevelManager.instance)
        {
            // Filled only when still empty, so a reference assigned before Start is kept.
            if (!player)
            {
                player = LevelManager.instance.player;
            }
            if (!playerScript)
            {
                playerScript = player.GetComponent<PlayerBehavior> ();
            }
        }
        else
        {
            if (!player)
            {
                player = TitleScreen.instance.titlePlayer;
            }
            if (!playerScript)
            {
                playerScript = player.GetComponent<TitlePlayerBehavior>();
            }
        }
        base.Start ();
    }

    protected override void OnEnable ()
    {
        // Runs on every enable, so each appearance starts with fresh timers and a new entry
        // distance.
        Initialize ();
    }

    protected override void Initialize()
    {
        base.Initialize ();
        // Each appearance picks its own distance between 0.1 and 2 units, so enemies jump in at
        // varied points.
        enterDistance = Random.Range (0.1f, 2f);
        jumpTime = 0;
        hasJumped = false;
        currTime = 0;
        spriteFrame = 0;
        frameTime = 0;
    }

    protected override void Update ()
    {
        // Only a descending enemy with a player under its feet deals damage; it becomes invincible
        // and its vertical velocity is set to half the initial jump velocity.
        if (CheckPlayer() && isFalling && !isJumping)
        {
            isInvincible = true;
            jumpVelocity = jumpInitVelocity/2;
            if (player)
            {
                playerScript.setKiller (GetComponent<EnemyBehavior>().enemyID);
                playerScript.takeDamage (1);
            }
        }
        else if (!stayInvincible)
        {
            isInvincible = false;
        }
        // The cooldown counts only while grounded; with jumpCooldown 2 the enemy must stand for
        // over two seconds before hasJumped clears.
        if (hasJumped && !isFalling && !isJumping)
        {
            jumpTime += Time.deltaTime;
            if (jumpTime > jumpCooldown)
            {
                jumpTime = 0;
                hasJumped = false;
            }
        }
        base.Update ();
    }

    protected virtual void LateUpdate()
    {
        Render (Time.deltaTime);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate ();
    }

    private void Render(float addedTime)
    {
        if (facingLeft)
        {
            transform.localScale = new Vector3 (-1, transform.localScale.y, transform.localScale.z);
        }
        else if (facingRight)
        {
            transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);
        }

        if (isFalling)
        {
            // A frame time of a million seconds keeps the frame from advancing in this state.
            frameTime = 1000000f;
            if (spriteFrame >= spriteFalling.Length) //If the sprite frame exceeds what is available, go back to the first.
            {
                spriteFrame = 0;
            }
            GetComponent<SpriteRenderer> ().sprite = spriteFalling[spriteFrame];
        }
        else if (isMoving)
        {
            // Roughly six frames per second while running.
            frameTime = 0.16666f;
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
        currTime += addedTime;
        if (currTime >= frameTime)
        {
            currTime = 0;
            spriteFrame++;
        }
    }

    protected bool CheckPlayer()
    {
        bool found = false;
        // The box is one hitbox wide and reaches from the bottom edge to 0.33 units below it, so
        // only a player directly beneath the feet is found.
        Collider2D chk = Physics2D.OverlapArea (new Vector2 (transform.position.x + hitboxSize.x * 0.5f, transform.position.y - (hitboxSize.y / 2)), new Vector2 (transform.position.x - hitboxSize.x * 0.5f, transform.position.y - (hitboxSize.y / 2) - 0.33f), 1 << LayerMask.NameToLayer ("Players"));
        if (chk) //If there is a player nearby,
        {
            found = true;
        }
        return found;
    }

    public override void KillMe()
    {
        base.KillMe ();
    }
}
