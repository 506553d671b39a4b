using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

// Starts the game as the start program does (its scenes, its prefabs) with a fresh PlayerPrefs file.
public static class Play
{
	public static void Start (string scene, params (string key, int value)[] prefs)
	{
		Environment.SetEnvironmentVariable ("PLAYERPREFS_PATH", Path.Combine (Path.GetTempPath (), "jj-test-" + Guid.NewGuid ().ToString ("N") + ".prefs"));
		Host.Reset ();
		foreach (var pref in prefs) {
			PlayerPrefs.SetInt (pref.key, pref.value);
		}
		Scenes.Register ();
		Host.LoadScene (scene);
		Host.Step ();
	}

	// The intro waits for a touch; a touch on the middle third also jumps, so it is given at a corner.
	public static void PassIntro ()
	{
		Host.TouchBegin (9, new Vector2 (5, 5));
		Host.Step ();
		Host.TouchEnd (9);
		Host.Step ();
	}

	public static T Find<T> () where T : Component
	{
		return Host.Objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<T> ()).FirstOrDefault (c => c != null);
	}

	public static T[] All<T> () where T : Component
	{
		return Host.Objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<T> ()).Where (c => c != null).ToArray ();
	}

	public static GameObject Named (string name)
	{
		return Host.Objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
	}

	public static void Click (string name)
	{
		Host.Click (Host.WorldToScreen (Named (name).transform.position));
		Host.Step ();
	}

	// Runs frames until the condition holds; false when it did not within the time.
	public static bool Until (Func<bool> condition, float seconds)
	{
		float end = Host.realTime + seconds;
		while (!condition ()) {
			if (Host.realTime >= end) {
				return false;
			}
			Host.Step ();
		}
		return true;
	}
}
