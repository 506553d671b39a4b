/*
 * Drives an enemy that enters and exits by the x positions of the Entrance and Exit objects and
 * hops at the player. When grounded within 3 units it jumps toward its facing side; while airborne
 * it turns toward the player at most once per turnCooldown; on the ground it keeps a 2.5 to 3 unit
 * gap. With no player it walks right and starts exiting.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class TomatoMan : ElectricianBehavior
{
    public float turnCooldown = 0.5f;
    public bool    hasTurned;
    public float turnTime;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        isExiting = false;
        exit = GameObject.FindWithTag("Exit");
        entrance = GameObject.FindWithTag("Entrance");
        Move("right");
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        if (Mathf.Abs(entrance.transform.position.x - transform.position.x) < enterDistance) {
            Move("right");
            Jump();
        }

        if (isExiting) {
            if (Mathf.Abs(exit.transform.position.x - transform.position.x) < 0.25f || exit.transform.position.x < transform.position.x) {
                Move("right");
                Jump();
            }
        }

        // A mid-air turn blocks the next one until turnTime exceeds turnCooldown.
        if (hasTurned) {
            turnTime += Time.deltaTime;
            if (turnTime > turnCooldown) {
                turnTime = 0f;
                hasTurned = false;
            }
        }

        if (!hasJumped) {
            if (player && Mathf.Abs(player.transform.position.x - transform.position.x) < 3f && !isFalling && !isJumping) {
                Jump();
                if (isJumping) {
                    hasJumped = true;
                    // The jump cooldown is redrawn between 0.5 and 1.5 s for each jump that takes
                    // off.
                    jumpCooldown = Random.Range(0.5f, 1.5f);
                }
                if (facingRight) {
                    Move("right");
                }
                else if (facingLeft) {
                    Move("left");
                }
            }
        }

        if (player) {
            if (!hasTurned) {
                if (isFalling || isJumping) { //turn around in the middle of the air, instead of in between jumps
                    // Each turn returns at once, ending this frame's Update.
                    if (player.transform.position.x < transform.position.x) {
                        Move("left");
                        hasTurned = true;
                        return;
                    } else if (player.transform.position.x > transform.position.x) {
                        Move("right");
                        hasTurned = true;
                        return;
                    }
                }
            }
            // Grounded spacing: over 3 units it closes in, from 2.5 to 3 it stops, under 2.5 it
            // moves away; a player 2 units to its left gives Move("right").
            if (!isFalling && !isJumping) {
                if (Mathf.Abs(player.transform.position.x - transform.position.x) > 3f) {
                    if (player.transform.position.x < transform.position.x) {
                        Move("left");
                        return;
                    } else if (player.transform.position.x > transform.position.x) {
                        Move("right");
                        return;
                    }
                } else if (Mathf.Abs(player.transform.position.x - transform.position.x) > 2.5f) {
                    if (player.transform.position.x < transform.position.x) {
                        Move("stop");
                        return;
                    } else if (player.transform.position.x > transform.position.x) {
                        Move("stop");
                        return;
                    }
                } else {
                     if (player.transform.position.x < transform.position.x) {
                        Move("right");
                        return;
                    } else if (player.transform.position.x > transform.position.x) {
                        Move("left");
                        return;
                    }
                }
            }
        } else {
            // Without a player it walks right, and the exit check above fires near the Exit
            // object.
            Move("right");
            isExiting = true;
        }
    }

    void LateUpdate() {
        base.LateUpdate();
    }

    void FixedUpdate()
    {
        base.FixedUpdate();
    }
}
