/*
 * Drives a gliding enemy that alternates glides with floating descents and attacks with pooled
 * projectiles. Awake registers each veggie prefab and the shot prefab with ObjectManager, and
 * ReadyVeggie and Shoot later spawn them by name. Initialize clears all per-run state and
 * deactivates any held veggie. Update reuses the chase-and-glide movement and adds a floating jump
 * after each glide. While gliding it flies to the nearer edge at x = ±8.5 to throw veggies. After
 * glideDuration it fires shots until the player is within 1.5 units, and then the glide ends.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class HardcoreVera : ElectricianBehavior
{
	public bool hasTurned = false;
	public float turnCooldown = 0.5f;
	public float turnTime = 0.0f;
	public bool isGliding = false;
	public bool hasGlid = false;
	public float glideDuration = 2.5f;
	public float glideTime = 0.0f;

	public Sprite[] spriteGliding;
	public Sprite[] spriteGlideAttacking;
	public Sprite[] spriteGlideCarrying;

	public bool isFloating = false;
	public float floatJumpVelocity = 40.0f;
	public bool hasFloated = false;
	public float floatGravity = 0.0f;
	public float origJumpVelocity = 0.0f;
	public float origGravity = 0.0f;

	public Transform projectile;
	public Transform[] veggies;
	public float attackTime = 0.0f;
	public float attackCooldown = 5.0f;
	public float attackInterval = 0.5f;
	public float elecballAttackCooldown = 2.0f;
	public bool hasAttacked = false;
	public int attackCount = 0;
	public bool veggieReady = false;
	public float readyTime = 0.0f;
	public float readyDuration = 0.25f;
	public float veggieAttackCooldown = 0.5f;
	public Transform pendingVeggie = null;
	public float attackAnimationTime = 0.0f;
	public float attackAnimationDuration = 0.15f;
	public bool playAttackAnimation = false;

	public GameObject otherExit;

	protected override void Awake()
	{
		base.Awake();
		exit = GameObject.FindWithTag("LeftExit");
		entrance = GameObject.FindWithTag("RightEntrance");
		otherExit = GameObject.FindWithTag("Exit");

		// Gravity and jump velocity are saved before any glide or float jump changes them.
		origGravity = playerGravity;
		origJumpVelocity = jumpInitVelocity;

		// Each veggie prefab and the shot prefab are registered under the prefab's name, the same
		// key Spawn2D uses in ReadyVeggie and Shoot.
		foreach (Transform veggie in veggies)
		{
			ObjectManager.instance.AddNewObject(veggie.name, "Projectiles", 5, "Projectiles");
		}
		ObjectManager.instance.AddNewObject(projectile.name, "Projectiles", 5, "Projectiles");
	}

	protected override void Initialize()
	{
		base.Initialize();
		isExiting = false;
		Move("left");
		isGliding = false;
		hasGlid = false;
		hasTurned = false;
		turnTime = 0.0f;
		glideTime = 0.0f;
		isFloating = false;
		hasFloated = false;
		attackTime = 0.0f;
		attackCount = 0;
		hasAttacked = false;
		veggieReady = false;
		readyTime = 0.0f;
		// A veggie still held when the enemy resets is deactivated and dropped, so it is neither
		// left in place nor thrown later.
		if (pendingVeggie)
		{
			pendingVeggie.gameObject.SetActive(false);
			pendingVeggie = null;
		}
		// Restoring both values undoes any glide or float jump still in effect.
		playerGravity = origGravity;
		jumpInitVelocity = origJumpVelocity;
	}

	// Start is called before the first frame update
	protected override void Start()
	{
		base.Start();
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();

		// Within enterDistance of x = 11 it walks left and jumps. hasJumped is set only if the
		// jump started, and clearing hasGlid allows a glide on it.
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
			// The exit jump fires within 0.25 of x = -8.5 or anywhere left of it.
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
		// hasTurned blocks further mid-air turns until turnCooldown seconds have passed.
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
			if (player)
			{
				if (Mathf.Abs(player.transform.position.x - transform.position.x) < 3.0f && !isFalling && !isJumping)
				{
					// Close-range jumps cycle through three kinds. First comes a normal jump while
					// no glide has happened. After a glide comes a floating jump at
					// floatJumpVelocity. The next is a normal jump that clears hasGlid and
					// isFloating and restores velocity and gravity, so the following descent
					// glides again.
					if (!hasGlid)
					{
						Jump();
					}
					else if (hasGlid && !isFloating)
					{
						jumpInitVelocity = floatJumpVelocity;
						Jump();
						isFloating = true;
					}
					else if (hasGlid && isFloating)
					{
						//stop at end of jump
						hasGlid = false;
						isFloating = false;
						jumpInitVelocity = origJumpVelocity;
						playerGravity = origGravity;
						Jump();
					}
					// hasJumped and a random jumpCooldown of 0.5–0.8 s are set only if the jump
					// actually started.
					if (isJumping)
					{
						hasJumped = true;
						jumpCooldown = Random.Range(0.5f, 0.8f);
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
		}
		else if (hasJumped && jumpVelocity <= 0.0f)
		{
			// The first descent after a normal jump glides with zero gravity; a floating descent
			// falls under floatGravity instead.
			if (!hasGlid && !isGliding)
			{
				isGliding = true;
				jumpVelocity = 0.0f;
				playerGravity = 0.0f;
			}
			else if (isFloating)
			{
				playerGravity = floatGravity;
			}
		}
		if (player)
		{
			// While airborne it turns toward the player at most once per turnCooldown.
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
			if (!isFalling && !isJumping)
			{
				// Grounded spacing: above 3 units it approaches, from 2.5 to 3 it stops, and at
				// 2.5 or less it backs away. For example, a player 4 units to the right makes it
				// move right.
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
			// With no player it walks left and sets isExiting, arming the exit jump.
			Move("left");
			isExiting = true;
		}

		if (isGliding)
		{
			jumpVelocity = 0.0f;
			glideTime += Time.deltaTime;
			// attackTime runs only while gliding with an attack pending. The cooldown is whichever
			// value was last assigned: elecballAttackCooldown or veggieAttackCooldown.
			if (hasAttacked)
			{
				attackTime += Time.deltaTime;
				if (attackTime > attackCooldown)
				{
					attackTime = 0.0f;
					hasAttacked = false;
				}
			}
			if (player)
			{
				// After glideDuration, a held veggie is thrown and a shot fires whenever the
				// cooldown clears. glideTime is not reset here, so this branch repeats every frame
				// until the player is within 1.5 units horizontally. Only then does the glide end,
				// with gravity restored and hasGlid set. A player at exactly the same x matches
				// neither branch.
				if (glideTime >= glideDuration)
				{
					attackCooldown = elecballAttackCooldown;
					if (veggieReady)
					{
						hasAttacked = true;
						attackCount++;
						//spawn eggplant mine regardless of direction
						if (pendingVeggie)
						{
							Throw(pendingVeggie);
						}
						pendingVeggie = null;
						veggieReady = false;
						readyTime = 0.0f;
					}

					//stop glide at end of glide if near player
					if (Mathf.Abs(player.transform.position.x - transform.position.x) < 1.5f)
					{
						if (player.transform.position.x < transform.position.x)
						{
							glideTime = 0.0f;
							isGliding = false;
							hasGlid = true;
							playerGravity = origGravity;
						}
						else if (player.transform.position.x > transform.position.x)
						{
							glideTime = 0.0f;
							isGliding = false;
							hasGlid = true;
							playerGravity = origGravity;
						}
					}
					if (!hasAttacked)
					{
						hasAttacked = true;
						Shoot();
					}
				}
				else
				{
					// At an edge the enemy stops and faces inward; elsewhere it heads for the
					// nearer edge. For example, x = -2 is 6.5 from -8.5 and 10.5 from 8.5, so it
					// moves left.
					if (Mathf.Abs(8.5f - transform.position.x) < 0.25f)
					{
						Move("stop");
						facingRight = false;
						facingLeft = true;
					}
					else if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f)
					{
						Move("stop");
						facingRight = true;
						facingLeft = false;
					}
					else
					{
						if (Mathf.Abs((-8.5f) - transform.position.x) < Mathf.Abs(8.5f - transform.position.x))
						{
							if (-8.5f > transform.position.x)
							{
								Move("right");
							}
							else
							{
								Move("left");
							}
						}
						else
						{
							if (8.5f > transform.position.x)
							{
								Move("right");
							}
							else
							{
								Move("left");
							}
						}
					}

					// At an edge with no attack pending, it spawns a veggie on the first frame,
					// holds it for readyDuration, then throws it and counts the attack.
					if (Mathf.Abs(8.5f - transform.position.x) < 0.25f || Mathf.Abs(-8.5f - transform.position.x) < 0.25f)
					{
						if (!hasAttacked)
						{
							attackCooldown = veggieAttackCooldown;
							if (!veggieReady)
							{
								pendingVeggie = ReadyVeggie();
								veggieReady = true;
							}
							else if (veggieReady)
							{
								readyTime += Time.deltaTime;

								if (readyTime > readyDuration)
								{
									hasAttacked = true;
									attackCount++;
									//spawn eggplant mine regardless of direction
									if (pendingVeggie)
									{
										Throw(pendingVeggie);
									}
									pendingVeggie = null;
									veggieReady = false;
									readyTime = 0.0f;
								}
							}
						}
					}
				}
			}
		}
		// Attack sprites show for attackAnimationDuration after each Throw or Shoot.
		if (playAttackAnimation)
		{
			attackAnimationTime += Time.deltaTime;
			if (attackAnimationTime >= attackAnimationDuration)
			{
				playAttackAnimation = false;
				attackAnimationTime = 0.0f;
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
			// Sprite priority is attack, then carrying a veggie, then the plain glide, each at
			// about 1/6 s per frame. Each set wraps spriteFrame to 0 because the index is shared.
			if (playAttackAnimation)
			{
				//use attack sprites
				frameTime = 0.16666f;
				if (spriteFrame >= spriteGlideAttacking.Length)
				{
					spriteFrame = 0;
				}
				GetComponent<SpriteRenderer>().sprite = spriteGlideAttacking[spriteFrame];
			}
			else if (veggieReady)
			{
				//use veggie carry sprites
				frameTime = 0.16666f;
				if (spriteFrame >= spriteGlideCarrying.Length)
				{
					spriteFrame = 0;
				}
				GetComponent<SpriteRenderer>().sprite = spriteGlideCarrying[spriteFrame];
			}
			else
			{
				//use gliding sprites
				frameTime = 0.16666f;
				if (spriteFrame >= spriteGliding.Length)
				{
					spriteFrame = 0;
				}
				GetComponent<SpriteRenderer>().sprite = spriteGliding[spriteFrame];
			}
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

	/// <summary>
	/// Spawns a random pooled veggie 1.5 × scale.y above the enemy. The int Random.Range excludes
	/// veggies.Length, so any entry can be chosen. Speed is horizontal distance to the player times
	/// 0.6–0.8, so 4 units gives 2.4–3.2. Speed is not set when there is no player.
	/// </summary>
	Transform ReadyVeggie()
	{
		Transform veg = ObjectManager.instance.Spawn2D(veggies[Random.Range(0, veggies.Length)].name, new Vector3(transform.position.x, transform.position.y + (transform.localScale.y * 1.5f), 0f)).transform;
		veg.SendMessage("SetSrcTag", tag);
		veg.SendMessage("setGoRight", facingRight);
		veg.SendMessage("setSource", transform);
		if (player)
		{
			veg.SendMessage("SetSpeed", Mathf.Abs(player.transform.position.x - this.transform.position.x) * Random.Range(0.6f, 0.8f));
		}
		return veg;
	}

	/// <summary>
	/// Releases the held veggie only if it has VegieBehavior; the attack animation starts either
	/// way.
	/// </summary>
	void Throw(Transform projectile)
	{
		if (projectile.GetComponent<VegieBehavior>())
		{
			projectile.SendMessage("Throw");
		}
		playAttackAnimation = true;
	}

	/// <summary>
	/// Spawns a pooled shot beside the enemy. The x offset is half the enemy's scale.x plus or
	/// minus half the prefab's scale.x, and during a glide scale.x is -1 or 1 by facing. For
	/// example, facing left with prefab scale 0.5 gives x - 0.5 - 0.25.
	/// </summary>
	void Shoot()
	{
		if (facingRight)
		{
			Transform proj = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + (transform.localScale.x / 2) + (projectile.localScale.x / 2), transform.position.y, 0)).transform;
			proj.SendMessage("SetSrcTag", tag);
			proj.SendMessage("setGoRight", facingRight);
			proj.SendMessage("setSource", transform);
		}
		else
		{
			Transform proj = ObjectManager.instance.Spawn2D(projectile.name, new Vector3(transform.position.x + (transform.localScale.x / 2) - (projectile.localScale.x / 2), transform.position.y, 0)).transform;
			proj.SendMessage("SetSrcTag", tag);
			proj.SendMessage("setGoRight", facingRight);
			proj.SendMessage("setSource", transform);
		}

		playAttackAnimation = true;
	}
}
