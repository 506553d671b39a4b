using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Chases the player, jumps when within 3 units, and may turn once per jump toward the player.
/// </summary>
[RequireComponent(typeof (EnemyBehavior))]
public class BigJean : ElectricianBehavior
{
    public float turnCooldown = 0.5f;
    public bool hasTurned;
    public float turnTime;

    protected override void Start()
    {
        base.Start ();
        exit = GameObject.FindWithTag ("Exit");
        entrance = GameObject.FindWithTag ("Entrance");
    }
        
    protected override void Initialize()
    {
        isExiting = false;
        Move ("right");
        turnTime = 0;
        // Set before base.Initialize; the shorter cooldown applies only until the first chase jump
        // replaces it with a random value.
        jumpCooldown = 1.375f;
        hasTurned = false;
        base.Initialize ();
    }

    protected override void Update()
    {
        //If small John is near entrance...
        if (Mathf.Abs(-11f - transform.position.x) < enterDistance)
        {
            Move ("right");
            Jump ();
        }
        //Trick player into thinking you're going to exit.
        //If small john is near exit...
        if (isExiting && (Mathf.Abs (8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x))
        {
            Move ("right");
            Jump ();
        }

        if (hasTurned)
        {
            turnTime += Time.deltaTime;

            if (turnTime > turnCooldown)
            {
                turnTime = 0;
                hasTurned = false;
            }
        }

        // Jumps at the player when within 3 units; player is dereferenced without a null check, so
        // a player must be assigned.
        if (!hasJumped && player.activeSelf && Mathf.Abs (player.transform.position.x - transform.position.x) < 3f && !isFalling && !isJumping)
        {
            Jump ();
            if (isJumping)
            {
                hasJumped = true;
                // Each jump sets a new random cooldown between 0.5 and 1.5 seconds.
                jumpCooldown = Random.Range (0.5f, 1.5f);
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

        //Move towards the player if you are not jumping.
        if (player.activeSelf)
        {
            //Large John does have the tendency to turn during a jump, but only once.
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
                //If the player is close, stop and then run in said direction after turning.
                else if (Mathf.Abs (player.transform.position.x - transform.position.x) > 2.5f)
                {
                    //If the player is to the left, stay idle as John prepares to dash at the player.
                    if (player.transform.position.x < transform.position.x)
                    {
                        Move ("stop");
                    }
                    //If the player is to the right, stay idle as John prepares to dash at the player.
                    else if (player.transform.position.x > transform.position.x)
                    {
                        Move ("stop");
                    }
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
        else
        {
            Move ("right");
            isExiting = true;
        }
        base.Update ();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate ();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate ();
    }
}
