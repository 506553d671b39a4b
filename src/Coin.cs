/*
 * Runs a coin that is thrown in an arc, lands, and only then becomes collectible. FixedUpdate adds
 * gravity to jumpVelocity, and Update pushes the velocity into the Rigidbody2D and runs
 * CheckFloor. When the player touches a collectible coin, it adds score, plays a sound and bounces
 * once more. When that bounce starts to fall, Update spawns the pop and worth effects and
 * deactivates the coin. An untouched coin blinks in the second half of its lifetime and is
 * destroyed at the end.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	public int worth = 100;
	public bool collectible;

	public GameObject worthText;
	public GameObject pop;

	public Sprite[] shineAnim;
	public Sprite[] spinAnim;
	public float expiration = 2f;
	public float startTime;

	public string soundID = "Bronze Coin Pickup";

	public float speed = 5f;
	public bool goRight = true;

	protected int index;
	
	public float jumpVelocity;
	public float jumpInitVelocity;
	public bool isJumping;
	public bool isFalling;
	public int bumpingWall;
	public bool detectsFloor;
	public int movement;
	public bool jumpUp;
	protected Vector2 hitboxSize;
	
	public float playerGravity;
	protected Vector2 newVel;

	public int spriteFrame;
	public int currAnimSize;
	public float currTime;
	
	public float frameTime;

	public bool wasThrown;
	private bool pickedUp;

	/// <summary>
	/// Registers the effects so Update can spawn them by name after pickup.
	/// </summary>
	void Start(){
		hitboxSize = transform.GetComponent<BoxCollider2D> ().size;
		ObjectManager.instance.AddNewObject (worthText.name, "Coins", 1, "UI FX");
		ObjectManager.instance.AddNewObject (pop.name, "Coins", 1, "Coins");
	}

	void OnEnable ()
	{
		Initialize ();
	}

	/// <summary>
	/// Each enable restarts the lifetime and makes the coin uncollectible until it lands.
	/// </summary>
	void Initialize ()
	{
		startTime = Time.time;
		wasThrown = false;
		collectible = false;
		pickedUp = false;
	}

	public void Throw ()
	{
		wasThrown = true;
		Bounce ();
	}
	
	void Update (){
		if (wasThrown) {
			Vector2 newVel = Vector2.zero;
			newVel.x = speed;
			newVel.y = jumpVelocity;
			GetComponent<Rigidbody2D>().velocity = newVel;
			CheckFloor ();
		}
		// An untouched coin is destroyed expiration seconds after enable. A picked-up coin instead
		// waits for its pickup bounce to start falling.
		if (!pickedUp) {
			if (startTime + expiration <= Time.time) {
				Destroy (gameObject);
			}
		} else {
			if (isFalling && !isJumping){
				ObjectManager.instance.Spawn2D(pop.name, transform.position);
				ObjectManager.instance.Spawn2D(worthText.name, transform.position);
				gameObject.SetActive(false);
			}
		}
		Render (Time.deltaTime);
	}

	private void Render (float addedTime)
	{	
		// Shine frames show only while the coin lies collectible and untouched. The index wraps
		// past the current array's length, which also covers a switch to a shorter array.
		if (collectible && !pickedUp){
			frameTime = 1f/6f;
			if (spriteFrame >= shineAnim.Length) {
				spriteFrame = 0;
			}
			GetComponent<SpriteRenderer>().sprite = shineAnim[spriteFrame];
		} else {
			frameTime = 1f/6f;
			if (spriteFrame >= spinAnim.Length) {
				spriteFrame = 0;
			}
			GetComponent<SpriteRenderer>().sprite = spinAnim[spriteFrame];
		}

		currTime += addedTime;

		// An untouched coin hides for the second half of each sprite frame. With expiration 2 and
		// frameTime 1/6, blinking starts after 1 s, about 0.083 s shown and then 0.083 s hidden.
		if (!pickedUp && startTime + expiration/2 <= Time.time) {
			if (currTime >= frameTime/2){
				GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			} else {
				GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			}
		} else {
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		}

		if (currTime >= frameTime) {
			currTime = 0;
			spriteFrame++;
		}
	}

	protected void FixedUpdate ()
	{
		// Same arc rules as Character: rising until the velocity turns negative, then falling with
		// speed capped at jumpInitVelocity.
		if (isFalling) {
			if (jumpVelocity < 0 && isJumping) {
				jumpUp = false;
				isJumping = false;
				isFalling = true;
			}
			jumpVelocity += playerGravity * Time.deltaTime;
			if (jumpVelocity < -jumpInitVelocity) {
				jumpVelocity = -jumpInitVelocity;
			}
		}
		else if (isJumping) {
			jumpVelocity += playerGravity * Time.deltaTime;
			if (jumpVelocity < 0) {
				jumpUp = false;
				isJumping = false;
				isFalling = true;
			}
		}
	}

	public void SetSpeed (float newSpeed)
	{
		speed = newSpeed;
	}
	
	public void Bounce ()
	{
		jumpUp = true;
		isJumping = true;
		wasThrown = true;
		jumpVelocity = jumpInitVelocity;
	}

	protected int CheckWalls ()
	{
		// THIS PART OF THE COLLISION CHECK IS BOTH INCREDIBLY CONVULUTED AND SOMEWHAT NECESSARY.
		
		// In order to sustain the illusion of a well thought out, clever solution, I need to
		// leave this part as is. But it is possible to simplify this part of the collision check,
		// and not compromise the AABB bounding box quality of the collision checks.

		if (Physics2D.OverlapArea(new Vector2(transform.position.x - hitboxSize.x/2 - hitboxSize.x*0.25f, transform.position.y + hitboxSize.y/2 - 0.1f), new Vector2(transform.position.x - hitboxSize.x/2 - hitboxSize.x*0.25f, transform.position.y - hitboxSize.y/2 + 0.1f), 1 << LayerMask.NameToLayer("Walls"))){
			return -1;
		}
		else if (Physics2D.OverlapArea(new Vector2(transform.position.x + hitboxSize.x/2 + hitboxSize.x*0.25f, transform.position.y + hitboxSize.y/2 - 0.1f), new Vector2(transform.position.x + hitboxSize.x/2 + hitboxSize.x*0.25f, transform.position.y - hitboxSize.y/2 + 0.1f), 1 << LayerMask.NameToLayer("Walls"))){
			return 1;
		}
		return 0;
	}
	
	protected bool CheckFloor ()
	{
		detectsFloor = Physics2D.OverlapArea(new Vector2(transform.position.x + hitboxSize.x/2, transform.position.y - hitboxSize.y/2), new Vector2(transform.position.x - hitboxSize.x/2, transform.position.y - hitboxSize.y/2 - 0.08f), 1 << LayerMask.NameToLayer("Walls"));
		// Landing zeroes speed, so from then on the coin moves only vertically, including during
		// its pickup bounce.
		if (detectsFloor && !isJumping) {
			collectible = true;
			isFalling = false;
			jumpVelocity = 0;
			speed = 0;
			newVel = GetComponent<Rigidbody2D>().velocity;
			newVel.y = 0;
			GetComponent<Rigidbody2D>().velocity = newVel;
		} else {
			isFalling = true;
		}
		return detectsFloor;
	}

	void OnTriggerStay2D (Collider2D other)
	{
		// pickedUp makes the score count once, though this fires on every frame of contact.
		if (collectible && !pickedUp && other.tag == "Player"){
			pickedUp = true;
			if (LevelManager.instance){
				LevelManager.instance.AddScore(worth);
			}
			
			if (SFXManager.instance){
				SFXManager.instance.playSound (soundID);
			}
			Bounce();
		}
	}

}
