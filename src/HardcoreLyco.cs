using UnityEngine;
/// <summary>
/// A hardcore electrician. It travels back and forth on the stage and shoots sphere projectiles.
/// </summary>
[RequireComponent(typeof(EnemyBehavior))]
public class HardcoreLyco : ElectricianBehavior
{
    public bool hasTurned, followPlayer;
    public float turnTime, attackTime, turnCooldown = 0.5f, stageBounds = 13, stopCooldown = 0.5f, stopTimer;
    public float minSpeed = 4.5f, maxSpeed = 6f, jumpSpeed = 6f, attackCooldown = 5f, attackInterval = 0.5f, colorChangeTime = 0.1f;
    public GameObject otherEntrance, otherExit;
    public bool resetSpeed, hasAttacked, moveRight = true, stop, hasStopped;
    public int attackCount;
    public Transform projectile;
    public float colorChangeTimer;
    public int colorCounter;

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        otherExit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("Entrance");
        otherEntrance = GameObject.FindWithTag("RightEntrance");
        // Registers a pool of 10 projectiles under the projectile's name; Shoot spawns by that
        // name, so the pool must exist before the first shot.
        ObjectManager.instance.AddNewObject(projectile.name, "Projectiles", 10, "Projectiles");
    }

    //Re-initializes all values for an object pool. This is a function that works with all electricians except for the big pierce.
    //Big Pierce overrides this function.
    protected override void Initialize()
    {
        base.Initialize();
        isExiting = false;
        Move("right");
        speed = maxSpeed;
        turnTime = 0;
        resetSpeed = false;
        // followPlayer is always cleared on reuse, so following happens only if something else
        // sets it.
        followPlayer = false;
        moveRight = true;
        attackTime = 0;
        hasAttacked = false;
        attackCount = 0;
        hasStopped = false;
        stop = false;
        stopTimer = 0;
    }
    protected override void Start()
    {
        //Initializes values
        base.Start();

    }

    protected override void Update()
    {
        base.Update();
        //If the electrician is exited and has not fell off the map or jumped
        if (isExiting)
        {
            if (!isFalling)
            {
                if (Mathf.Abs(-11 - this.transform.position.x) < enterDistance)
                {
                    if (moveRight)
                        Move("right");
                    Jump();
                }
                if (Mathf.Abs(8.5f - this.transform.position.x) < 0.25f || 8.5f < this.transform.position.x)
                {
                    Move("right");
                    Jump();
                }
            }
        }
        else
        {
            // Unlike the final boss, these entrance hops ignore facing, so it jumps at x -11 and
            // 11 whichever way it runs.
            if (Mathf.Abs(-11 - this.transform.position.x) < enterDistance)
            {
                if (moveRight)
                    Move("right");
                Jump();
                hasStopped = false;
            }
            if (Mathf.Abs(11 - this.transform.position.x) < enterDistance)
            {
                if (!moveRight)
                    Move("left");
                Jump();
                hasStopped = false;
            }
            if (Mathf.Abs(8.5f - this.transform.position.x) < enterDistance)
            {
                if (moveRight)
                    Move("right");
                Jump();
            }
            if (Mathf.Abs(-8.5f - this.transform.position.x) < enterDistance)
            {
                if (!moveRight)
                    Move("left");
                Jump();
            }
            //Travels right and left and does back and forth
            if (this.transform.position.x > stageBounds && !hasStopped)
            {
                moveRight = false;
                Move("stop");
                stop = true;

            }
            else if (this.transform.position.x < -stageBounds && !hasStopped)
            {
                moveRight = true;
                Move("stop");
                stop = true;
            }
            else if (hasStopped)
            {
                if (moveRight)
                    Move("right");
                else
                    Move("left");
            }
            //If the electrician is at the distance of the right or left of the x, it stops and creates a sphere projectile
            if (stop)
            {
                stopTimer += Time.deltaTime;
                if (stopTimer >= stopCooldown)
                {
                    hasStopped = true;
                    stop = false;
                    stopTimer = 0;

                }
            }
            else if (hasAttacked)
            {
                attackTime += Time.deltaTime;
                if (attackTime > attackCooldown)
                {
                    attackTime = 0;
                    hasAttacked = false;
                }
            }
            else
            {
                if (!hasAttacked)
                {
                    hasAttacked = true;
                    Shoot();
                }
            }
        }

        //Cool down timer. Turn time becomes 0 if greater than 0.5
        if (hasTurned)
        {
            turnTime += Time.deltaTime;
            if (turnTime > turnCooldown)
            {
                turnTime = 0;
                hasTurned = false;
            }
        }
        //If the character has not jumped and is found, the electrician jumps towards them
        if (!hasJumped && player.activeSelf)
        {
            if (Mathf.Abs(player.transform.position.x - this.transform.position.x) < 3 && !isFalling && !isJumping)
            {
                // Only jumps when the player is in front of it; a jump sets jumpCooldown to 0.5.
                if ((player.transform.position.x < this.transform.position.x && !facingRight) || (player.transform.position.x >= this.transform.position.x && !facingLeft))
                {
                    Jump();
                    if (isJumping)
                    {
                        hasJumped = true;
                        jumpCooldown = 0.5f;
                    }
                    if (facingRight)
                        Move("right");
                    else if (facingLeft)
                    {
                        Move("left");
                    }
                }
            }
        }
        //If the electrician does not jump, it will follow the player
        if (player.activeSelf)
        {
            if (!isFalling && !isJumping && followPlayer)
            {

                //If the player is the same level as the electrician or if the player is not the same level, it will follow them.
                if (Mathf.Abs(player.transform.position.x - this.transform.position.x) > 2.5f)
                {
                    if (player.transform.position.x < this.transform.position.x)
                    {
                        Move("left");
                    }
                    else if (player.transform.position.x > this.transform.position.x)
                    {
                        Move("right");
                    }
                }
                else if (player.transform.position.x < this.transform.position.x)
                {
                    Move("right");
                }
                else if (player.transform.position.x > this.transform.position.x)
                {
                    Move("left");
                }
            }
        }
        //If the player is dead, the electrician will run to the right.
        else
        {
            Move("right");
            isExiting = true;
        }
        //The electrician will slowdown if it lands on the ground.
        if (!isFalling && !isJumping && resetSpeed)
        {
            resetSpeed = false;
            speed = minSpeed;
        }
        //If the electrician is jumping or falling, it moves at jump speed. Otherwise, it will move at max speed.
        if (isFalling || isJumping)
        {
            speed = jumpSpeed;
        }
        else
        {
            speed = maxSpeed;
        }
        speed += Time.deltaTime;
        //Electrician's speed is at max speed
        if (speed >= maxSpeed)
        {
            speed = maxSpeed;
        }

    }

    protected override void LateUpdate()
    {
        //If the electrician is facing left, it will face left.
        if (facingLeft)
        {
            this.transform.localScale = new Vector3(-1, this.transform.localScale.y, this.transform.localScale.z);
        }
        else if (facingRight)
        {
            this.transform.localScale = new Vector3(1, this.transform.localScale.y, this.transform.localScale.z);
        }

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
        //Impleents animator into the electrician
        if (isFalling)
        {
            if (spriteFrame >= spriteFalling.Length)
            {
                spriteFrame = 0;
            }
            this.GetComponent<SpriteRenderer>().sprite = spriteFalling[spriteFrame];
        }
        else if (isMoving)
        {
            if (spriteFrame >= spriteRunning.Length)
            {
                spriteFrame = 0;
            }
            this.GetComponent<SpriteRenderer>().sprite = spriteRunning[spriteFrame];
        }
        else
        {
            if (spriteFrame >= spriteIdle.Length)
            {
                spriteFrame = 0;
            }
            this.GetComponent<SpriteRenderer>().sprite = spriteIdle[spriteFrame];
        }

        //The electrician's time per frame. Resets time if it is greater than the frame time
        currTime += Time.deltaTime;
        if (currTime >= frameTime)
        {
            currTime = 0;
            spriteFrame++;
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    private void Shoot()
    {
        if (facingLeft)
        {
            GameObject bullet;
            // Spawned from the pool rather than instantiated; the three messages set a fresh owner
            // each time since pooled bullets keep old state.
            bullet = ObjectManager.instance.Spawn2D(projectile.name, new Vector2(this.transform.position.x + this.transform.localScale.x / 2 + projectile.localScale.x / 2, this.transform.position.y)).transform.gameObject;
            bullet.SendMessage("SetSrcTag", this.tag);
            bullet.SendMessage("setGoRight", !facingLeft);
            bullet.SendMessage("setSource", this.transform);
        }
        else
        {
            GameObject bullet;
            bullet = ObjectManager.instance.Spawn2D(projectile.name, new Vector2(this.transform.position.x + this.transform.localScale.x / 2 - projectile.localScale.x / 2, this.transform.position.y)).transform.gameObject;
            bullet.SendMessage("SetSrcTag", this.tag);
            bullet.SendMessage("setGoRight", !facingLeft);
            bullet.SendMessage("setSource", this.transform);
        }
    }
}
