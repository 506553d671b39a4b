/*
 * Moves a 2D platformer body by computing its velocity itself rather than using physics gravity.
 * Each Update probes walls and floor with OverlapArea boxes on the Walls layer, advances
 * jumpVelocity by playerGravity, and writes the Rigidbody2D velocity from the stored direction
 * plus internal and external speed offsets. Move(string) only records a direction; Move(int) turns
 * it into speed during Update. Damage methods lower HP and at zero call a KillMe overload, which
 * plays effects by tag and cause before Die deactivates the object. OnEnable resets motion state
 * for each activation.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Character : MonoBehaviour {

	public float speed = 10f;
	public bool facingRight = true;

	protected int index;

	public float jumpVelocity;
	public float jumpInitVelocity;
	protected bool isJumping;
	protected bool isFalling;
	protected bool isMoving;
	/// <summary>
	/// -1 when a wall touches the left side, 1 for the right, 0 for none; CheckWalls sets it each
	/// Update.
	/// </summary>
	protected int bumpingWall;
	protected bool detectsFloor;
	protected int movement;
	protected bool jumpUp;
	public bool facingLeft;

	public BoxCollider2D box2d;
	public Vector2 hitboxSize;
	public Vector2 hitboxOffset;

	public float playerGravity;
	protected Vector2 newVel;
	/// <summary>
	/// Added on top of input and jump velocity. Landing clears internalSpeed, and also
	/// externalSpeed unless a boost is active.
	/// </summary>
	protected Vector2 internalSpeed = Vector2.zero;
	protected Vector2 externalSpeed = Vector2.zero;

	protected bool isExiting;

	public int HP;
	public int maxHP;
	public int damage;
	public bool isInvincible;
	protected bool isBoosted;

	public Transform deathModel;
	public Transform deathModelAlt;

	public bool dead;

	public string deathCause = "";

	public string killer = "";

	/// <summary>
	/// Caches the collider size and offset because the probe boxes and the landing snap use them.
	/// Death models are registered here so KillMe can spawn them by name.
	/// </summary>
	protected virtual void Awake ()
	{
		//Check if I have a hitbox
		if (GetComponent<BoxCollider2D>()) {
			box2d = GetComponent<BoxCollider2D>();
			hitboxSize = box2d.size;
			hitboxOffset = box2d.offset;
		}
		if (ObjectManager.instance)
		{
			if (deathModel)
			{
				ObjectManager.instance.AddNewObject (deathModel.name, "Death Models", 1, "Death Models");
			}

			if (deathModelAlt)
			{
				ObjectManager.instance.AddNewObject (deathModelAlt.name, "Death Models", 1, "Death Models");
			}
		}
	}


	protected virtual void Start ()
	{

	}


	protected virtual void OnEnable ()
	{
		Initialize ();
	}


	/// <summary>
	/// Runs on every enable, so a reactivated object starts with no jump or fall and with dead
	/// cleared. Die relies on dead being false to call OnDeath again.
	/// </summary>
	protected virtual void Initialize ()
	{
		jumpVelocity = 0;
		isJumping = false;
		isFalling = false;
		isMoving = false;
		bumpingWall = 0;
		detectsFloor = false;
		jumpUp = false;

		dead = false;
	}


	protected virtual void Update ()
	{
		isMoving = false;

		// The probes run before gravity. On the ground, CheckFloor clears isFalling and
		// jumpVelocity for this frame.
		bumpingWall = CheckWalls ();
		CheckFloor ();
		if (isFalling) {
			// playerGravity is added every frame, so it must be negative for a climb to end. Once
			// a jump's velocity goes negative, the state switches from jumping to falling.
			if (jumpVelocity < 0 && isJumping) {
				jumpUp = false;
				isJumping = false;
				isFalling = true;
			}
			jumpVelocity += playerGravity * Time.deltaTime;
			// Fall speed is capped at the launch speed: a jumpInitVelocity of 10 gives a top fall
			// speed of -10.
			if (jumpVelocity < -jumpInitVelocity) {
				jumpVelocity = -jumpInitVelocity;
			}
		}
		//jump if accuring
		else if (isJumping) {

			jumpVelocity += playerGravity * Time.deltaTime;
			if (jumpVelocity < 0) {
				jumpUp = false;
				isJumping = false;
				isFalling = true;
			}

		}

		// Both axes overwrite the Rigidbody2D velocity every frame.
		newVel = new Vector2 (Move (movement), jumpVelocity + totalSpeed ('y'));
		GetComponent<Rigidbody2D> ().velocity = newVel;
	}

	/// <summary>
	/// Only stores the direction, and Update applies it. Any other string keeps the last direction.
	/// </summary>
	public void Move (string mv)
	{
		switch (mv) {
		case "left":
			movement = -1;
			break;
		case "right":
			movement = 1;
			break;
		case "stop":
			movement = 0;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Turns a direction into horizontal speed and updates facing. Moving into a wall that
	/// CheckWalls flagged returns 0, which drops the offsets too. A dir of 0 returns only the
	/// offsets.
	/// </summary>
	protected float Move (int dir)
	{
		if (dir == 0) {
			return 0 + totalSpeed ('x');
		} 
		if (dir == -1) {
			if (facingRight) {
				facingLeft = true;
				facingRight = false;
			}
			if (bumpingWall != -1) {
				isMoving = true;
				return -speed + totalSpeed ('x');
			} else {
				return 0;
			}
		} else if (dir == 1) {
			if (facingLeft) {
				facingRight = true;
				facingLeft = false;
			}
			if (bumpingWall != 1) {
				isMoving = true;
				return speed + totalSpeed ('x');
			} else {
				return 0;
			}
		}
		return 0;
	}

	public virtual void Jump ()
	{
		// Works only from the ground. Both flags are clear only when CheckFloor found a floor and
		// no jump is rising.
		if (!isJumping && !isFalling) {
			jumpUp = true;
			isJumping = true;
			jumpVelocity = jumpInitVelocity;

			SFXManager.instance.playSound ("Jump");
		}
	}

	/// <summary>
	/// Cutting a rising jump sets the vertical velocity to 0, so the fall starts from the height
	/// reached so far.
	/// </summary>
	protected void CancelJump ()
	{
		jumpUp = false;
		if (isJumping) {
			isFalling = true;
			isJumping = false;
			jumpVelocity = 0;
		}
	}

	protected virtual void FixedUpdate ()
	{

	}

	/// <summary>
	/// Each probe is a zero-width vertical segment 10% of the hitbox width past one side, trimmed
	/// 0.1 at top and bottom so that floor and ceiling contacts are ignored. With width 1 at x = 0,
	/// the left probe sits at x = -0.6. Left is tested first, so touching both sides returns -1.
	/// </summary>
	protected int CheckWalls ()
	{
		// THIS PART OF THE COLLISION CHECK IS BOTH INCREDIBLY CONVULUTED AND SOMEWHAT NECESSARY.

		// In order to sustain the illusion of a well thought out, clever solution, I need to
		// leave this part as is. But it is possible to simplify this part of the collision check,
		// and not compromise the AABB bounding box quality of the collision checks.

		if (Physics2D.OverlapArea (new Vector2 (transform.position.x - hitboxSize.x / 2 - hitboxSize.x * 0.1f, transform.position.y + hitboxSize.y / 2 - 0.1f), new Vector2 (transform.position.x - hitboxSize.x / 2 - hitboxSize.x * 0.1f, transform.position.y - hitboxSize.y / 2 + 0.1f), 1 << LayerMask.NameToLayer ("Walls"))) {
			return -1;
		} else if (Physics2D.OverlapArea (new Vector2 (transform.position.x + hitboxSize.x / 2 + hitboxSize.x * 0.1f, transform.position.y + hitboxSize.y / 2 - 0.1f), new Vector2 (transform.position.x + hitboxSize.x / 2 + hitboxSize.x * 0.1f, transform.position.y - hitboxSize.y / 2 + 0.1f), 1 << LayerMask.NameToLayer ("Walls"))) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Probes a strip 0.125 deep below the hitbox, inset 0.03 on each side so that a wall beside
	/// the feet is not read as floor.
	/// </summary>
	protected bool CheckFloor ()
	{
		detectsFloor = Physics2D.OverlapArea (new Vector2 (transform.position.x + hitboxSize.x / 2 - 0.03f, transform.position.y - hitboxSize.y / 2), new Vector2 (transform.position.x - hitboxSize.x / 2 + 0.03f, transform.position.y - hitboxSize.y / 2 - 0.125f), 1 << LayerMask.NameToLayer ("Walls"));
		// A rising jump skips landing, so the character can leave the ground on the frame it
		// jumps.
		if (detectsFloor && !isJumping) {
			isFalling = false;
			jumpVelocity = 0;
			newVel = GetComponent<Rigidbody2D> ().velocity;
			newVel.y = 0;

			GetComponent<Rigidbody2D> ().velocity = newVel;

			internalSpeed = Vector2.zero;
			if (!isBoosted) {
				externalSpeed = Vector2.zero;
			}
			// Snaps to a floor at y = -4. The collider centre is position.y + offset.y, so this
			// puts the collider's bottom at exactly -4. For example, height 2 with offset 0 gives
			// y = -3.
			transform.position = new Vector3 (transform.position.x, -4 + hitboxSize.y / 2 - hitboxOffset.y, transform.position.z);
		} else {

			isFalling = true;

		}
		return detectsFloor;
	}

	public virtual void setKiller (string theKiller)
	{
		killer = theKiller;
	}

	/// <summary>
	/// Damage at or above HP kills: HP 3 with dmg 3 drops to 0 and calls KillMe. Invincibility
	/// ignores the hit. The variants below differ only in the cause passed to KillMe(string).
	/// </summary>
	public virtual void takeDamage (int dmg)
	{
		if (!isInvincible) {
			if (HP > dmg) {
				HP -= dmg;
			} else {
				HP = 0;
				KillMe ();
			}
		}
	}

	public void takeElectricDamage(int dmg){
		if (!isInvincible) {
			if (HP > dmg) {
				HP -= dmg;
			} else {
				HP = 0;
				KillMe("fireball");
			}
		}
	}

	public virtual void takeVeggieDamage(int dmg){
		if (!isInvincible) {
			if (HP > dmg) {
				HP -= dmg;
			} else {
				HP = 0;
				KillMe("veggie");
			}
		}
	}

	public void takeFriendlyDamage(int dmg){
		if (!isInvincible) {
			if (HP > dmg) {
				HP -= dmg;
			} else {
				HP = 0;
				KillMe("friendly");
			}
		}
	}

	public void TakeFallDamage(int dmg){
		if (!isInvincible) {
			if (HP > dmg) {
				HP -= dmg;
			} else {
				HP = 0;
				KillMe("fall");
			}
		}
	}

	/// <summary>
	/// A player gets the stomp sound, shake and hit effect. An enemy gets its score flagged and a
	/// cause of touch.
	/// </summary>
	public virtual void KillMe ()
	{
		if (tag == "Player") {
			SFXManager.instance.playSound ("Stomp");
			if (FollowPlayer.instance) {
				FollowPlayer.instance.Shake (Vector2.down, 1.0f, 0.25f);
			}
			if (LevelManager.instance) {
				LevelManager.instance.PlayHitFX (transform.position);
			}
			deathCause = "stomp";
		}
		if (GetComponent<EnemyBehavior> ()) {
			GetComponent<EnemyBehavior> ().sendScore = true;
			SFXManager.instance.playSound ("Kill");
			deathCause = "touch";
			GetComponent<EnemyBehavior> ().causeOfDeath = "touch";
		}

		if (deathModel) {
			// Sends the model away from the player, moving right when the player is to its left.
			// This reads LevelManager.instance.player whenever a deathModel is set.
			DeathAnimation da = ObjectManager.instance.Spawn2D (deathModel.name, transform.position).GetComponent<DeathAnimation> ();
			if (LevelManager.instance.player.transform.position.x < transform.position.x) {
				da.Move ("right");
				if (GetComponent<EnemyBehavior> ()) {
					FollowPlayer.instance.Shake (new Vector2 (1, Random.Range (0.25f, 0.5f)), 0.25f, 0.25f);
				}
			} else {
				da.Move ("left");
				if (GetComponent<EnemyBehavior> ()) {
					FollowPlayer.instance.Shake (new Vector2 (-1f, Random.Range (0.25f, 0.5f)), 0.25f, 0.25f);
				}
			}
		}
		Die ();
	}

	/// <summary>
	/// For the player, the source picks the sound, the shake and which death model appears. Unknown
	/// sources use the general branch. An enemy gets sendScore and a cause of either fall or touch.
	/// </summary>
	public void KillMe (string source)
	{
		if (tag == "Player") {
			switch (source) {
			case "fall":
				SFXManager.instance.playSound ("Fall Death");
				deathCause = "fall";
				break;
			case "fireball":
				if (FollowPlayer.instance) {
					FollowPlayer.instance.ShakeY (1f);
				}
				SFXManager.instance.playSound ("Elecball Death");
				deathCause = "fireball";
				if (deathModelAlt) {
					ObjectManager.instance.Spawn2D (deathModelAlt.name, transform.position);
				}
				break;
			case "veggie":
				if (FollowPlayer.instance) {
					FollowPlayer.instance.Shake (Vector2.down, 1.0f, 0.25f);
				}
				if (LevelManager.instance) {
					LevelManager.instance.PlayHitFX (transform.position);
				}
				SFXManager.instance.playSound ("Elecball Death");
				if (deathModelAlt) {
					ObjectManager.instance.Spawn2D (deathModelAlt.name, transform.position);
				}
				deathCause = "veggie";
				break;
			default:
				//General death (spikes?)
				if (FollowPlayer.instance) {
					FollowPlayer.instance.ShakeY (1f);
				}
				if (deathModel) {
					ObjectManager.instance.Spawn2D (deathModel.name, transform.position);
				}
				break;
			}
		}
		if (GetComponent<EnemyBehavior> ()) {
			if (source == "fall") {
				// A falling enemy is moved to y = -5 first, so its death model spawns at that
				// height.
				transform.position = new Vector3 (transform.position.x, -5, transform.position.z);
				SFXManager.instance.playSound ("Fall");
				deathCause = "fall";
				GetComponent<EnemyBehavior>().causeOfDeath = "fall";
				if (deathModel) {
					ObjectManager.instance.Spawn2D (deathModel.name, transform.position);
				}
			} else {
				if (deathModel) {
					ObjectManager.instance.Spawn2D (deathModel.name, transform.position);
				}
				GetComponent<EnemyBehavior>().causeOfDeath = "touch";
			}
			GetComponent<EnemyBehavior> ().sendScore = true;
		}
		Die ();
	}


	/// <summary>
	/// dead makes OnDeath run once per life, while the object is deactivated on every call.
	/// </summary>
	public virtual void Die ()
	{
		if (!dead) {
			if (GetComponent<EnemyBehavior>()){
				GetComponent<EnemyBehavior>().OnDeath();
			}
			dead = true;
		}
		gameObject.SetActive (false);
	}

	//The following 4 methods are used to influence the characters internal and external speeds.
	//They change the variables used to move the character
	//In cases of the speed is weaker than some outside face, the character should uses other methods to accelerate
	//Methods in this section are ideal for changes to a character moving ability that last only a set time.
	public void augmentSpeed (Vector2 bonusSpeed)
	{
		// isBoosted keeps externalSpeed through landings until stopBoost.
		externalSpeed = bonusSpeed;
		isBoosted = true;
	}

	public void stopBoost ()
	{
		isBoosted = false;
	}

	/// <summary>
	/// Does not set isBoosted, so an external change made here is cleared at the next landing.
	/// </summary>
	public void augmentSpeed (Vector2 bonusSpeed, bool isInternalChange)
	{
		if (isInternalChange) {
			internalSpeed = bonusSpeed;
		} else {
			externalSpeed = bonusSpeed;
		}
	}

	public Vector2 totalSpeed ()
	{
		return internalSpeed + externalSpeed;
	}

	/// <summary>
	/// Any other character returns 0.
	/// </summary>
	public float totalSpeed (char dir)
	{
		switch (dir) {
		case 'x':
			return internalSpeed.x + externalSpeed.x;
		case 'y':
			return internalSpeed.y + externalSpeed.y;
		default:
			return 0;
		}
	}

	public void setIndex (int x)
	{
		index = x;
	}

	public bool checkMidair ()
	{
		if (isFalling || isJumping) {
			return true;
		} else {
			return false;
		}
	}
}
