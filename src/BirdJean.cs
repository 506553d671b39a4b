/*
 * Drives an enemy whose jump grows stronger on each successive jump until it has jumped three
 * times, then returns to its normal jump. Start records the base jump velocity, and each Update
 * runs the shared ElectricianBehavior update before recomputing jumpInitVelocity from jumpCount.
 * While standing between the left exit and the exit, it jumps whenever the inherited hasJumped
 * cooldown allows and keeps its facing direction. It also jumps in near the entrance and hops once
 * it reaches or passes the exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof (EnemyBehavior))]
public class BirdJean : ElectricianBehavior
{
    public int jumpCount;
    public float origJumpVel;
    public float incJumpVel = 2.5f; //The amount by which Bird Jean will increase his jump velocity after each jump.
    public bool hasTripleJumped;
    public GameObject otherExit;

    protected override void Start()
    {
        base.Start ();
        isExiting = true;
        exit = GameObject.FindWithTag ("Exit");
        otherExit = GameObject.FindWithTag ("LeftExit");
        entrance = GameObject.FindWithTag ("Entrance");
        // Captured once, before any jump changes it, so every later velocity is measured from this
        // base.
        origJumpVel = jumpInitVelocity;
        Move ("right");
    }

    protected override void Update()
    {
        base.Update ();
        if (jumpCount < 3)
        {
            // With origJumpVel 10 and incJumpVel 2.5, jump counts 0, 1 and 2 give 10, 12.5 and 15.
            jumpInitVelocity = origJumpVel + (jumpCount * incJumpVel);
        }
        else
        {
            // A count of three restores the base velocity and sets hasTripleJumped, which from
            // then on stops jumps from being counted or starting the cooldown, so the ramp runs
            // once.
            jumpInitVelocity = origJumpVel;
            jumpCount = 0;
            hasTripleJumped = true;
        }
        //If small John is near entrance...
        if (Mathf.Abs(entrance.transform.position.x - transform.position.x) < enterDistance)
        {
            Move ("right");
            Jump ();
        }
        //Trick player into thinking you're going to exit.
        //If small john is near exit...
        if (isExiting && (Mathf.Abs (exit.transform.position.x - transform.position.x) < 0.25f || exit.transform.position.x < transform.position.x))
        {
            Move ("right");
            Jump ();
        }
        if (!hasJumped)
        {
            if (player)
            {
                // Jumps only while grounded and strictly between the left exit and the exit on the
                // x axis.
                if (!isFalling && !isJumping && otherExit.transform.position.x < transform.position.x && exit.transform.position.x > transform.position.x)
                {
                    Jump ();
                    if (isJumping && !hasTripleJumped)
                    {
                        hasJumped = true;
                        jumpCount++;
                    }
                    // Cleared on every attempt, so the inherited cooldown counts from zero once
                    // the enemy lands.
                    jumpTime = 0;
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
            }
            else
            {
                // With no player the ramp restarts at the base velocity.
                jumpCount = 0;
            }
        }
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
