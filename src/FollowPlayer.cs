/*
 * Keeps a single camera following the player's x position inside a screen-ratio limit, with y
 * fixed. It also adds shake offsets. LateUpdate calls MoveCamera, which applies a decaying sine
 * shake that is set up through the shakeDirection, shakeIntensity, shakeDuration, shakeTimer and
 * shakeLoops fields, usually by Shake(Vector2, float, float). ShakeX and ShakeY instead start
 * coroutines that step the position a little at a time, using the shaking flag, origPos, xPos,
 * yPos and zPos. They share the same fields as MoveCamera, which also writes the position on every
 * LateUpdate while player is set.
 */
using UnityEngine;
using System.Collections;

public class FollowPlayer : MonoBehaviour {
  public Transform player;
  public float xLimit;
  public float xPos;
  public float yPos;
  public float zPos;
  public bool shaking;
  public float shakeIntensity;
  public float shakeDuration;
  public float shakeTimer;
  public int shakeLoops;
  public Vector2 shakeDirection;
  public bool hasUpdated;

  private static FollowPlayer _instance;
  public static FollowPlayer instance{ get { return _instance; } }
  public float intensityFactor;

  private Vector3 origPos;

  void Awake(){
    // A second instance destroys its whole GameObject, so the first one to wake stays in instance.
    if (_instance) {
      Destroy(this.gameObject);
    } else {
      _instance = this;
    }
    
    // camera width / height is 5.52f limit for 4:3 screen ratio on ipad, but 3.02f for 16:9 on iphone5
    
    if (((float)Screen.width / (float)Screen.height) <= 1.55555556f) {
      xLimit = 5.52f; //ipad
    } else {
      xLimit = 3.02f; //iphone5
    }
    
    // The starting y and z are stored so that ShakeHorizonal can restore y and keep z.
    yPos = transform.position.y;
    zPos = transform.position.z;
  }

  void Update() {

  }

  void LateUpdate() {

    MoveCamera();

  }


  public void MoveCamera() {
    if (player) {

            
      Vector3 pos = transform.position;
      // The player's x is taken plus a small offset and then clamped, for example 7 becomes 3.02
      // on a wide screen.
      pos.x = player.position.x + 0.002f;
      pos.x = Mathf.Clamp(pos.x, -xLimit, xLimit);
      // Height is fixed instead of following the player.
      pos.y = 0.625f;

      if (shakeTimer > Time.time && shakeLoops > 0)
      {
        // The factor is the sine of the fraction of time left times pi, so it goes from 0 up to 1
        // at the halfway point and back to 0. With a duration of 0.4 and 0.2 left, it is sin(0.5π)
        // = 1.
        intensityFactor = Mathf.Sin((shakeTimer - Time.time)/shakeDuration * Mathf.PI);
        
        pos.x += shakeDirection.x * intensityFactor * shakeIntensity;
        pos.y += shakeDirection.y * intensityFactor * shakeIntensity;
      }
      else if (shakeTimer <= Time.time)
      {
        // This runs whenever the timer has passed, whatever shakeLoops holds. It flips the
        // direction, halves the intensity and duration, and reuses the last intensityFactor. For
        // example, 0.2 over 0.4 becomes 0.1 over 0.2.
        shakeDirection*=-1;
        shakeIntensity*=.5f;
        shakeDuration*=.5f;
        shakeTimer = Time.time + shakeDuration;
        pos.x += shakeDirection.x * intensityFactor * shakeIntensity;
        pos.y += shakeDirection.y * intensityFactor * shakeIntensity;
        shakeLoops--;
      }

      transform.position = pos;

      hasUpdated = true;
    }
  }


  // external shake method
  public void Shake(Vector2 dir, float intensity, float duration)
  {
    // A zero direction is replaced by a random one with each part in [-1, 1].
    if (dir == Vector2.zero ) {
      dir = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
    }

    shakeDirection = dir;
    shakeIntensity = intensity;
    shakeDuration = duration;
    shakeTimer = Time.time + shakeDuration;
    // With two loops, the first swing plays and one reversed swing at half strength follows before
    // the sine branch stops.
    shakeLoops = 2;
  }

  public void ShakeScreen() {
  }

  public void ShakeY(float intensity) {
    shakeIntensity = 0.1f;
    // Putting the timer at the current time sends MoveCamera's next pass into its expired-timer
    // branch.
    shakeTimer = Time.time;

    StartCoroutine(Shake(0.035f));
  }

  public void ShakeX(float intensity) {
    shakeIntensity = intensity;
    shakeTimer = Time.time;

    StartCoroutine(ShakeHorizonal(0.035f));
  }

  /// <summary>
  /// For secs = 0.035, about seven 0.0025 s steps hold the camera left of the clamped player x by
  /// shakeIntensity, then about as many steps hold it to the right. Afterwards it settles at the
  /// clamped x with y reset to yPos.
  /// </summary>
  private IEnumerator ShakeHorizonal(float secs)
  {
    float elapsedTime = 0.0f; 

    // origPos is only captured when no shake is running, so overlapping shakes keep the first
    // position.
    if (!shaking)
    {
      shaking = true;
      origPos = transform.position;
    }
    
    for(;elapsedTime < secs/2;) 
    {    
      yield return new WaitForSeconds(.0025f);      
      elapsedTime+=.0025f;
      if (player) {
        xPos = player.position.x + 0.002f;
      }
      transform.position = new Vector3(Mathf.Clamp(xPos, -xLimit, xLimit) - shakeIntensity, transform.position.y, zPos);
      hasUpdated = false;
    }
    
    for(;elapsedTime > 0;) 
    {    
      yield return new WaitForSeconds(.0025f);      
      elapsedTime-=.0025f;
      if (player) {
        xPos = player.position.x + 0.002f;
      }
      transform.position = new Vector3(Mathf.Clamp(xPos, -xLimit, xLimit) + shakeIntensity, transform.position.y, zPos);
      hasUpdated = false;
    }

    transform.position = new Vector3(Mathf.Clamp(xPos, -xLimit, xLimit), yPos, zPos);
    shaking = false;
  }


  /// <summary>
  /// The camera moves down by shakeIntensity at each 0.005 s step for half of secs, then up by the
  /// same amount for as many steps, and then returns to origPos.
  /// </summary>
  private IEnumerator Shake(float secs)
  {
    float elapsedTime = 0.0f; 

    if (!shaking)
    {
      shaking = true;
      origPos = transform.position;
    }
    
    for(;elapsedTime < secs/2;) 
    {    
      yield return new WaitForSeconds(.005f);      
      elapsedTime+=.005f;      
      transform.position = new Vector3(Mathf.Clamp(xPos, -xLimit, xLimit), transform.position.y - shakeIntensity, zPos);

    }
    
    for(;elapsedTime > 0;) 
    {    
      yield return new WaitForSeconds(.005f);      
      elapsedTime-=.005f;

      transform.position = new Vector3(Mathf.Clamp(xPos, -xLimit, xLimit), transform.position.y + shakeIntensity, zPos);
    }

    transform.position = origPos;
    shaking = false;

  }
}
