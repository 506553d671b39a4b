using UnityEngine;

/// <summary>
/// The script is a derived class of the ElectricianBehavior. It inherits from ElectricianBehavior and overrides behavior characteristics.
/// The script holds all the defining characteristics of an normal electrician. Because this is the final boss, the electrician is overpowered and faster.
/// The only way to get past him is to jump over him.
/// </summary>
[RequireComponent(typeof(EnemyBehavior))]
public class FinalLyco : ElectricianBehavior
{
    //Variables declared here
    public bool hasTurned, followPlayer;
    /// <summary>
    /// The stop pause lasts stopCooldown seconds; turnTime only advances while hasTurned is set and
    /// clears after turnCooldown.
    /// </summary>
    public float turnTime, attackTime, turnCooldown = 0.5f, stageBounds = 13, stopCooldown = 0.5f, stopTimer;
    public float minSpeed = 4.5f, maxSpeed = 6f, jumpSpeed = 6f, attackCooldown = 5f, attackInterval = 0.5f, colorChangeTime = 0.1f;
    public GameObject otherEntrance, otherExit, tackles;
    public bool resetSpeed, hasAttacked, moveRight = true, stop, hasStopped, hasEntered;
    public int attackCount;
    public Transform projectile;
    public float colorChangeTimer;
    public int colorCounter;

    // Start is called before the first frame update
    new void Start()
    {
        //Initializes starting values
        base.Start();
        isExiting = false;
        exit = GameObject.FindWithTag("Exit");
        otherExit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("Entrance");
        otherEntrance = GameObject.FindWithTag("RightEntrance");
        Move("right");
        speed = maxSpeed;
    }

    private void Update()
    {
        base.Update();
        //If the electrician is exited and has not fell off the map or jumped
        if (isExiting)
        {
            if (!isFalling)
            {
                // While exiting, it hops at the left entrance and keeps jumping right from x 8.5
                // onward toward the exit.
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
            // A fall below y -6 puts it back at height -3 on the stageBounds edge on the side it
            // fell from.
            if (this.transform.position.y <= -6)
            {
                if (this.transform.position.x > 0)
                {
                    this.transform.position = new Vector3(stageBounds, -3, this.transform.position.z);
                }
                else
                {
                    this.transform.position = new Vector3(-stageBounds, -3, this.transform.position.z);
                }
            }
        }
        else
        {
            // Entrance hops only fire when facing into the stage, so it does not jump back out at
            // x -11 or 11; hasStopped is cleared so the next edge stop can happen.
            if ((Mathf.Abs(-11 - this.transform.position.x) < enterDistance) && facingRight)
            {
                if (moveRight)
                    Move("right");
                Jump();
                hasStopped = false;
            }
            if ((Mathf.Abs(11 - this.transform.position.x) < enterDistance) && facingLeft)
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
            //If the electrician falls off the stage, it is put back on the nearest side
            if (this.transform.position.y <= -6)
            {
                if (this.transform.position.x > 0)
                {
                    this.transform.position = new Vector3(stageBounds, -3, this.transform.position.z);
                }
                else
                {
                    this.transform.position = new Vector3(-stageBounds, -3, this.transform.position.z);
                }
            }
            //If the electrician is at the distance of the right or left of the x, it stops and creates a sphere projectile
            if (this.transform.position.x >= stageBounds && !hasStopped)
            {
                moveRight = false;
                Move("stop");
                stop = true;

            }
            else if (this.transform.position.x <= -stageBounds && !hasStopped)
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
            // A stop blocks shooting; otherwise it shoots once and then waits attackCooldown
            // seconds before the next shot.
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
        if (!hasJumped && player != null)
        {
            // Within 3 units and on the ground it jumps only when the player faces the same way it
            // does, so it leaps over the player's back; otherwise it turns around.
            if (Mathf.Abs(player.transform.position.x - this.transform.position.x) < 3 && !isFalling && !isJumping)
            {
                if ((player.transform.position.x < this.transform.position.x && !facingRight) || (player.transform.position.x >= this.transform.position.x && !facingLeft))
                {
                    // player is assumed to carry PlayerBehavior, which is looked up on every
                    // frame.
                    if ((facingRight && player.GetComponent<PlayerBehavior>().facingRight) || (facingLeft && player.GetComponent<PlayerBehavior>().facingLeft))
                    {
                        Jump();
                        if (isJumping)
                        {
                            hasJumped = true;
                        }
                        if (facingRight)
                            Move("right");
                        else if (facingLeft)
                        {
                            Move("left");
                        }
                    }
                    else
                    {
                        if (facingLeft)
                            Move("right");
                        else if (facingRight)
                        {
                            Move("left");
                        }
                    }
                }
            }
            else if (Mathf.Abs(player.transform.position.x - this.transform.position.x) < 3)
            {
                if (isFalling || isJumping)
                {
                    if ((player.transform.position.x < this.transform.position.x && !facingRight) || (player.transform.position.x >= this.transform.position.x && !facingLeft))
                    {
                        if (facingLeft)
                            Move("right");
                        else if (facingRight)
                        {
                            Move("left");
                        }
                    }
                }
            }

        }
        //If the electrician does not jump, it will follow the player
        if (player)
        {
            if (!isFalling && !isJumping && followPlayer)
            {

                //If the player is the same level as the electrician, it will follow them.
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
            // Speed is set here every frame, so the minSpeed assigned on landing just above is
            // overwritten at once.
            speed = jumpSpeed;
        }
        else
        {
            speed = maxSpeed;
        }
        // Adding deltaTime to maxSpeed always passes the cap below, so on the ground the speed
        // ends at maxSpeed.
        speed += Time.deltaTime;
        //Electrician's speed is at max speed
        if (speed >= maxSpeed)
        {
            speed = maxSpeed;
        }
        //The electrician is only vulnerable near the peak of its jump; otherwise it is invincible.
        if (isFalling || isJumping)
        {
            // Vulnerable only while the vertical speed is at most 75% of the launch speed, which
            // is near the top of the jump; rising or falling faster keeps it invincible.
            if (Mathf.Abs(jumpVelocity) <= jumpInitVelocity * 0.75f)
            {
                isInvincible = false;
            }
            else
            {
                isInvincible = true;
            }
        }
        else
        {
            isInvincible = true;
        }
    }

    void LateUpdate()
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

        // The run animation speeds up with speed: with min 4.5 and max 6 the thresholds are 5.5
        // and 5.0, so 6 gives 0.083 s per frame and 4.5 gives 0.167 s.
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
        // colorChangeTimer restarts at each change, so the color advances once per colorChangeTime.
        colorChangeTimer += Time.deltaTime;
        //Near the peak of its jump, the electrician is colorful.
        if ((isFalling || isJumping) && Mathf.Abs(jumpVelocity) <= jumpInitVelocity * 0.75f)
        {
            if (colorChangeTimer >= colorChangeTime)
            {
                colorChangeTimer = 0;
                colorCounter++;
                // Counter values 1..3 pick a color and any other value resets to 0, so one tick in
                // every four keeps the previous color.
                switch (colorCounter)
                {
                    case 1:
                        // Color channels are clamped to 0..1, so 255 acts as full intensity here;
                        // 128 is given as 128/255.
                        this.GetComponent<SpriteRenderer>().color = new Color(0, 255, 255, 1);
                        break;
                    case 2:
                        this.GetComponent<SpriteRenderer>().color = new Color(0, 128f / 255f, 255, 1);
                        break;
                    case 3:
                        this.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
                        break;
                    default:
                        colorCounter = 0;
                        break;
                }
            }
        }
        //Otherwise, the electrician is blue and transparent.
        else if (colorChangeTimer >= colorChangeTime)
        {
            colorChangeTimer = 0;
            colorCounter++;
            switch (colorCounter)
            {
                case 1:
                    this.GetComponent<SpriteRenderer>().color = new Color(0, 128f / 255f, 255, 0.4f);
                    break;
                case 2:
                    this.GetComponent<SpriteRenderer>().color = new Color(0, 0, 255, 0.4f);
                    break;
                default:
                    colorCounter = 0;

                    break;
            }
        }
        //The electrician's time per frame. Resets time if it is greater than the frame time
        currTime += Time.deltaTime;
        if (currTime >= frameTime)
        {
            currTime = 0;
            spriteFrame++;
        }
    }

    new void FixedUpdate()
    {
        base.FixedUpdate();
    }

    private void Shoot()
    {
        if (facingLeft)
        {
            Transform bullet;
            // The offset uses localScale.x, which is -1 when facing left, so the spawn point sits
            // half a unit to the side.
            bullet = Instantiate(projectile, new Vector3(this.transform.position.x + this.transform.localScale.x / 2 + projectile.localScale.x / 2, this.transform.position.y, 0), Quaternion.identity);
            bullet.SendMessage("SetSrcTag", this.tag);
            bullet.SendMessage("setGoRight", !facingLeft);
            bullet.SendMessage("setSource", this.transform);
        }
        else
        {
            Transform bullet;
            bullet = Instantiate(projectile, new Vector3(this.transform.position.x + this.transform.localScale.x / 2 - projectile.localScale.x / 2, this.transform.position.y, 0), Quaternion.identity);
            bullet.SendMessage("SetSrcTag", this.tag);
            bullet.SendMessage("setGoRight", !facingLeft);
            bullet.SendMessage("setSource", this.transform);
        }
    }
}
