/*
 * Drives a jumping, gliding enemy that chases and keeps its distance from the player along the x
 * axis. Update runs the base step first. It then adds entry and exit jumps, a turn cooldown, a
 * jump when the player is close, and a glide that begins once upward velocity is spent. During the
 * glide gravity is zeroed for glideDuration seconds and then restored from origGravity. LateUpdate
 * and FixedUpdate hand off to the base class, except while gliding: then this class animates the
 * glide sprites and skips the base fixed step.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class BigVera : ElectricianBehavior
{
	public bool hasTurned = false;
	public float turnCooldown = 0.5f;
	public float turnTime = 0.0f;
	public bool isGliding = false;
	public bool hasGlid = false;
	public float glideDuration = 2.5f;
	public float glideTime = 0.0f;

	public Sprite[] spriteGliding;
	/// <summary>
	/// Gravity is captured in Awake before any glide zeroes it. The glide end and Initialize both
	/// restore playerGravity from this value.
	/// </summary>
	public float origGravity = 0.0f;

	protected override void Awake()
	{
		base.Awake();
		exit = GameObject.FindWithTag("LeftExit");
		entrance = GameObject.FindWithTag("RightEntrance");
		origGravity = playerGravity;
	}

	protected override void Initialize()
	{
		// Clears every glide and turn flag and timer and restores gravity, so a reinitialized
		// enemy starts walking left with no half-finished glide.
		base.Initialize();
		isExiting = false;
		Move("left");
		isGliding = false;
		hasGlid = false;
		hasTurned = false;
		turnTime = 0.0f;
		glideTime = 0.0f;
		playerGravity = origGravity;
	}

	// Start is called before the first frame update
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		// Within enterDistance of x = 11 it walks left and jumps. hasJumped is set only if Jump
		// left isJumping true, and clearing hasGlid allows a fresh glide on this jump.
		if (Mathf.Abs(11 - transform.position.x) < enterDistance)
		{
			Move("left");
			Jump();
			if (isJumping)
			{
				hasJumped = true;
				hasGlid = false;
			}
		}
		if (isExiting == true)
		{
			// The exit jump fires within 0.25 of x = -8.5 or anywhere left of it; for example, x =
			// -9 passes the second test.
			if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f || (-8.5f > transform.position.x))
			{
				Move("left");
				Jump();
				if (isJumping)
				{
					hasJumped = true;
					hasGlid = false;
				}
			}
		}
		// hasTurned blocks further mid-air turns until turnCooldown seconds (0.5 by default) have
		// passed.
		if (hasTurned)
		{
			turnTime += Time.deltaTime;
			if (turnTime > turnCooldown)
			{
				turnTime = 0.0f;
				hasTurned = false;
			}
		}

		if (!hasJumped)
		{
			// A grounded enemy within 3 units of an active player jumps, takes a random
			// jumpCooldown of 0.75–1.5 s, and keeps moving the way it faces.
			if (player.activeSelf && Mathf.Abs(player.transform.position.x - transform.position.x) < 3.0f && !isFalling && !isJumping)
			{
				Jump();
				if (isJumping)
				{
					hasGlid = false;
					hasJumped = true;
					jumpCooldown = Random.Range(0.75f, 1.5f);
				}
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
		else if (hasJumped && jumpVelocity <= 0.0f && !hasGlid && !isGliding)
		{
			// Once jump velocity reaches zero or below, velocity and gravity are zeroed so the
			// enemy holds its height. hasGlid prevents a second glide until a later jump clears
			// it.
			isGliding = true;
			jumpVelocity = 0.0f;
			playerGravity = 0.0f;
		}
		if (player.activeSelf)
		{
			if (!hasTurned)
			{
				if (isFalling || isJumping)
				{
					//stop and deal with player
					if (player.transform.position.x < transform.position.x)
					{
						Move("left");
						hasTurned = true;
					}
					else if (player.transform.position.x > transform.position.x)
					{
						Move("right");
						hasTurned = true;
					}
				}
			}
			// Grounded spacing uses horizontal distance in bands: above 3 it approaches, from 2.5
			// to 3 it stops, and at 2.5 or less it backs away. For example, a player 2 units to
			// the left makes it move right.
			if (!isFalling && !isJumping)
			{
				if (Mathf.Abs(player.transform.position.x - transform.position.x) > 3)
				{
					//move at player
					if (player.transform.position.x < transform.position.x)
					{
						Move("left");
					}
					else if (player.transform.position.x > transform.position.x)
					{
						Move("right");
					}
				}
				else if (Mathf.Abs(player.transform.position.x - transform.position.x) > 2.5f)
				{
					//slow down to vibe
					if (player.transform.position.x < transform.position.x)
					{
						Move("stop");
					}
					else if (player.transform.position.x > transform.position.x)
					{
						Move("stop");
					}
				}
				else
				{
					//vibe with them
					//kite the player; try to always stay 2 units away
					if (player.transform.position.x < transform.position.x)
					{
						Move("right");
					}
					else if (player.transform.position.x > transform.position.x)
					{
						Move("left");
					}
				}
			}
		}
		else
		{
			// With the player inactive it walks left and sets isExiting, which arms the exit jump
			// above.
			Move("left");
			isExiting = true;
		}

		if (isGliding)
		{
			jumpVelocity = 0.0f;
			glideTime += Time.deltaTime;
			// When the glide time is up, normal gravity returns and hasGlid is set so this jump
			// cannot glide again.
			if (glideTime >= glideDuration)
			{
				glideTime = 0.0f;
				isGliding = false;
				hasGlid = true;
				playerGravity = origGravity;
			}



		}
	}

	protected override void LateUpdate()
	{
		if (isGliding)
		{
			// The glide sprite is flipped by setting scale.x to -1 or 1 from the facing flags.
			if (facingLeft)
			{
				transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
			}
			else if (facingRight)
			{
				transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
			}

			//use gliding sprites
			frameTime = 0.16666f;
			// spriteFrame is shared with the base animation and may exceed this array, so it wraps
			// to 0. Frames advance about every 1/6 s.
			if (spriteFrame >= spriteGliding.Length)
			{
				spriteFrame = 0;
			}
			GetComponent<SpriteRenderer>().sprite = spriteGliding[spriteFrame];
			currTime += Time.deltaTime;
			if (currTime >= frameTime)
			{
				currTime = 0.0f;
				spriteFrame++;
			}
		}
		else
		{
			base.LateUpdate();
		}
	}

	protected override void FixedUpdate()
	{
		// The base fixed step runs only when not gliding.
		if (!isGliding)
		{
			base.FixedUpdate();
		}
	}
}
