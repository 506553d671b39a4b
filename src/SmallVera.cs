/*
 * Controls the Small Vera enemy on top of ElectricianBehavior. Initialize sends it left. It jumps
 * when the player comes within 2 units and at the edges near x = 11 and x = -8.5. At each jump's
 * peak it glides with zero gravity for glideDuration seconds. Update sets the gliding flags that
 * LateUpdate reads to choose between the gliding sprites and the base animation.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]		// Small Vera needs EnemyBehavior

public class SmallVera : ElectricianBehavior {
	public float glideDuration = 2.5f;
	public bool isGliding = false;
	public bool hasGlid = false;
	public float glideTime = 0.0f;
	public Sprite[] spriteGliding;
	public float origGravity;
	public bool hasEntered = false;
	
	protected override void Awake() {
		base.Awake();
		exit = GameObject.FindWithTag("LeftExit");
		entrance = GameObject.FindWithTag("RightEntrance");
		// The gravity is saved so gliding can set playerGravity to zero and both Initialize and
		// the end of a glide can restore it.
		origGravity = playerGravity;
	}
	
	protected override void Initialize() {
		base.Initialize();
		
		isExiting = true;
		Move("left");
		
		isGliding = false;
		hasGlid = false;
		glideTime = 0.0f;
		playerGravity = origGravity;
		hasEntered = false;
	}
	
	protected override void Start() {
		base.Start();
	}
	
	protected override void Update() {
		base.Update();
		
		if (hasEntered && !isFalling && !isJumping) {
			hasJumped = false;
			hasEntered = false;
		}
		
		// Within enterDistance of x = 11 it keeps jumping left. Once it lands, hasEntered clears
		// hasJumped.
		if (Mathf.Abs(11.0f - transform.position.x) < enterDistance) {
			Move("left");
			Jump();
			if (isJumping) {hasJumped = true; hasGlid = false; hasEntered = true;}
		}
		
		if (isExiting) {
			// While exiting, it jumps left when it is within 0.25 of x = -8.5 or anywhere left of
			// it.
			if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f || -8.5f > transform.position.x) {
				Move("left");
				Jump();
				if (isJumping) {hasJumped = true; hasGlid = false;}
			}
		}
		
		
		if (!hasJumped) {
			if (player.activeSelf && Vector2.Distance(player.transform.position, transform.position) < 2 && !isFalling && !isJumping) {
				Jump();
				if (isJumping) {hasGlid = false; hasJumped = true; jumpCooldown = Random.Range(0.25f, 1.0f);}
				if (facingRight) {
					Move("right");
				} else if (facingLeft) {
					Move("left");
				}
			}
		} else if (hasJumped && jumpVelocity <= 0 && !hasGlid && !isGliding) {
			isGliding = true;
			jumpVelocity = 0.0f;
			playerGravity = 0;
		}
		
		
		if (isGliding) {
			jumpVelocity = 0.0f;
			glideTime += Time.deltaTime;
			if (glideTime >= glideDuration) {
				glideTime = 0.0f;
				isGliding = false;
				hasGlid = true;
				playerGravity = origGravity;
			}
		}
	}
	
	protected override void LateUpdate() {
		if (isGliding) {
			// This gives about six gliding frames per second. spriteFrame wraps to 0 once it
			// passes the end of the array.
			frameTime = 0.16666f;
			
			if (spriteFrame >= spriteGliding.Length) {
				spriteFrame = 0;
			}
			GetComponent<SpriteRenderer>().sprite = spriteGliding[spriteFrame];

			currTime += Time.deltaTime;
			if(currTime>=frameTime) {
				currTime=0.0f;
				spriteFrame += 1;
			}
		} else {
			base.LateUpdate();
		}
	}
	
	protected override void FixedUpdate() {
		base.FixedUpdate();
	}
}
