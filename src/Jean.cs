/*
 * Runs the plain enemy: it jumps in near x = -11 and, since Initialize sets isExiting, jumps out
 * at or past x = 8.5. Otherwise it only reacts to the player, jumping toward its facing side when
 * the player comes within 2 units.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class Jean : ElectricianBehavior
{
    protected override void Awake() {
        base.Awake();
        exit = GameObject.FindWithTag("Exit");
        entrance = GameObject.FindWithTag("Entrance");

    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Initialize() {
        isExiting = true;

        Move("right");

        base.Initialize();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        
        if (Mathf.Abs((-11f) - transform.position.x) < enterDistance) {
            Move("right");
            Jump();
        }

        if (isExiting) {
            if (Mathf.Abs(8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x) {
                Move("right");
                Jump();
            }
        }

        if (!hasJumped) {
            if (player.activeSelf) {
                // Vector2.Distance counts vertical separation too; hasJumped is set only if Jump
                // set isJumping, while jumpTime restarts either way.
                if (Vector2.Distance(player.transform.position, transform.position) < 2f && !isFalling && !isJumping) {
                    Jump();
                    if (isJumping) {
                        hasJumped = true;
                    }
                    jumpTime = 0f;
                    if (facingRight) {
                        Move("right");
                    }
                    else if (facingLeft) {
                        Move("left");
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
