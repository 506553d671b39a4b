/*
 * Drives a lesser enemy that walks left, hops when the player comes within 2 units and, on landing
 * from that hop, kicks for at least kickDuration seconds before walking left again. wasJump
 * carries the hop into the landing check, and isKicking gates both the contact punch in Update and
 * the kick animation in LateUpdate. Initialize starts it already exiting, so the forced jump at or
 * past x = -8.5 is active from the outset, as is the one near x = 11.
 */
using UnityEngine;

[RequireComponent (typeof (EnemyBehavior))]

public class MiniPierce : ElectricianBehavior
{
    //The Mini Systems are lesser electricians designed to fight along side the main boss.

    public float punchForce = 10f;
    public float kickDuration = 1.5f;
    public float kickCooldown = 0.5f;
    /// <summary>
    /// Set when a player-triggered hop lifts off and consumed on landing to start a kick.
    /// </summary>
    public bool wasJump = false;
    public bool isKicking;
    public float kickTime;
    public float kickRestTime;
    public Sprite[] spriteKicking;

    protected override void Awake() {
        base.Awake();
        exit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("RightEntrance");
    }

    protected override void Initialize(){
        base.Initialize();
        isExiting = true;
        Move("left");
        wasJump = false;
        isKicking = false;
        kickTime = 0f;
        kickRestTime = 0f;
    }

    protected override void Start(){
        base.Start();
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
            if (Mathf.Abs(-8.5f-this.transform.position.x)<0.25f || -8.5f > this.transform.position.x){
                Move("left");
                Jump();
            }
        }

        // No new hop starts while kicking or while hasJumped is still set; here it is set only
        // when Jump actually lifts off.
        if (!hasJumped && !isKicking)
        {
            if(player.activeSelf){
                if (Vector2.Distance(player.transform.position, transform.position) < 2.0f && !isFalling && !isJumping)
                {
                        Jump();
                        if (isJumping)
                        {
                            hasJumped = true;
                            wasJump = true;
                            Move("stop");
                        }
                }
            }
        }

        // Landing after a player-triggered hop starts the kick, and clearing wasJump allows only
        // one kick per hop.
        if ((!isFalling && !isJumping) && wasJump && !isKicking)
        {
            wasJump = false;
            isKicking = true;
        }

        if(isKicking){
            if(player.activeSelf && CheckPunch()){ //kick
                player.SendMessage("GetPunched", -punchForce);
                player.SendMessage("setKiller", GetComponent<EnemyBehavior>().enemyID);
            }
            kickTime += Time.deltaTime;
            // The kick ends only on the ground, so with kickDuration 1.5 and the enemy airborne at
            // 1.6 s it ends on the first grounded frame after that.
            if (kickTime >= kickDuration && !isFalling && !isJumping)
                {
                    isKicking = false;
                    Move("left");
                    kickTime = 0f;
                }
        }
    }

    protected override void LateUpdate()
{
    if(isKicking){
        if (facingLeft) {
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        }
        else if (facingRight) {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        } 
        
        // With fixed 0.04 s frames, Last Kick plays on each even frame index, roughly every 0.08 s
        // at frame rates above 25.
        frameTime = 0.04f;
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
            if(spriteFrame % 2 == 0){
                SFXManager.instance.playSound("Last Kick");
            }            
        }
    }else{
        base.LateUpdate();   //player update dictates sprites
    }
}
    protected override void FixedUpdate(){
        base.FixedUpdate();
    }

    //custom functions
    bool CheckPunch(){
        return Physics2D.OverlapArea(new Vector2(this.transform.position.x, this.transform.position.y + hitboxSize.y/2), new Vector2(this.transform.position.x - hitboxSize.x, this.transform.position.y - hitboxSize.y/2 -0.25f), 1 << LayerMask.NameToLayer("Players"));
    }

}
