/*
 * Drives an enemy that enters moving right, then each frame picks a speed from its state, follows
 * the player or turns to face Tackles, and punches either one when they overlap its hitboxes.
 * Update sets movement, facing, invincibility and the punch animation flags. LateUpdate reads
 * those flags to pick a sprite array and mirror the sprite, and hands plain walking and idling
 * back to the base class. The overlap checks build boxes from hitboxSize and hitboxOffset ahead of
 * or above the enemy. The punch helpers deliver hits to the player by message and to
 * Tackles.instance by direct call.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class FinalJohn : ElectricianBehavior
{

	/// <summary>
	/// Set on every frame spent within 3 units of Tackles; while it is set and he is away from
	/// Tackles, his facing stays frozen until turnCooldown has passed since turnTime.
	/// </summary>
	public bool hasTurned;
	/// <summary>
	/// Refreshed on each frame near Tackles, so the cooldown counts from the last such frame, not
	/// the first.
	/// </summary>
	public float turnTime;
	
    /// <summary>
    /// With 0.5, invincibility returns half a second after he last stood within 3 units of Tackles.
    /// </summary>
    public float turnCooldown = 0.5f;
	/// <summary>
	/// Overwritten in Update: 20 for a standing punch, 10 while sliding and 0 for upward punches.
	/// While faking none of these run, so the punch uses whichever value was set last.
	/// </summary>
	public float punchForce = 10f; // how much the fists will knock away the enemy
	public float punchDuration = 0.5f; // how long the fists will last
	public float punchCooldown = 1f; // how long after a punch it can punch again
	
	public float slideDuration = 0.5f; // how long he will slide for
	public float chargeDuration = 0.333f; // how long after he slides he begins to charge
	public float fakeChargeUpDuration = 3f; // how long he will charge even if the sides are clear
	
	// Speeds
	public float groundSpeed = 2f;
	/// <summary>
	/// Update picks one speed per frame in this priority: air (fakeAirSpeed when faking), then
	/// slide, then fake, then ground.
	/// </summary>
	public float airSpeed = 4f;
	public float slideSpeed = 6f;
	
	public float fakeSpeed = 3f;
	public float fakeAirSpeed = 4.5f;
	
	public float followDistance = 4f; // How close to follow the player
	public float waitDistance = 3f; // How close to the border to gooooo back

	
	// Animations
	public Sprite[] spritePunching;
	public Sprite[] spriteUpPunching;
	/// <summary>
	/// Shared by the short and upward punch flags; Update clears whichever flag is set once
	/// shortPunchAnimationTime reaches this.
	/// </summary>
	public float shortPunchAnimationDuration = 0.25f;
	public Sprite[] spriteFaking;
	public Sprite[] spriteFakingIdle;
	public Sprite[] spriteFakingJumping;


	public Sprite[] spriteSliding;
	
	// Variables
	public bool isPunching = false;
	public bool isCharging = false;
	public bool isFaking = false;
	public bool isSliding = false;
	
	
	/// <summary>
	/// While true, Update runs only the entrance jump in place of speed selection and skips
	/// following, but the punch checks still run.
	/// </summary>
	public bool isEntering = true;
	
	public float punchRestTime = 0;
	public float slideTime = 0;
	public float fakeChargeUpTime = 0;
	
	public bool playShortPunchAnimation = false;
	public bool playUpwardPunchAnimation = false;
	public float shortPunchAnimationTime = 0;
	/// <summary>
	/// Speed used for the single entrance jump; it is replaced by groundSpeed once he lands.
	/// </summary>
	public float entryJumpSpeed = 4f;
	
	public bool wasJump = false; // Keeps track of if he's jumping to fake
	
	public GameObject tackles;
	public GameObject otherExit;

	/// <summary>
	/// colorCounter goes 1, 2, 3, then resets at 4, so with 0.1 one colour cycle takes 0.4 s and
	/// white is held for two steps.
	/// </summary>
	public float colorChangeTime = 0.1f;
	public float colorChangeTimer;
	public int colorCounter;
	
	public float readyDistance = 3f;

	/// <summary>
	/// Cleared while he is within 3 units of Tackles, so he stops in place instead of chasing the
	/// player.
	/// </summary>
	public bool followPlayer = true;
	
	/// <summary>
	/// Runs the base setup first so the inherited state exists, then looks up the scene objects by
	/// tag; he starts moving right and invincible.
	/// </summary>
	void Start ()
	{
		base.Start();

		isExiting = false;
		tackles = GameObject.FindWithTag("Tackles");
		exit = GameObject.FindWithTag("Exit");
		entrance = GameObject.FindWithTag("Entrance");
		otherExit = GameObject.FindWithTag("LeftExit");
		
		Move("right");
	
		isInvincible = true;
		stayInvincible = true;
	}
	
	/// <summary>
	/// Force is scaled by 1.5 before sending, so a standing punch of 20 reaches the player as 30
	/// and a slide punch of 10 as 15; the sign carries the direction.
	/// </summary>
	void Punch(float force)
	{
		player.SendMessage("GetPunched", force * 1.5f);
		player.SendMessage("setKiller", GetComponent<EnemyBehavior>().enemyID);
	}
	
	/// <summary>
	/// Does nothing when no Tackles instance exists.
	/// </summary>
	void PunchTackles(float force)
	{
		if (Tackles.instance)
		{
			Tackles.instance.GetPunched(force);
		}
	}
	
	/// <summary>
	/// The force argument is not used; the player gets 40 each time.
	/// </summary>
	void PunchUpward(float force)
	{
		player.SendMessage("GetPunchedUpward", 40);
		player.SendMessage("setKiller", GetComponent<EnemyBehavior>().enemyID);
	}
	
	void PunchTacklesUpward(float xForce, float yForce)
	{
		if (Tackles.instance)
		{
			Tackles.instance.GetPunchedUpward(Mathf.Abs(Tackles.instance.transform.position.x - transform.position.x), 40);
		}
	}
	
	/// <summary>
	/// Works in four stages each frame: entrance or speed choice, the exit jump, facing and
	/// movement relative to Tackles and the player, and then the punch checks with their animation
	/// timers.
	/// </summary>
	void Update ()
	{
		base.Update();
		
		if (isEntering)
		{
			// Entrance: within enterDistance of x = -11 he jumps once. When he is grounded again
			// with hasJumped set, entering ends, jumpTime resets and ground speed takes over.
			if (Mathf.Abs(-11f - transform.position.x) < enterDistance && !hasJumped)
			{
				Move("right");
				speed = entryJumpSpeed;
				Jump();
				hasJumped = true;
			}
			else if (!isJumping && !isFalling && hasJumped)
			{
				hasJumped = false;
				jumpTime = 0;
				isEntering = false;
				speed = groundSpeed;			
			}
			else 
				Move("right");
			
		}
		
		else if (isJumping || isFalling)
		{
			// Airborne speed takes priority over sliding and ground faking.
			if (isFaking)
			{
				speed = fakeAirSpeed;
			}
			else
			{
				speed = airSpeed;
			}
		}
		
		else if (isSliding)
		{
			speed = slideSpeed;
		}
		
		else if (isFaking)
		{
			speed = fakeSpeed;
		}
		
		else
		{
			speed = groundSpeed;
		}
		
		if (isExiting)
		{
			// Exiting: once at or past x = 8.5, or within 0.25 to its left, he keeps moving right
			// and calls Jump on every frame.
			if (Mathf.Abs(8.5f - transform.position.x) < 0.25f || 8.5f < transform.position.x)
			{
				Move("right");
				Jump();
			}
		}
		
		
		
		// Following needs both Tackles and the player. With Tackles gone but the player alive,
		// neither this block nor the !player branch runs.
		if (Tackles.instance && player && !isEntering)
		{
			// When close to Tackles, turn to face him and stop following the player
			if(Mathf.Abs(Tackles.instance.transform.position.x - transform.position.x) <= 3)
			{
				// Near Tackles he faces Tackles, and he drops invincibility only when the player
				// stands on his other side, behind him.
				hasTurned = true;
				turnTime = Time.time;
				followPlayer = false;
				
				if (Tackles.instance.transform.position.x >= transform.position.x)
				{
					facingRight = true;
					facingLeft = false;
					
					// Example: Tackles at x = 2, he at 0, player at -1. He faces right, and the
					// player behind him can hit him.
					if (player.transform.position.x < transform.position.x)
					{
						isInvincible = false;
					}
				}
				
				else
				{
					facingLeft = true;
					facingRight = false;
					
					if (player.transform.position.x >= transform.position.x)
					{
						isInvincible = false;
					}
				}
			}
			
			else if (!hasTurned) // Turn towards player
			{
				followPlayer = true;
				
				if (player.transform.position.x >= transform.position.x)
				{
					facingRight = true;
					facingLeft = false;
				}
				
				else
				{
					facingLeft = true;
					facingRight = false;
				}
			}
			
			else if (turnCooldown + turnTime <= Time.time)
			{
				// Reached only when he is farther than 3 from Tackles and turnCooldown has passed
				// since the last close frame; until then his facing stays as it was.
				isInvincible = true;
				hasTurned = false;
			}
			
			if (transform.position.x <= -8.5f || transform.position.x >= 8.5f) // Leaves the screen and then comes back
			{
				// At the screen edge he turns back toward the player even in mid-air, unless he is
				// holding near Tackles.
				if(!followPlayer)
				{
					Move("stop");
				}
				
				else if (player.transform.position.x <= transform.position.x)
				{
					Move("left");
				}
				
				else if (player.transform.position.x > transform.position.x)
				{
					Move("right");
				}
			}
			
			else if (!isFalling && !isJumping)
			{
				// Inside the screen his direction is only set while grounded, so a jump keeps its
				// heading.
				if (followPlayer)
				{
					if (player.transform.position.x <= transform.position.x)
					{
						Move("left");
					}
					
					else if (player.transform.position.x > transform.position.x)
					{
						Move("right");
					}
				}
				
				else
				{
					Move("stop");
				}
			}
		}
		
		
		
		else if (!player) // Player died, run off screen
		{
			// Without a player he runs right and enters the exiting state, which triggers the jump
			// near x = 8.5 above.
			Move("right");
			isExiting = true;
		}

		
		
		// Punching
		// Check to see if punching high
		if (checkVerticalPunch())
		{
			// Upward hits do not check isInvincible, unlike the side punch below. PunchUpward
			// ignores punchForce, so zeroing it here only changes a later side punch this frame
			// while faking.
			if (!isFaking && !isSliding)
			{
				punchForce = 0;
				playShortPunchAnimation = false;
				playUpwardPunchAnimation = true;
			}
			
			else if (isSliding)
			{
				punchForce = 0;
			}
			
			PunchUpward(punchForce);
		}
		
		// A side punch on the player also needs isInvincible, so none lands while his guard is
		// down.
		if (checkPunch() && isInvincible)
		{				
			if (!isFaking && !isSliding)
			{
				punchForce = 20f;
				playShortPunchAnimation = true;
				playUpwardPunchAnimation = false;
			}
			
			else if (isSliding)
			{
				punchForce = 10f;
			}
				
			if (facingRight)
			{
				Punch(punchForce);
			}
			
			else if (facingLeft)
			{
				// Negative force sends the player to the left.
				Punch(-1*punchForce);
			}
		}
		
		// A Tackles hit in the upper band takes precedence; the side punch on Tackles is only
		// tested when that misses.
		if (checkVerticalTacklesPunch())
		{
			if (!isFaking && !isSliding)
			{
				punchForce = 0;
				playShortPunchAnimation = false;
				playUpwardPunchAnimation = true;
			}
			
			else if (isSliding)
			{
				punchForce = 0;
			}
			
			if (facingRight)
			{
				PunchTacklesUpward(punchForce, punchForce);
			}
			
			else if (facingLeft)
			{
				// PunchTacklesUpward ignores both arguments; it sends the horizontal distance
				// between Tackles and this enemy plus a fixed 40.
				PunchTacklesUpward(punchForce, -1*punchForce);
			}
		}
		
		else if (checkTacklesPunch())
		{
			if (!isFaking && !isSliding)
			{
				punchForce = 20f;
				playShortPunchAnimation = true;
				playUpwardPunchAnimation = false;
			}
			
			else if (isSliding)
			{
				punchForce = 10f;
			}
				
			if (facingRight)
			{
				PunchTackles(punchForce);
			}
			
			else if (facingLeft)
			{
				PunchTackles(-1*punchForce);
			}
		}
		
		// Let short punch animation last for a few frames
		if (playShortPunchAnimation == true)
		{
			// Both animation flags share this timer. A flag is set again on each frame the target
			// stays in range, so the animation restarts as soon as it is cleared.
			shortPunchAnimationTime += Time.deltaTime;
			
			if (shortPunchAnimationTime >= shortPunchAnimationDuration)
			{
				playShortPunchAnimation = false;
				shortPunchAnimationTime = 0;
			}
		}
		
		else if (playUpwardPunchAnimation)
		{
			shortPunchAnimationTime += Time.deltaTime;
			
			if (shortPunchAnimationTime >= shortPunchAnimationDuration)
			{
				playUpwardPunchAnimation = false;
				shortPunchAnimationTime = 0;
			}
		}
	}

	/// <summary>
	/// Picks one animation by priority: upward punch, short punch, faking, sliding, then the base
	/// walk or idle. spriteFrame and currTime are shared with the base animation, so each branch
	/// wraps spriteFrame to its own array length before indexing.
	/// </summary>
	void LateUpdate()
	{
		if (playUpwardPunchAnimation) // Punching upward animation
		{
			if (facingLeft)
			{
				transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
			}
			
			else if (facingRight)
			{
				transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
			}

			// About 0.167 s per sprite frame, roughly six frames per second.
			frameTime = 0.1666666f * 1f;

			print(spriteFrame);
			// If the frame is after the end go back to the beginning
			if (spriteFrame >= spriteUpPunching.Length)
			{
				spriteFrame = 0;
			}
			
			// Set the sprite to the current frame
			GetComponent<SpriteRenderer>().sprite = spriteUpPunching[spriteFrame];
			
			// Start animating sprite after each frame
			currTime += Time.deltaTime;

			if (currTime >= frameTime) 
			{
				currTime = 0f;
				spriteFrame++;
			}
		} // Close punching upward animation
		
		else if (playShortPunchAnimation) // Short Punching animation
		{
			if (facingLeft)
			{
				transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
			}
			
			else if (facingRight)
			{
				transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
			}

			frameTime = 0.1666666f * 1f;

			print(spriteFrame);
			// If the frame is after the end go back to the beginning
			if (spriteFrame >= spritePunching.Length)
			{
				spriteFrame = 0;
			}
			
			// Set the sprite to the current frame
			GetComponent<SpriteRenderer>().sprite = spritePunching[spriteFrame];
			
			// Start animating sprite after each frame
			currTime += Time.deltaTime;

			if (currTime >= frameTime) 
			{
				currTime = 0f;
				spriteFrame++;
			}
		} // Close Short Punching animation
		
		else if (isFaking) // Faking animation
		{
			if (facingLeft)
			{
				transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
			}
			
			else if (facingRight)
			{
				transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
			}
			
			if (isFalling || isJumping)
			{
				// A frame time this large stops spriteFrame from advancing, so the jumping, idle
				// and sliding poses hold whatever frame index is current.
				frameTime = 1000000f;

				if (spriteFrame >= spriteFakingJumping.Length)
				{
					spriteFrame = 0;
				}
				
				GetComponent<SpriteRenderer>().sprite = spriteFakingJumping[spriteFrame];
			}
			
			else if (isMoving)
			{
				frameTime = 0.1666666f * 1f;

				print(spriteFrame);
				// If the frame is after the end go back to the beginning
				if (spriteFrame >= spriteFaking.Length)
				{
					spriteFrame = 0;
				}
				
				// Set the sprite to the current frame
				GetComponent<SpriteRenderer>().sprite = spriteFaking[spriteFrame];
			}
			
			else
			{
				frameTime = 1000000f;

				if (spriteFrame >= spriteFakingIdle.Length)
				{
					spriteFrame = 0;
				}
				
				GetComponent<SpriteRenderer>().sprite = spriteFakingIdle[spriteFrame];
			}
			
			// Start animating sprite after each frame
			currTime += Time.deltaTime;

			if (currTime >= frameTime) 
			{
				currTime = 0f;
				spriteFrame++;
			}
		}

		
		else if (isSliding) // Sliding Animation
		{
			if (facingLeft)
			{
				transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
			}
			
			else if (facingRight)
			{
				transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
			}

			
			frameTime = 1000000f;

			if (spriteFrame >= spriteSliding.Length)
			{
				spriteFrame = 0;
			}
			
			GetComponent<SpriteRenderer>().sprite = spriteSliding[spriteFrame];
			
			// Start animating sprite after each frame
			currTime += Time.deltaTime;

			if (currTime >= frameTime) 
			{
				currTime = 0f;
				spriteFrame++;
			}
		}
		
		else // Walking/Idling
		{
			base.LateUpdate();
		}



		
		// Change colors cause why not?
		colorChangeTimer += Time.deltaTime;
		
		if (colorChangeTimer >= colorChangeTime)
		{
			colorChangeTimer = 0;
			colorCounter ++;
			
			switch (colorCounter)
			{
				case 1:
					GetComponent<SpriteRenderer>().color = new Color(255, 255, 0);
					break;
				
				case 2:
					GetComponent<SpriteRenderer>().color = new Color(255, 0, 255);
					break;
					
				case 3:
					GetComponent<SpriteRenderer>().color = new Color(255, 255, 255);
					break;
					
				// Reached at a count of 4: the counter resets without changing colour, so white
				// stays for one more step.
				default:
					colorCounter = 0;
					break;
			}
		}
	}
	
	/// <summary>
	/// Only passes through to the base physics step.
	/// </summary>
	void FixedUpdate ()
	{
		base.FixedUpdate();
	}
	
	/// <summary>
	/// Tests a box ahead of him on the Players layer. Example with hitboxSize = (1, 2), no offset,
	/// at the origin facing right: the standing box spans x 0.75 to 1 and y -1 to 0.5, and sliding
	/// raises the top to y 1.
	/// </summary>
	bool checkPunch()
	{
		bool playerCheck = false;
		
		if (isSliding)
		{
			if (facingRight)
			{
				playerCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x + hitboxSize.x, transform.position.y + hitboxSize.y / 2 - hitboxOffset.y), new Vector2 (transform.position.x + hitboxSize.x*3/4, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Players"));
			}
			
			else 
			{
				// Facing left, the box mirrors it, from x - hitboxSize.x to x - 3/4 of it.
				playerCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x - hitboxSize.x, transform.position.y + hitboxSize.y / 2 - hitboxOffset.y), new Vector2 (transform.position.x - hitboxSize.x*3/4, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Players"));
			}
		}
		
		else 
		{
			if (facingRight)
			{
				playerCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x + hitboxSize.x, transform.position.y + hitboxSize.y / 4 - hitboxOffset.y), new Vector2 (transform.position.x + hitboxSize.x*3/4, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Players"));
			}
			
			else 
			{
				playerCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x - hitboxSize.x, transform.position.y + hitboxSize.y / 4 - hitboxOffset.y), new Vector2 (transform.position.x - hitboxSize.x*3/4, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Players"));
			}
		}
		
		return playerCheck;
	}
	
	/// <summary>
	/// A box centred on him, half a width to each side, running from a full hitboxSize.y above him
	/// to half of it below. With a height of 2 it spans y -1 to 2, so a player on or above him
	/// counts.
	/// </summary>
	bool checkVerticalPunch()
	{
		bool playerCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x + hitboxSize.x*1/2, transform.position.y + hitboxSize.y * 1/1 - hitboxOffset.y), new Vector2 (transform.position.x - hitboxSize.x*1/2, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Players"));
		
		return playerCheck;
	}
	
	/// <summary>
	/// Only the band from 0.666 to 1 of hitboxSize.y above him, on the Tackles layer. With a height
	/// of 2 it spans about y 1.33 to 2, so Tackles must be well above him to count.
	/// </summary>
	bool checkVerticalTacklesPunch()
	{
		bool tacklesCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x + hitboxSize.x*1/2, transform.position.y + hitboxSize.y * 1/1 - hitboxOffset.y), new Vector2 (transform.position.x - hitboxSize.x*1/2, transform.position.y + hitboxSize.y * 0.666f - hitboxOffset.y), 1 << LayerMask.NameToLayer("Tackles"));
		
		return tacklesCheck;
	}
	
	/// <summary>
	/// Like checkPunch but on the Tackles layer and reaching deeper, from half a width to a full
	/// width ahead (x 0.5 to 1 for a width of 1). The sliding box tops out at a quarter height
	/// without subtracting hitboxOffset.y.
	/// </summary>
	bool checkTacklesPunch()
	{
		bool tacklesCheck = false;
		
		if (isSliding)
		{
			if (facingRight)
			{
				tacklesCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x + hitboxSize.x, transform.position.y + hitboxSize.y / 4), new Vector2 (transform.position.x + hitboxSize.x/2, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Tackles"));
			}
			
			else 
			{
				tacklesCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x - hitboxSize.x, transform.position.y + hitboxSize.y / 4), new Vector2 (transform.position.x - hitboxSize.x/2, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Tackles"));
			}
		}
		
		else 
		{
			if (facingRight)
			{
				tacklesCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x + hitboxSize.x, transform.position.y + hitboxSize.y / 2 - hitboxOffset.y), new Vector2 (transform.position.x + hitboxSize.x/2, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Tackles"));
			}
			
			else 
			{
				tacklesCheck = Physics2D.OverlapArea(new Vector2 (transform.position.x - hitboxSize.x, transform.position.y + hitboxSize.y / 2 - hitboxOffset.y), new Vector2 (transform.position.x - hitboxSize.x/2, transform.position.y - hitboxSize.y / 2 - hitboxOffset.y), 1 << LayerMask.NameToLayer("Tackles"));
			}
		}
		
		return tacklesCheck;
	}
	
}
