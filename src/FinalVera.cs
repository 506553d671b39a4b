/*
 * Drives a gliding enemy that adds thrown veggies, projectile shots, a panic mode and a flashing
 * tint. Update reuses the chase-and-glide movement. While gliding, it either enters panic mode
 * when the Tackles singleton is in its Tantrum state, bouncing fast between edges and shooting, or
 * flies to the nearer edge at x = ±8.5, readies a veggie above its head and throws it.
 * hasAttacked, with attackTime and attackCooldown, gates every attack. playAttackAnimation is set
 * by Throw and Shoot, timed out in Update, and decides which sprites LateUpdate shows.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class FinalVera : ElectricianBehavior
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

	public Sprite[] spritePanic;
	public Sprite[] spritePanicAttack;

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
	/// <summary>
	/// Base hold time saved in Start. ReadyVeggie sets readyDuration from it each time, so the
	/// fourfold hold for every fifth veggie never compounds.
	/// </summary>
	private float originalReadyDuration = 0f;
	public Transform pendingVeggie = null;
	public float attackAnimationTime = 0.0f;
	public float attackAnimationDuration = 0.15f;
	public bool playAttackAnimation = false;

	public GameObject otherExit;

	public float colorChangeTimer = 0.0f;
	public float colorChangeTime = .1f;
	public int colorCounter = 0;

	public float panicSpeed = 10f;
	public bool panicMode = false;

	// Start is called before the first frame update
	void Start()
	{
		base.Start();
		isExiting = false;
		exit = GameObject.FindWithTag("LeftExit");
		entrance = GameObject.FindWithTag("RightEntrance");
		otherExit = GameObject.FindWithTag("Exit");

		// Jump velocity and gravity are saved before any glide changes them.
		origJumpVelocity = jumpInitVelocity;
		origGravity = playerGravity;

		originalReadyDuration = readyDuration;
		Move("left");
	}

	// Update is called once per frame
	void Update()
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
			// A close-range jump is tried only while hasGlid is false, and this block does not set
			// hasJumped itself.
			if (player)
			{
				if (Mathf.Abs(player.transform.position.x - transform.position.x) < 3.0f && !isFalling && !isJumping)
				{
					if (!hasGlid)
					{
						Jump();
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
			// On the way down the first glide zeroes velocity and gravity; while isFloating,
			// floatGravity is used instead.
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
			if (!isFalling && !isJumping)
			{
				// Grounded spacing: above 3 units it approaches, from 2.5 to 3 it stops, and at
				// 2.5 or less it backs away.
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
			// attackTime runs only while gliding with an attack pending. After attackCooldown
			// seconds, hasAttacked clears and the next attack may fire. The cooldown is whichever
			// value was last assigned: 2 s for shots or 0.5 s after readying a veggie.
			if (hasAttacked)
			{
				attackTime += Time.deltaTime;
				if (attackTime > attackCooldown)
				{
					attackTime = 0.0f;
					hasAttacked = false;
				}
			}
			// The Tackles Tantrum state overrides normal glide attacks. Speed is raised to
			// panicSpeed once, and a shot is fired each time the cooldown clears.
			if (Tackles.instance.tacklesState == Tackles.AIState.Tantrum)
			{
				//panic: keep shooting and bounce between the edges
				if (!panicMode)
				{
					panicMode = true;
					speed = panicSpeed;
				}
				attackCooldown = elecballAttackCooldown;
				if (!hasAttacked)
				{
					hasAttacked = true;
					Shoot();
				}
				// Reaching either edge within 0.25 reverses movement and facing, so the enemy
				// bounces between x = 8.5 and x = -8.5.
				if (Mathf.Abs(8.5f - transform.position.x) < 0.25f)
				{
					Move("left");
					facingRight = false;
					facingLeft = true;
				}
				else if (Mathf.Abs(-8.5f - transform.position.x) < 0.25f)
				{
					Move("right");
					facingRight = true;
					facingLeft = false;
				}
			}
			else if (player)
			{
				// Every glideDuration seconds, a held veggie is thrown and the glide timer
				// restarts. hasAttacked is forced true so the next veggie waits a full
				// elecballAttackCooldown.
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
					glideTime = 0.0f;
					if (!hasAttacked)
					{
						hasAttacked = true;
					}
				}
				else
				{
					// At an edge the enemy stops and faces inward; elsewhere it heads for the
					// nearer edge. For example, x = 3 is 11.5 from -8.5 and 5.5 from 8.5, so it
					// moves right.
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
					// holds it for readyDuration, then throws it and counts the attack. With the
					// defaults this is a 0.25 s hold, then 0.5 s of veggieAttackCooldown before
					// the next veggie.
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

	void LateUpdate()
	{
		// The tint changes every colorChangeTime seconds for counter values 1, 2 and 3. The fourth
		// tick resets the counter to 0 without changing the color, so the third color is held for
		// two ticks.
		colorChangeTimer += Time.deltaTime;
		if (colorChangeTimer >= colorChangeTime)
		{
			colorChangeTimer = 0.0f;
			colorCounter++;
			switch (colorCounter)
			{
				case 1:
					GetComponent<SpriteRenderer>().color = new Color(255, 0, 255);
					break;
				case 2:
					GetComponent<SpriteRenderer>().color = new Color(255, 0, 0);
					break;
				case 3:
					GetComponent<SpriteRenderer>().color = new Color(255, 255, 255);
					break;
				default:
					colorCounter = 0;
					break;
			}
		}
		if (isGliding)
		{
			if (facingLeft)
			{
				// The glide sprite is flipped by setting scale.x to -1 or 1 from the facing flags.
				transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
			}
			else if (facingRight)
			{
				transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
			}

			// Sprite priority is panic (attack or plain), then attack, then carrying a veggie,
			// then the plain glide. Panic frames last about 1/12 s, half as long as the others.
			if (panicMode)
			{
				if (playAttackAnimation)
				{
					frameTime = 0.083333f;
					// spriteFrame is shared by every sprite array, so each set wraps it to 0
					// before indexing.
					if (spriteFrame >= spritePanicAttack.Length)
					{
						spriteFrame = 0;
					}
					GetComponent<SpriteRenderer>().sprite = spritePanicAttack[spriteFrame];
				}
				else
				{
					frameTime = 0.083333f;
					if (spriteFrame >= spritePanic.Length)
					{
						spriteFrame = 0;
					}
					GetComponent<SpriteRenderer>().sprite = spritePanic[spriteFrame];
				}
			}
			else if (playAttackAnimation)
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
			// The frame index advances once currTime reaches the frameTime chosen above.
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

	void FixedUpdate()
	{
		// The base fixed step runs only when not gliding.
		if (!isGliding)
		{
			base.FixedUpdate();
		}
	}

	/// <summary>
	/// Spawns the next veggie at y + 1.5 × scale.y above the enemy and passes it the source tag,
	/// direction and source transform through SendMessage. When the upcoming attack number is a
	/// multiple of five, the last entry of veggies is used and the hold is four times as long. For
	/// example, attackCount 4 gives (4 + 1) % 5 == 0. Otherwise Random.Range with an exclusive int
	/// upper bound picks from every entry except the last.
	/// </summary>
	Transform ReadyVeggie()
	{
		Transform veg;
		if ((attackCount + 1) % 5 == 0)
		{
			readyDuration = 4 * originalReadyDuration;
			veg = Instantiate(veggies[veggies.Length-1], new Vector3(transform.position.x, transform.position.y + (transform.localScale.y * 1.5f), 0f), Quaternion.identity) as Transform;
		}
		else
		{
			readyDuration = originalReadyDuration;
			veg = Instantiate(veggies[Random.Range(0, veggies.Length-1)], new Vector3(transform.position.x, transform.position.y + (transform.localScale.y * 1.5f), 0f), Quaternion.identity) as Transform;
		}
		veg.SendMessage("SetSrcTag", tag);
		veg.SendMessage("setGoRight", facingRight);
		veg.SendMessage("setSource", transform);
		// Ordinary veggies get their speed now: horizontal distance to the player times 0.6–0.8,
		// so 5 units gives 3–4.
		if ((attackCount + 1) % 5 != 0 && player) 	//on 5th veggie shot the cherry bomb will not be affected by the player speed
			veg.SendMessage("SetSpeed", Mathf.Abs(player.transform.position.x - this.transform.position.x) * Random.Range(0.6f, 0.8f));
		return veg;
	}

	/// <summary>
	/// Releases a held veggie that has VegieBehavior, and starts the attack animation either way.
	/// The caller has already incremented attackCount, so attackCount % 5 == 0 matches the veggie
	/// that ReadyVeggie chose when (attackCount + 1) % 5 == 0. That veggie's speed is measured from
	/// the distance at release.
	/// </summary>
	void Throw(Transform projectile)
	{
		if (projectile.GetComponent<VegieBehavior>())
		{
			if (attackCount % 5 == 0 && player)	//on 5th veggie shot the cherry bomb will not be affected by the player speed
				projectile.SendMessage("SetSpeed", Mathf.Abs(player.transform.position.x - this.transform.position.x) * Random.Range(0.6f, 0.8f));
			projectile.SendMessage("Throw");
		}
		playAttackAnimation = true;
	}

	/// <summary>
	/// Instantiates a projectile beside the enemy. The x offset is half the enemy's scale.x plus or
	/// minus half the projectile's; during a glide, LateUpdate has set scale.x to -1 or 1. For
	/// example, facing right with scale 1 and projectile scale 0.5 gives x + 0.5 + 0.25.
	/// </summary>
	void Shoot()
	{
		if (facingRight)
		{
			Transform proj = Instantiate(projectile, new Vector3(transform.position.x + (transform.localScale.x / 2) + (projectile.localScale.x / 2), transform.position.y, 0), Quaternion.identity) as Transform;
			proj.SendMessage("SetSrcTag", tag);
			proj.SendMessage("setGoRight", facingRight);
			proj.SendMessage("setSource", transform);
		}
		else
		{
			Transform proj = Instantiate(projectile, new Vector3(transform.position.x + (transform.localScale.x / 2) - (projectile.localScale.x / 2), transform.position.y, 0), Quaternion.identity) as Transform;
			proj.SendMessage("SetSrcTag", tag);
			proj.SendMessage("setGoRight", facingRight);
			proj.SendMessage("setSource", transform);
		}

		playAttackAnimation = true;
	}
}
