/*
 * Runs a boss as a four-state machine held in pierceState and changed through SwitchState, which
 * resets the timers, counters and attack cooldown belonging to the new state. While Entering, it
 * waits at x = 11 or x = -11, vanishing when the player leaves teleportDistance and warping to the
 * mirrored post on a later approach. Once warpCount reaches warpLimit, it is placed above the
 * player; on the x = -11 branch it also switches to Spinning. Spinning speeds up its flips to
 * minSpinTime, then shoots and hops every jumpInterval; four hops hand over to Jumping, which
 * jumps four times while shooting before returning to Spinning. isKicking, set true only on
 * entering Spinning, gates the contact punch in Update and the kick animation in LateUpdate.
 */
using UnityEngine;

[RequireComponent(typeof (EnemyBehavior))]

public class HardcorePierce : ElectricianBehavior
{
    //The Hardcore System function as the main boss and is equipped with remote teleportation

    protected enum AIState{Entering, Spinning, Jumping, Exiting}


    public float turnTime;
    public bool hasTurned;
    public bool isKicking;
    public float turnCooldown = 0.5f;
    /// <summary>
    /// Knockback magnitude sent with GetPunched; GetPunchForce negates it when facing left.
    /// </summary>
    public float punchForce = 10f;
    public float attackCooldown = 0.5f;
    /// <summary>
    /// SwitchState copies spinAttackCooldown into attackCooldown on entering Spinning and
    /// jumpAttackCooldown on entering Jumping.
    /// </summary>
    public float spinAttackCooldown = 0.5f;
    public float jumpAttackCooldown = 0.75f;
    public bool isEntering = true;
    /// <summary>
    /// Player distance below which an approach counts as being seen, and above which the boss may
    /// vanish.
    /// </summary>
    public float teleportDistance = 10.5f;
    public Sprite[] spriteKicking;
    /// <summary>
    /// Initialize sets this back to 2, overwriting any other assigned value.
    /// </summary>
    public int warpLimit = 2;
    /// <summary>
    /// Seconds between spin ticks: it starts at maxSpinTime and shrinks by spinDecrement each tick
    /// until clamped at minSpinTime. With the defaults, it goes 1, 0.8, 0.6, 0.4, then to 0.25 on
    /// the fourth tick.
    /// </summary>
    public float spinTime = 1f;
    public float minSpinTime = 0.25f;
    public float maxSpinTime = 1f;
    public float spinDecrement = 0.2f;
    public float attackTimer;
    /// <summary>
    /// Its parity decides which facing may shoot next in Spinning, so shots alternate sides.
    /// </summary>
    public int attackCount;
    /// <summary>
    /// Registered with ObjectManager in Awake under its name. Shoot spawns it by that name and uses
    /// its localScale.x for the spawn offset, so it must be assigned before Awake.
    /// </summary>
    public Transform projectile;
    public float jumpTimer;

    protected AIState pierceState;
    public float jumpInterval = 3f;
    public bool spinningUp = true;
    public bool hasEntered = false;
    /// <summary>
    /// Edge flag set on an approach and cleared on a retreat, so each crossing of teleportDistance
    /// is handled once.
    /// </summary>
    public bool wasSeen = false;
    public bool invisible = false;
    /// <summary>
    /// Set by a warp and cleared by an approach while visible; while set, a retreat does not make
    /// the boss vanish.
    /// </summary>
    public bool playerHasChecked = false;
    public int warpCount;
    private float spinTimer;
    public int jumpCount;
    /// <summary>
    /// Its parity picks which way the sprite scale is flipped on an airborne spin tick.
    /// </summary>
    public int spinCount;
    /// <summary>
    /// Counts ticks at full spin speed so Inter Kick plays on every third one.
    /// </summary>
    public int spinSoundCount;
    public bool spinningDown;

    public GameObject otherExit;
    public GameObject otherEntrance;

    /// <summary>
    /// Looks up the exit and entrance markers by tag and registers the projectile pool once per
    /// instance.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        otherExit = GameObject.FindWithTag("Exit");
        exit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("RightEntrance");
        otherEntrance = GameObject.FindWithTag("Entrance");

        ObjectManager.instance.AddNewObject(projectile.name, "Projectiles", 10, "Projectiles", null);
    }

    /// <summary>
    /// Calls base first, then resets every per-run field, so each run starts in Entering at
    /// maxSpinTime with no warps, shots or hops counted.
    /// </summary>
    protected override void Initialize(){
        base.Initialize();
        pierceState = AIState.Entering;
        warpLimit = 2;
        turnTime = 0;
        hasTurned = false;
        attackTimer = 0f;
        attackCount = 0;
        Move("left");
        isEntering = true;
        hasEntered = false;
        wasSeen = false;
        invisible = false;
        playerHasChecked = false;
        warpCount = 0;

        spinTime = maxSpinTime;
        spinTimer = 0f;
        attackTimer = 0f;
        jumpTimer = 0f;
        isKicking = false;

        jumpCount = 0;
        spinCount = 0;
        spinSoundCount = 0;
    }

    protected override void Start(){
        base.Start();     
    }

    protected override void Update()
    {
        base.Update();
        switch(pierceState){
            case AIState.Exiting:
                // Jumps once it is within 0.25 of x = 8.5 or past it, so overshooting in one frame
                // still triggers the exit; SwitchState below sends it on to the right.
                if (Mathf.Abs(8.5f-this.transform.position.x)<0.25f || 8.5f < this.transform.position.x){ 
                    Move("stop");
                    Jump();
                }
                break;

            case AIState.Entering:
                if(player.activeSelf){
                    // Waiting post at x = 11: the boss stops, faces left and runs the
                    // approach/retreat cycle here.
                    if (Mathf.Abs(11f - this.transform.position.x) < 0.5f){
                        facingRight = false;
                        facingLeft = true;
                        Move("stop");
                        // A visible boss only records the approach and clears playerHasChecked,
                        // and vanishes when the player then retreats. On the next approach while
                        // vanished, it mirrors to the other post, counts a warp and reappears, and
                        // playerHasChecked keeps the following retreat from hiding it. With
                        // warpLimit 2, this takes two vanish-and-return cycles.
                        if(Mathf.Abs(player.transform.position.x-this.transform.position.x)< teleportDistance && !wasSeen){
                            wasSeen = true;
                            if(invisible && !playerHasChecked){
                                playerHasChecked = true;
                                TeleportToOpposite();
                                warpCount++;
                                Appear();
                            }
                            else if(!invisible){
                                playerHasChecked = false;
                            }
                            
                            // Tested on every approach, so the approach that brings warpCount to
                            // warpLimit also jumps the boss and places it above the player in the
                            // same frame.
                            if(warpCount >= warpLimit){
                                isEntering = false;
                                Jump();
                                TeleportAbovePlayer();
                                Appear();
                            }
                        }
                        else if(wasSeen && Mathf.Abs(player.transform.position.x-this.transform.position.x) >teleportDistance){
                            wasSeen = false;
                            if(!playerHasChecked){
                                Disappear();
                            }
                        }
                    }
                    else if (Mathf.Abs(-11f - this.transform.position.x) < 0.5f){
                        facingRight = true;
                        facingLeft = false;
                        Move("stop");
                        if(Mathf.Abs(player.transform.position.x-this.transform.position.x)< teleportDistance && !wasSeen){ 
                            wasSeen = true;
                            if(invisible && !playerHasChecked){
                                playerHasChecked = true;
                                TeleportToOpposite();
                                warpCount++;
                                Appear();
                            }
                            else if(!invisible){
                                playerHasChecked = false;
                            }
                            
                            if(warpCount >= warpLimit){
                                isEntering = false;
                                Jump();
                                TeleportAbovePlayer();
                                Appear();
                                // Only this post hands over to Spinning; the x = 11 branch
                                // repositions the boss without changing state.
                                SwitchState(AIState.Spinning);
                            }
                        }
                        else if(wasSeen && Mathf.Abs(player.transform.position.x-this.transform.position.x) >teleportDistance){
                            wasSeen = false;
                            if(!playerHasChecked){
                                Disappear();
                            }
                        }
                    }

                }
                else{
                    // While the player is inactive during entry, it keeps heading left.
                    Move("left");
                }
            break;

            case AIState.Spinning:
                // Ticks once every spinTime seconds, measured against Time.time from spinTimer
                // rather than by summing frame deltas.
                if(spinTimer + spinTime <= Time.time){                      
                    spinTimer = Time.time;                    
                    // On the ground, a tick flips the facing flags; in the air, it flips the
                    // sprite scale directly, alternating by spinCount.
                    if(!isFalling && !isJumping){
                        if(facingRight){ 
                            facingLeft = true;
                            facingRight = false;
                        }
                        else{
                            facingLeft = false;
                            facingRight = true;
                        }
                    }
                    else{
                        if(spinCount%2==0){
                            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                        }else{
                            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                        }
                        spinCount++;
                    }

                    // Uses spinTime before this tick's decrement, so First Kick plays on each
                    // spin-up tick and Inter Kick on spinSoundCount 0, 3, 6 and so on at full
                    // speed.
                    if(spinTime <= minSpinTime){
                        if(spinSoundCount % 3== 0){
                            SFXManager.instance.playSound("Inter Kick");
                        }
                        spinSoundCount++;
                    }else{
                        SFXManager.instance.playSound("First Kick");
                    }
                    spinTime -= spinDecrement;                  
                    if(spinTime <= minSpinTime){
                        spinTime = minSpinTime;
                        // At full speed, each shot waits attackCooldown since the last. An even
                        // attackCount fires only while facing right and an odd one only while
                        // facing left.
                        if(attackTimer + attackCooldown <= Time.time){
                            if(attackCount % 2 == 0 && facingRight){
                                Shoot();
                                attackTimer = Time.time;
                                attackCount++;
                            }else if(attackCount % 2 == 1 && facingLeft){
                                Shoot();
                                attackTimer = Time.time;
                                attackCount++;
                            }
                        }
                        // Hops happen only from the ground at full speed, jumpInterval after the
                        // last one. Once four hops are counted, the next grounded tick switches to
                        // Jumping instead.
                        if(!isFalling && !isJumping){
                            Move("stop");
                            if(jumpCount >= 4){
                                SwitchState(AIState.Jumping);
                            }else if(jumpTimer + jumpInterval <= Time.time){
                                Jump();
                                jumpTimer = Time.time;
                                jumpCount++;
                                // Each hop is aimed toward the player's side, with ties going
                                // left.
                                if(player.activeSelf){
                                    if(player.transform.position.x <= this.transform.position.x){ 
                                        Move("left");
                                    }
                                    else{ 
                                        Move("right");
                                    }
                                } 
                            }
                        }
                    }

                    
                }
                
            break;

            case AIState.Jumping:
                // SwitchState zeroed jumpCount, so it jumps on four grounded frames and switches
                // back to Spinning on the next one. The count rises even if Jump does not lift
                // off.
                if(!isFalling && !isJumping){
                    if(jumpCount < 4){
                        Jump();
                        jumpCount++;
                    }else{
                        SwitchState(AIState.Spinning);
                    }
                   
                }
                // Faces the player every frame so shots head toward them.
                if(player.activeSelf){        
                    if(player.transform.position.x <= this.transform.position.x){
                        facingLeft = true;
                        facingRight = false;
                    }
                    else{
                        facingRight = true;
                        facingLeft = false;
                    }
                }
                // Fires every attackCooldown seconds whatever the facing; SwitchState set this to
                // jumpAttackCooldown, 0.75 by default.
                if(attackTimer + attackCooldown <= Time.time){
                    Shoot();
                    attackTimer = Time.time;
                }
            break;

        }

        // This runs every frame while the player is inactive, so SwitchState keeps the boss
        // heading right; at the exit it jumps out.
        if(!player.activeSelf){
            SwitchState(AIState.Exiting);
        }

        // Contact damage applies only while kicking, which only Spinning turns on, and the
        // knockback sign follows facing.
        if(player.activeSelf && CheckPunch() && isKicking){ //kick
                player.SendMessage("GetPunched", GetPunchForce());
                player.SendMessage("setKiller", GetComponent<EnemyBehavior>().enemyID);
        } 
      
    }

    /// <summary>
    /// Applies the new state's entry setup before storing it. It is called on every frame while the
    /// player is inactive, so Exiting's setup runs repeatedly.
    /// </summary>
    void SwitchState(AIState newState){
        switch(newState){
            case AIState.Exiting:
                isKicking = false;
                Move("right");
                break;
            
            case AIState.Entering:
                isKicking = false;
                break;

            case AIState.Jumping:
                SFXManager.instance.playSound("Last Kick");
                isKicking = false;
                jumpCount = 0;
                attackCooldown = jumpAttackCooldown;
                attackTimer = Time.time;
                break;

            case AIState.Spinning:
                spinTime = maxSpinTime;
                // Restarting all timers at Time.time makes the first spin tick wait maxSpinTime
                // and the first hop wait jumpInterval.
                spinTimer = Time.time;
                attackTimer = Time.time;
                jumpTimer = Time.time;
                isKicking = true;
                jumpCount = 0;
                attackCooldown = spinAttackCooldown;
                break;
        }
        pierceState = newState;
    }

    /// <summary>
    /// Visibility is done through the sprite colour's alpha alone; the invisible flag mirrors it
    /// for the Entering logic.
    /// </summary>
    void Appear(){
        this.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
        invisible = false;
    }

    /// <summary>
    /// Only the renderer colour and the flag change here; position is untouched.
    /// </summary>
    void Disappear(){
        this.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
        invisible = true;
    }

    /// <summary>
    /// Mirrors x about 0, so a boss waiting at x = 11 lands at x = -11, the other waiting post in
    /// Entering.
    /// </summary>
    void TeleportToOpposite(){
        this.transform.position = new Vector3(-this.transform.position.x, this.transform.position.y, this.transform.position.z);
    }
    void TeleportTo(Vector3 newPos){
        this.transform.position = newPos;
    }
    /// <summary>
    /// Places it at the player's x and y = 10, and sets z to 0.
    /// </summary>
    void TeleportAbovePlayer(){
        this.transform.position = new Vector3(player.transform.position.x, 10f, 0f);
    }



    /// <summary>
    /// Tests a box hitboxSize.x wide on the facing side. For example, hitboxSize (1, 2) at (0, 0)
    /// facing left covers x from -1 to 0 and y from -1.25 to 1. Only colliders on the Players layer
    /// count.
    /// </summary>
    bool CheckPunch(){
        bool checkPunchCond;
        if(facingLeft){
             checkPunchCond = Physics2D.OverlapArea(new Vector2(this.transform.position.x, this.transform.position.y + hitboxSize.y/2), new Vector2(this.transform.position.x - hitboxSize.x, this.transform.position.y - hitboxSize.y/2 -0.25f), 1 << LayerMask.NameToLayer("Players"));
        }      
        else{
             checkPunchCond = Physics2D.OverlapArea(new Vector2(this.transform.position.x, this.transform.position.y + hitboxSize.y/2), new Vector2(this.transform.position.x + hitboxSize.x, this.transform.position.y - hitboxSize.y/2 -0.25f), 1 << LayerMask.NameToLayer("Players"));
        }
        return checkPunchCond;
    }
    float GetPunchForce(){
        if(facingLeft){
            return -punchForce;
        }
        else{
            return punchForce;
        }
    }

    /// <summary>
    /// Spawns from transform.position.x + localScale.x/2, shifted by half the projectile width
    /// toward the facing side. For example, scale 1 facing right with projectile width 0.5 gives x
    /// + 0.75, while scale -1 facing left gives x - 0.75. It then sends the source tag, direction
    /// and source transform.
    /// </summary>
    void Shoot(){
        if(!this.facingRight){
            Component proj = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + (transform.localScale.x/2) - projectile.localScale.x / 2, transform.position.y, 0)).transform;
            proj.SendMessage("SetSrcTag", this.tag);
            proj.SendMessage("setGoRight", this.facingRight);
            proj.SendMessage("setSource", this.transform);
        }
        else{
            Component proj = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + (transform.localScale.x/2) + projectile.localScale.x / 2, transform.position.y, 0)).transform;
            proj.SendMessage("SetSrcTag", this.tag);
            proj.SendMessage("setGoRight", this.facingRight);
            proj.SendMessage("setSource", this.transform);
        }
    }

    /// <summary>
    /// While kicking, this takes over sprites from base. Grounded scale follows facing, airborne
    /// scale is left to the spin ticks, and frameTime = spinTime/4 gives four animation frames per
    /// spin tick, such as 0.0625 s frames at a 0.25 s spin.
    /// </summary>
    protected override void LateUpdate(){

        if(isKicking){
           
           if(!isFalling && !isJumping){  
               if (facingLeft) {
                    transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                }
                else if (facingRight) {
                    transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                } 
        } 
            
            frameTime = spinTime/4;
            //Resets the frame back to 0
            if (spriteFrame >= spriteKicking.Length)
            {
                spriteFrame = 0;
            }

            // Changing the sprite
            GetComponent<SpriteRenderer>().sprite = spriteKicking[spriteFrame];

            // Time to change the sprite upon each frameTime pass
            currTime += Time.deltaTime;
            if (currTime >= frameTime)
            {
                currTime = 0.0f;
                spriteFrame += 1;
            }
        }else{
            base.LateUpdate();   //player update dictates sprites
        }
    }
    protected override void FixedUpdate(){
        base.FixedUpdate();
    }

}
