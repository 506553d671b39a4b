using UnityEngine;
/// <summary>
/// The script is a derived class of the ElectricianBehavior. It inherits from ElectricianBehavior and overrides behavior characteristics.
/// A small electrician that runs across the stage to the exit.
/// </summary>
[RequireComponent(typeof(EnemyBehavior))]
public class SmallLyco : ElectricianBehavior
{
    //Variables declared here
    public float minSpeed = 4.5f, maxSpeed = 6f;
    public bool resetSpeed;

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        entrance = GameObject.FindWithTag("Entrance");
    }

    //Re-initializes all values for an object pool. This is a function that works with all electricians except for the big pierce.
    //Big Pierce overrides this function.
    protected override void Initialize()
    {
        base.Initialize();
        // Starts out exiting, so it always runs straight right to the exit rather than patrolling.
        isExiting = true;
        Move("right");
        resetSpeed = false;
    }
    protected override void Start()
    {
        //Initializes values
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        //If the electrician is near the entrance, it will jump and reset its speed.
        if (Mathf.Abs(-11 - this.transform.position.x) < enterDistance)
        {
            Move("right");
            Jump();
            resetSpeed = true;
        }
        //If the electrician is exited and has not fell off the map or jumped in the middle of the air, it will jump. It will also reset to low speed if it jumps.
        if (isExiting)
        {
            if (Mathf.Abs(8.5f - this.transform.position.x) < 0.25f || 8.5f < this.transform.position.x)
            {
                Move("right");
                Jump();
                resetSpeed = true;
            }
        }
        //If the character has not jumped and is found, the electrician will jump towards them
        if (!hasJumped && player.activeSelf)
        {
            // Uses the full 2D distance, so a player above or below it by 2.5 or more does not
            // trigger the jump.
            if (Vector2.Distance(player.transform.position, this.transform.position) < 2.5f && !isFalling && !isJumping)
            {
                Jump();
                if (isJumping)
                {
                    hasJumped = true;
                    resetSpeed = true;
                }
                // jumpTime is cleared even when the jump did not start.
                jumpTime = 0;
                if (facingRight)
                    Move("right");
                else if (facingLeft)
                {
                    Move("left");
                }
            }
        }
        //Adding speed to the electrician if it has not reached max speed
        speed += Time.deltaTime;
        if (speed >= maxSpeed)
        {
            speed = maxSpeed;
        }
        //The electrician will slow down if it lands on the floor.
        if (!isFalling && !isJumping && resetSpeed)
        {
            resetSpeed = false;
            speed = minSpeed;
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
}
