/*
 * Runs a clickable sprite button. It swaps its sprite and text color for the active, inactive and
 * hover states. On a click it passes its command string to whichever scene controller exists.
 * isActive gates hover, click and text blinking, and only enable and disable change it; Start
 * applies the starting state.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public string command = "";

	public bool isActive = true;

	public Sprite activeSprite;
	public Sprite inactiveSprite;
	public Sprite hoverSprite;

	public TextMesh buttonText;
	public Color activeColor;
	public Color activeColor2;
	public Color inactiveColor;
	public Color hoverColor;

	public bool animateText;
	// I could do this with a repeating Invoke of title animation but I thought it better practice to use Update.

	public bool hasSwitched;
	public float animationTimer;

	public float animationDuration = 0.15f;

	// Use this for initialization
	void Start () {
		if (isActive) {
			enable ();
		} else {
			disable ();
		}
		if (animateText){
			animationTimer = Time.time;
		}
	}

	void Update ()
	{
		// While active, each time animationDuration elapses the text takes the color chosen by
		// hasSwitched and the flag flips. With 0.15 s the color changes every 0.15 s, a full cycle
		// 0.3 s.
		if (animateText && isActive) {
			if (animationTimer + animationDuration <= Time.time) {
				if (buttonText) {
					if (hasSwitched) {
						buttonText.color = activeColor2;
					} else {
						buttonText.color = activeColor;
					}
				}
				animationTimer = Time.time;
				hasSwitched = !hasSwitched;
			}

		}
	}

	void OnMouseEnter () {
		if (isActive) {
			GetComponent<SpriteRenderer>().sprite = hoverSprite;
			if (buttonText){
				buttonText.color = hoverColor;
			}
		}
	}
	
	void OnMouseExit () {
		if (isActive) {
			GetComponent<SpriteRenderer>().sprite = activeSprite;
			if (buttonText){
				buttonText.color = activeColor;
			}
		}
	}

	/// <summary>
	/// Starting or stopping the blink resets the text to activeColor. Calling either one when
	/// already in that state does nothing.
	/// </summary>
	public void Animate () {
		if (!animateText){
			animateText = true;
			buttonText.color = activeColor;
		}
	}

	public void StopAnimating () {
		if (animateText){
			animateText = false;
			buttonText.color = activeColor;
		}
	}

	public void enable () {
		isActive = true;
		GetComponent<SpriteRenderer>().sprite = activeSprite;
		if (buttonText){
			buttonText.color = activeColor;
		}
	}

	public void disable () {
		isActive = false;
		GetComponent<SpriteRenderer>().sprite = inactiveSprite;
		if (buttonText) {
			buttonText.color = inactiveColor;
		}
	}

	void OnMouseDown () {
		if (isActive){
			// The command goes only to the first scene controller singleton found, in this order.
			if (TitleScreen.instance) {
				TitleScreen.instance.receiveCommand (command);
			} else if (LevelManager.instance) {
				LevelManager.instance.receiveCommand (command);
			} else if (Ending.instance) {
				Ending.instance.receiveCommand (command);
			} else if (EndingDemo.instance) {
				EndingDemo.instance.receiveCommand (command);
			}
			GetComponent<SpriteRenderer>().sprite = activeSprite;
			if (buttonText){
				buttonText.color = activeColor;
			}

		}
	}

}
