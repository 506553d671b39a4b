using UnityEngine;

/// <summary>
/// The script is a derived class of the ElectricianBehavior. It inherits from ElectricianBehavior and overrides behavior characteristics.
/// The big pierce travels from the right to the left, meaning the player must avoid this pierce or get kicked.
/// </summary>
[RequireComponent(typeof(EnemyBehavior))]
public class BigPierce : ElectricianBehavior
{
    //Variables declared here
    public bool isKicking, hasEntered;
    public float kickTime, kickRestTime, punchForce = 10, kickDuration = 1.5f, kickCooldown = 0.5f, kickSpeed = 2f, groundSpeed = 2f;

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("RightEntrance");
    }

    //Re-initializes all values for an object pool.
    protected override void Initialize()
    {
        base.Initialize();
        isExiting = false;
        Move("left");
        isKicking = false;
        hasEntered = false;
        kickTime = 0;
        kickRestTime = 0;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        //If the big pierce is at the entrance, it jumps onto the stage.
        if (Mathf.Abs(11 - this.transform.position.x) < enterDistance)
        {
            Move("left");
            Jump();
            hasEntered = true;
        }
        //If the electrician is exited and has not fell off the map or jumped in the middle of the air, it will jump
        if (isExiting)
        {
            if (Mathf.Abs(-8.5f - this.transform.position.x) < 0.25f || -8.5f > this.transform.position.x)
            {
                Move("left");
                Jump();
            }
        }
        //If the big pierce is jumping, it uses the jump speed, otherwise the ground speed
        if (isJumping)
        {
            // Jump speed is fixed at 4 and not exposed like groundSpeed.
            speed = 4;
        }
        else
        {
            speed = groundSpeed;
        }
        //Kicks the player
        if (player.activeSelf && CheckPunch() && isMoving)
        {
            player.SendMessage("GetPunched", -punchForce);
            player.SendMessage("setKiller", GetComponent<EnemyBehavior>().enemyID);
        }
        //The big pierce is moving with a kick, otherwise it is in rest
        if (player.activeSelf && hasEntered)
        {
            if (isMoving)
            {
                // Alternates kickDuration seconds moving with kickCooldown seconds standing; it
                // only stops on the ground, so a kick never ends mid-air.
                kickTime += Time.deltaTime;
                if (kickTime >= kickDuration && !isFalling && !isJumping)
                {
                    Move("stop");
                    kickTime = 0;

                }
            }
            else
            {
                kickRestTime += Time.deltaTime;
                if (kickRestTime >= kickCooldown)
                {
                    Move("left");
                    kickRestTime = 0;
                }
            }
        }
        else if (!player.activeSelf)
        {
            Move("left");
            isExiting = true;
        }
    }

    protected override void LateUpdate()
    {
        //Binds animation onto the electrician
        if ((isMoving) && !isFalling && !isJumping)
        {

            if (facingLeft)
            {
                this.transform.localScale = new Vector3(-1, this.transform.localScale.y, this.transform.localScale.z);
            }
            else if (facingRight)
            {
                this.transform.localScale = new Vector3(1, this.transform.localScale.y, this.transform.localScale.z);
            }
            frameTime = 0.06f;
            {
                if (spriteFrame >= spriteRunning.Length)
                {
                    spriteFrame = 0;
                }
                this.GetComponent<SpriteRenderer>().sprite = spriteRunning[spriteFrame];
            }
            currTime += Time.deltaTime;
            if (currTime >= frameTime)
            {
                currTime = 0;
                spriteFrame++;
                // spriteFrame was just incremented, so case 0 only follows a wrap-around from a
                // negative value; the sounds mark frames 2, 4 and 6 of the kick cycle.
                switch(spriteFrame)
                {
                    case 0:
                        SFXManager.instance.playSound("First Kick");
                        break;
                    case 1:
                        break;
                    case 2:
                        SFXManager.instance.playSound("Inter Kick");
                        break;
                    case 3:
                        break;
                    case 4:
                        SFXManager.instance.playSound("First Kick");
                        break;
                    case 5:
                        break;
                    case 6:
                        SFXManager.instance.playSound("Last Kick");
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            base.LateUpdate();
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    private bool CheckPunch()
    {
        //Returns two vectors where if the player is within the frame, it is a hit.
        return Physics2D.OverlapArea(new Vector2(this.transform.position.x, this.transform.position.y + hitboxSize.y / 2), new Vector2(this.transform.position.x - hitboxSize.x, this.transform.position.y - hitboxSize.y / 2 - (0.25f)), 1 << LayerMask.NameToLayer("Players"));
    }
}
