using UnityEngine;

/// <summary>
/// An on/off toggle (the music switch). Its owner shows the saved state with enable or disable; a
/// click sends command to the screen and flips the shown state.
/// </summary>
public class Switch : MonoBehaviour {
	public string command = "";
	public bool isOn = true;

	public Sprite onSprite;
	public Sprite offSprite;

	public void enable () {
		isOn = true;
		GetComponent<SpriteRenderer>().sprite = onSprite;
	}

	public void disable () {
		isOn = false;
		GetComponent<SpriteRenderer>().sprite = offSprite;
	}

	void OnMouseDown () {
		if (TitleScreen.instance) {
			TitleScreen.instance.receiveCommand (command);
		} else if (LevelManager.instance) {
			LevelManager.instance.receiveCommand (command);
		}
		if (isOn) {
			disable ();
		} else {
			enable ();
		}
	}
}
