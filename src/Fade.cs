/*
 * Fades its own sprite for a splash sequence. It stays transparent for logoTime while logo1 shows.
 * It then raises alpha until the sprite is opaque and loads the "Main Menu" scene. Render checks
 * the phase flags in order: firstLogo, secondLogo, end, then the fadingIn/fadingOut pair.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
	protected int spriteFrame;
	protected int currAnimSize;
	protected float currTime;
	protected float frameTime = 0.015f;
	public float logoTime = 2f;

	public bool fadingIn;
	public bool fadingOut;
	public float opacity;

	public bool firstLogo = true;
	public bool secondLogo = false;

	public bool end = false;
	public GameObject logo1;
	public GameObject logo2;

	void Start ()
	{
		fadingOut = false;
		fadingIn = true;
		logo1.SetActive(true);
		logo2.SetActive(false);
	}

	public void Update ()
	{
		Render (Time.deltaTime);
	}

	public void Render (float addedTime)
	{
		if (firstLogo) {
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
			if (currTime >= logoTime) {
				currTime = 0;
				firstLogo = false;
				GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
			} 
			currTime += addedTime;
		} else if (secondLogo) {
			Application.LoadLevel("Main Menu");
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
			if (currTime >= logoTime) {
				currTime = 0;
				secondLogo = false;
				end = true;
			}
			currTime += addedTime;
		} else if (end) {
			currTime += addedTime;
			if (currTime >= frameTime) {
				currTime = 0;
				opacity += addedTime;
			}
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
		} else {
			if (fadingIn && !fadingOut) {
				// The load happens on the frame after opacity reaches 1, because this check runs
				// before the increment.
				if (opacity >= 1) {
					currTime = 0;
					fadingIn = false;
					fadingOut = false;
					Application.LoadLevel("Main Menu");
					logo1.SetActive (false);
				}
				currTime += addedTime;

				// Alpha rises by the frame's delta once frameTime has built up. At 60 fps each
				// frame lasts about 0.0167 s, more than 0.015, so alpha reaches 1 in about a
				// second.
				if (currTime >= frameTime) {
					currTime = 0;
					opacity += addedTime;
				}

				GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
			} else if (!fadingIn && !fadingOut) {
				// currTime is never negative here, so this state passes straight to fading out.
				if (currTime >= 0) {
					currTime = 0;
					fadingIn = false;
					fadingOut = true;
				GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
				} 
				currTime += addedTime;
			} else if (!fadingIn && fadingOut) {
				if (opacity <= 0) {
					currTime = 0;
				}
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
				currTime += addedTime;
				if (currTime >= frameTime) {
					currTime = 0;
					opacity -= addedTime;
				}
			}
		}
	}
}
