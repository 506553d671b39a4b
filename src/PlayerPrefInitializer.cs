/*
 * Seeds saved player preferences with defaults on Awake. Each key is written only when it is
 * absent, so existing saved values survive. SessionNumber is the one key that changes on every
 * Awake: it starts at 1 and counts up.
 */
using UnityEngine;

public class PlayerPrefInitializer : MonoBehaviour {

	void Awake () {
		if (!PlayerPrefs.HasKey("Lives"))
		{
			PlayerPrefs.SetInt("Lives", 10);
		}

		if (!PlayerPrefs.HasKey("Coins"))
		{
			PlayerPrefs.SetInt("Coins", 0);
		}

		if (!PlayerPrefs.HasKey("WorldsUnlocked"))
        {
            PlayerPrefs.SetInt("WorldsUnlocked", 1);
        }

        if (!PlayerPrefs.HasKey("SessionNumber"))
        {
			PlayerPrefs.SetInt("SessionNumber", 1);
		}
        else
        {
            // The fallback of 1 is not reached here because the key was just checked to exist. For
            // example, a stored 4 becomes 5.
            int current = PlayerPrefs.GetInt("SessionNumber", 1);
            PlayerPrefs.SetInt("SessionNumber", current + 1);
        }

		// Analytics
		if (!PlayerPrefs.HasKey("TotalKills"))
		{
			PlayerPrefs.SetInt("TotalKills", 0);
		}

		if (!PlayerPrefs.HasKey("TotalDeaths"))
		{
			PlayerPrefs.SetInt("TotalDeaths", 0);
		}

		if (!PlayerPrefs.HasKey("DeathsBeforeMilestone"))
		{
			PlayerPrefs.SetInt("DeathsBeforeMilestone", 0);
		}

		if (!PlayerPrefs.HasKey("SessionDeaths"))
		{
			PlayerPrefs.SetInt("SessionDeaths", 0);
		}

        // Sound stuff
        if (!PlayerPrefs.HasKey("PlaySFX"))
        {
            PlayerPrefs.SetInt("PlaySFX", 1);
        }

        if (!PlayerPrefs.HasKey("PlayBGM"))
        {
            PlayerPrefs.SetInt("PlayBGM", 1);
        }

        // ArcadeMode
        if (!PlayerPrefs.HasKey("ArcadeMode"))
        {
            PlayerPrefs.SetInt("ArcadeMode", 0);
        }
    }
}
