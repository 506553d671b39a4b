/*
 * Makes an enemy keep a set distance from the player along x, on top of the shared electrician
 * behaviour. Initialize resets it to head left with no turn pending. Each Update adds several
 * behaviours: a forced jump near x = 11, and, once exiting, a forced jump at or past x = -8.5. It
 * also hops when the player is within 3 units, turns toward the player in mid-air at most once per
 * cooldown, and follows a grounded spacing rule. If the player object is inactive, it heads left
 * and marks itself as exiting.
 */
using UnityEngine;

[RequireComponent (typeof (EnemyBehavior))]

public class BigPierre : ElectricianBehavior
{
    /// <summary>
    /// Set after a mid-air turn toward the player and cleared by Update once turnTime exceeds
    /// turnCooldown, so at most one mid-air turn happens per cooldown.
    /// </summary>
    public bool hasTurned;
    public float turnTime;
    public float turnCooldown = 0.5f;

    protected override void Start(){
        base.Start();
        isExiting = false;
        exit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("RightEntrance");
    }

    protected override void Initialize(){
        isExiting = false;
        Move("left");
        turnTime = 0f;
        jumpCooldown = 2.25f;
        hasTurned = false;
        base.Initialize();
    }

    protected override void Update()
    {
        base.Update();
        if (Mathf.Abs(11f - this.transform.position.x) < enterDistance){
            Move("left");
            Jump();
        }
        if(isExiting)
        {
            // The second test catches any frame where the enemy is already left of -8.5, which the
            // 0.25 window alone would miss after a large step.
            if (Mathf.Abs(-8.5f-this.transform.position.x)<0.25f || -8.5f > this.transform.position.x){
                Move("left");
                Jump();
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
            if(player.activeSelf){
                            if(Mathf.Abs(player.transform.position.x - this.transform.position.x) < 3f && !isFalling && !isJumping){
                            Jump();
                            // Jump may not lift off, so hasJumped and a new random jumpCooldown
                            // between 0.75 and 1.75 are set only when isJumping is now true.
                            if (isJumping)
                            {
                                hasJumped = true;
                                jumpCooldown = Random.Range(0.75f, 1.75f);
                            }
                            if(facingRight){
                                Move("right");
                            }
                            else if (facingLeft){
                                Move("left");
                            }
                        }
            }
        } 

        if (player.activeSelf){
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
            // Grounded spacing: beyond 3 units it closes in, between 2.5 and 3 it stops, and
            // closer than 2.5 it backs away. For example, a player at x = 0 and an enemy at x = 2
            // are 2 apart, so it moves right.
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
        }else{
            Move("left");
            isExiting = true;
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
