/*
 * Plays a frame-based fade. It steps forward through spriteFading every frameTime seconds, holds
 * the last frame for logoTime, then steps back and loads "Main Menu". With 10 frames, each
 * direction takes 0.25 s.
 */
using UnityEngine;

public class FlashOffset : MonoBehaviour
{
	protected int spriteFrame;
	protected int currAnimSize;
	protected float currTime;
	protected float frameTime = 0.025f;
	public float logoTime = 2f;

	public bool fadingIn;
	public bool fadingOut;

	public Sprite[] spriteFading;

	void Start ()
	{
		fadingOut = false;
		fadingIn = true;
	}

	public void Update ()
	{
		Render (Time.deltaTime);
	}

	public void Render (float addedTime)
	{
		if (fadingIn && !fadingOut) {
			if (spriteFrame >= spriteFading.Length) {
				currTime = 0;
				spriteFrame = spriteFading.Length - 1;
				fadingIn = false;
				fadingOut = false;
			}
			GetComponent<SpriteRenderer> ().sprite = spriteFading[spriteFrame];
			currTime += addedTime;
			if (currTime >= frameTime) {
				currTime = 0;
				spriteFrame++;
			}
		} 
		// The three checks are not chained with else, so a phase change takes effect in the same
		// frame.
		if (!fadingIn && !fadingOut) {
			if (currTime >= logoTime) {
				currTime = 0;
				fadingIn = false;
				fadingOut = true;
				spriteFrame = spriteFading.Length - 1;
			} 
			currTime += addedTime;
		} 
		if (!fadingIn && fadingOut) {
			// Stepping back past the first frame sets the index to 0 before it is used, then loads
			// the next scene.
			if (spriteFrame < 0) {
				currTime = 0;
				spriteFrame = 0;
				Application.LoadLevel("Main Menu");
			}
			GetComponent<SpriteRenderer> ().sprite = spriteFading[spriteFrame];
			currTime += addedTime;
			if (currTime >= frameTime) {
				currTime = 0;
				spriteFrame--;
			}
		}
	}
}
