/*
 * Makes a UI Text blink between white and blinkColor every blinkInterval seconds. At the same time
 * it drifts upward at rise units per second, scaled by deltaTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour {

	public float blinkTimer;
	public Color blinkColor;
	public Text text;
	public float blinkInterval = .5f;
	public float rise = 1;

	void Start () {
		text = GetComponent<Text>();
	}

	// Need to reset the timer
	void OnEnable()
	{
		blinkTimer = Time.time;
	}

	void Update () {
		if (blinkTimer + blinkInterval <= Time.time)
		{
			// Any colour other than exact white switches to white, so text that starts in another
			// colour turns white first.
			if (text.color == Color.white)
			{
				text.color = blinkColor;
			}
			else
			{
				text.color = new Vector4(1,1,1,1);
			}

			blinkTimer = Time.time;
		}

		// Move score text upwards
		transform.position = new Vector3(transform.position.x, transform.position.y + rise*Time.deltaTime, transform.position.z);
	}
}
