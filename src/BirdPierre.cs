/*
 * Drives an enemy whose jumps grow stronger in a chain, after which it follows the player and
 * sinks slowly under reduced gravity. jumpCount links the pieces: each jump that lifts off while
 * the enemy lies between the exit and otherExit markers increments it. The top of Update turns
 * that count into jumpInitVelocity, raises followPlayer and hasTripleJumped at 2, and resets
 * velocity, gravity and the count once it goes past 2. origJumpVel and origGravity, captured in
 * Start, are the baselines every change is computed from and restored to. When player is null or
 * destroyed, the enemy stops chaining and is marked as exiting.
 */
using UnityEngine;

[RequireComponent (typeof (EnemyBehavior))]

public class BirdPierre : ElectricianBehavior
{
    //The Bird Pierre can fly by jumping three consecutive times

    public int jumpCount;
    public float origJumpVel;
    public bool hasTripleJumped = false;
    public float incJumpVel = 2.5f;
    public float origGravity;
    public GameObject otherExit;
    public bool followPlayer = false;
    public bool hasTurned;
    public float turnTime;
    public float turnCooldown = 0.5f;

    protected override void Start(){
        base.Start();
        isExiting = false;
        otherExit = GameObject.FindWithTag("Exit");
        exit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("RightEntrance");
        origJumpVel = jumpInitVelocity;
        origGravity = playerGravity;
        Move("left");
    }


    protected override void Update()
    {
        base.Update();
        // With incJumpVel 2.5, count 0 gives origJumpVel, count 1 gives origJumpVel + 2.5 and
        // count 2 gives origJumpVel + 5.
        if (jumpCount < 2){
            jumpInitVelocity = origJumpVel + (jumpCount * incJumpVel);
            }
        else if (jumpCount == 2){
            jumpInitVelocity = origJumpVel + (jumpCount * incJumpVel);
            followPlayer = true;
            hasTripleJumped = true;
        }
        else{
            jumpInitVelocity = origJumpVel;
            jumpCount = 0;
            playerGravity = origGravity;
        }

        if (Mathf.Abs(entrance.transform.position.x - this.transform.position.x) < enterDistance){
            Move("left");
            Jump();
        }
        if(isExiting)
        {
            // Both branches stop horizontal movement and set jumpVelocity to 10 on every frame
            // while exiting.
            if (Mathf.Abs(exit.transform.position.x-this.transform.position.x)<0.25f || exit.transform.position.x > this.transform.position.x){
                Move("stop");
                jumpVelocity = 10f;
            }
            else{
                Move("stop");
                jumpVelocity = 10f;
            }
        }

        if(hasTurned){
            turnTime += Time.deltaTime;
            if(turnTime > turnCooldown){
              turnTime = 0f;
              hasTurned = false;
            }
        }
        if (!hasJumped){
            if(player){
                if(hasTripleJumped){
                    playerGravity = origGravity;
                }
                // A jump starts only from the ground and only while its x lies strictly between
                // exit.x and otherExit.x.
                if(!isFalling && !isJumping && otherExit.transform.position.x > this.transform.position.x && exit.transform.position.x < this.transform.position.x){
                    Jump();
                    if (isJumping)
                    {
                        hasJumped = true;
                        jumpCount ++;
                    }
                    // jumpTime is reset on every attempt, even when Jump did not lift off.
                    jumpTime = 0f;
                    if(facingRight){
                        Move("right");
                    }
                    else if (facingLeft){
                        Move("left");
                    }
                }
            }else{
                jumpCount = 0;
                isExiting = true;
            }
        } 
        else if(hasJumped && jumpVelocity <= 0f && jumpCount == 2){
            playerGravity = origGravity * 0.1f;
        }

        if (followPlayer && player){
            if(!hasTurned){
                if((isFalling || isJumping)){
                    if(player.transform.position.x < this.transform.position.x){ 
                        Move("left");
                        hasTurned = true;
                    }
                    else if(player.transform.position.x > this.transform.position.x){ 
                        Move("right");
                        hasTurned = true;
                    }
                }
            }
            if(!isFalling && !isJumping){
                if(Mathf.Abs(player.transform.position.x - this.transform.position.x) > 3f){
                    if(player.transform.position.x < this.transform.position.x){ 
                        Move("left");
                    }
                    else if(player.transform.position.x > this.transform.position.x){ 
                        Move("right");
                    }
                }else if(Mathf.Abs(player.transform.position.x - this.transform.position.x) > 2.5f){
                    if(player.transform.position.x < this.transform.position.x){ 
                        Move("stop");
                    }
                    else if(player.transform.position.x > this.transform.position.x){ 
                        Move("stop");
                    }
                }else{
                    if(player.transform.position.x < this.transform.position.x){ 
                        Move("right");
                    }
                    else if(player.transform.position.x > this.transform.position.x){ 
                        Move("left");
                    }
                }
            }
        }else if(!player){
            Move("left");
            isExiting = true;
            playerGravity = origGravity;
        }
        
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

}
