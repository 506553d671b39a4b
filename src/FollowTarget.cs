/*
 * A marker that copies the player's position every frame while follow is set. It shows or hides
 * its sprite and plays the Idle, Warning or Ready animator states on request.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

  public Transform player;
  public SpriteRenderer sprt;
  public bool follow;
  public Animator anim;

  private static FollowTarget _instance;
  public static FollowTarget instance{ get { return _instance; } }


  public void Awake()
  {
    // Each Awake overwrites instance, so the last instance to wake is the one kept.
    _instance = this;
  }

  public void Follow() 
  {
    follow = true;
  }

  public void Stop() 
  {
    follow = false;
  }

  /// <summary>
  /// Starts following, resets the animation to Idle and makes the sprite visible.
  /// </summary>
  public void Target() 
  {
    follow = true;
    anim.Play("Idle");
    sprt.enabled = true;
  }

  public void Warning() 
  {
    anim.Play("Warning");
  }

  public void LockIn()
  {
    anim.Play("Ready");
  }

  public void Hide() {

    anim.Play("Idle");
    sprt.enabled = false;
  }

  void Update() {

    if (follow) {
      // player must be assigned whenever follow is true.
      transform.position = player.position;
    }
  }

}
