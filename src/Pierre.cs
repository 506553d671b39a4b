/*
 * Drives a simple enemy on ElectricianBehavior that stays in exit mode. Initialize turns isExiting
 * on and sets it walking left. Update makes it hop near x=11, hop when the player comes within 2
 * units, and jump at x=-8.5 on the way out.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class Pierre : ElectricianBehavior
{

    protected override void Awake()
    {
        base.Awake();
        exit = GameObject.FindWithTag("LeftExit");
        entrance = GameObject.FindWithTag("RightEntrance");
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Initialize()
    {
        isExiting = true;
        Move("left");
        base.Initialize();
    }

    protected override void Update()
    {
        base.Update();

        // On every frame within enterDistance of x=11, it moves left and calls Jump.
        if (Mathf.Abs(11f - transform.position.x) < enterDistance)
        {
            Move("left");
            Jump();
        }

        //run off for exit
        if (isExiting)
        {
            if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f || -8.5f > transform.position.x)
            {
                Move("left");
                Jump();
            }
        }

        // Hops only when hasJumped is clear, the player is active and within 2 units, and the
        // enemy is grounded. hasJumped is set only if the jump started, and movement continues in
        // the facing direction.
        if (!hasJumped)
        {
            if (player.activeSelf)
            {
                if (Vector2.Distance(player.transform.position, transform.position) < 2f)
                {
                    if (!isFalling && !isJumping)
                    {
                        Jump();

                        if (isJumping)
                        {
                            hasJumped = true;
                        }


                        jumpTime = 0f;
                        if (facingRight)
                        {
                            Move("right");
                        }
                        else if (facingLeft)
                        {
                            Move("left");
                        }
                    }
                }
            }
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
