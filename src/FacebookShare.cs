/*
 * Draws a centred "Share Score" button each GUI pass and, when it is clicked, opens a Facebook
 * feed dialog in the browser, with the inspector-set fields placed into the dialog's query string.
 */
using UnityEngine;

public class FacebookShare : MonoBehaviour {

	public string AppID = "YOUR_FACEBOOK_APP_ID";
	public string Link  = "https://www.facebook.com/ExampleGameMakers";
	public string Picture  = "http://i.imgur.com/example.png";
	public string Name  = "Jumping Jean BETA";
	public string Description  = "I dropped Jean's score down to -18000! Think you can do worse?";
	public string Caption  = "(c) Example Game Makers 2015";
	
	void OnGUI()
	{
		// Offsets of half the button's 100 by 50 size centre it on screen.
		float shareButtonX = Screen.width/2 - 50;
		float shareButtonY = Screen.height/2 - 25;
		
		if (GUI.Button (new Rect (shareButtonX, shareButtonY, 100, 50), "Share Score"))
		{
			ShareScoreOnFB();
		}
	}
	
	private void ShareScoreOnFB()
	{
		// Only Name, Caption and Description are run through ReplaceSpace, while AppID, Link and
		// Picture go into the URL as they are.
		Application.OpenURL("https://www.facebook.com/dialog/feed?app_id="+AppID+"&link="+Link+"&picture="+Picture+"&name="+ReplaceSpace(Name)+"&caption="+ReplaceSpace(Caption)+"&description="+ReplaceSpace(Description)+"&redirect_uri=https://facebook.com/");
	}

	private string ReplaceSpace(string val)
	{
		// Only spaces are percent-encoded, so "a b" becomes "a%20b", and every other character
		// passes through unchanged.
		return val.Replace(" ", "%20");
	}

}
