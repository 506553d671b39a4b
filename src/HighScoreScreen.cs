/*
 * Inserts the current total score into a ten-slot table kept in PlayerPrefs, then reads the table
 * back and draws it in a centred box.
 */
using UnityEngine;

public class HighScoreScreen : MonoBehaviour {

	private int currentScore;
	private int[] scores;
	
	// Use this for initialization
	void Start () {
		scores = new int[10];
		if(Data.instance)
		{
			currentScore = Data.instance.GetTotalScore();
		}

		for( int i = 0; i < 10; i++)
		{
			// Because the test is strictly greater, a tie lands below the equal entry, and a score
			// of 0 never enters an all-zero table. Entries from i down shift one place, and the
			// tenth entry drops off.
			if( currentScore > PlayerPrefs.GetInt("Top" + i +"Score", 0) )
			{
				for (int j = 9; j > i; j--)
				{
					PlayerPrefs.SetInt("Top" + j + "Score", PlayerPrefs.GetInt("Top" + (j-1) + "Score", 0) );
				}

				PlayerPrefs.SetInt("Top" + i +"Score",currentScore);
				break;
			}
		}
		for( int i = 0; i < 10;i++)
		{
			scores[i] = PlayerPrefs.GetInt("Top" + i +"Score", 0);
		}
	}//end Start

	void OnGUI()
	{
		GUI.Box( new Rect(Screen.width * .5f - 300, Screen.height * .5f - 300, 600, 600), "HIGH SCORES");

		for( int i=0; i < 10;i++)
		{
			GUI.Label(new Rect(Screen.width * .5f - 200, Screen.height * .5f - 200 + i * 20, 400, 20), "Top " + (i+1) + " : " + (scores[i]));
		}
	}//end OngUI
}//end class
