using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

// The enemy prefabs, one per class in src/, in the EnemyList rows EnemyManager and EnemySpawner read:
// slots 0 Small, 1 Big, 2 Boss, 3 MiniBoss, 4 Final. Each prefab is named after its class
// ("Big Jean") and served as "Enemies/ROW/NAME", as EnemyManager.Awake loads it.
public static class Enemies
{
	static readonly string[] rows = { "Jean", "Pierre", "John", "Pierce", "Lyco", "Vera" };
	static readonly string[] types = { "Small", "Big", "Boss", "MiniBoss", "Final" };
	// Jean, John and Lyco walk in from the left (Entrance/Exit), Pierre, Pierce and Vera from the right
	// (RightEntrance/LeftExit). Lyco and Vera have no MiniBoss class: slot 3 holds the small one, so
	// Final stays at 4; Pierce has neither.
	static readonly Type[][] classes = {
		new[] { typeof (Jean), typeof (BigJean), typeof (HardcoreJean), typeof (BirdJean), typeof (FinalJean) },
		new[] { typeof (Pierre), typeof (BigPierre), typeof (HardcorePierre), typeof (BirdPierre), typeof (FinalPierre) },
		new[] { typeof (SmallWajean), typeof (BigWajean), typeof (HardcoreJohn), typeof (TomatoMan), typeof (FinalJohn) },
		new[] { typeof (MiniPierce), typeof (BigPierce), typeof (HardcorePierce) },
		new[] { typeof (SmallLyco), typeof (BigLyco), typeof (HardcoreLyco), typeof (SmallLyco), typeof (FinalLyco) },
		new[] { typeof (SmallVera), typeof (BigVera), typeof (HardcoreVera), typeof (SmallVera), typeof (FinalVera) },
	};
	// Per slot: hitbox (standing on the floor at y -4 with its centre at -4 + height / 2), score, HP,
	// speed and jump speed (gravity -40 for all).
	static readonly Vector2[] sizes = { new Vector2 (1, 2), new Vector2 (1.5f, 3), new Vector2 (2, 3), new Vector2 (1, 2), new Vector2 (2, 3) };
	static readonly int[] scores = { 100, 200, 1000, 500, 2000 }, hps = { 1, 1, 3, 1, 3 };
	static readonly float[] speeds = { 4, 4.5f, 5, 4, 5 }, jumps = { 14, 16, 16, 14, 16 };

	static Transform[][] prefabs;

	public static void RegisterPrefabs (GameObject shot, Transform[] veggies)
	{
		prefabs = new Transform[rows.Length][];
		for (int r = 0; r < rows.Length; r++) {
			prefabs[r] = new Transform[classes[r].Length];
			for (int s = 0; s < classes[r].Length; s++) {
				prefabs[r][s] = s > 0 && classes[r][s] == classes[r][0] ? prefabs[r][0] : Make (r, s, shot, veggies);
			}
		}
	}

	/// <summary>Fresh rows for a scene's manager, holding the registered prefabs.</summary>
	public static EnemyList[] Lists ()
	{
		EnemyList[] lists = new EnemyList[rows.Length];
		for (int r = 0; r < rows.Length; r++) {
			lists[r] = new EnemyList { enemyName = rows[r], source = r % 2 == 0 ? "Left" : "Right", enemy = prefabs[r] };
		}
		return lists;
	}

	static Transform Make (int r, int s, GameObject shot, Transform[] veggies)
	{
		Type cls = classes[r][s];
		string name = Regex.Replace (cls.Name, "(?<=[a-z])(?=[A-Z])", " ");
		Transform corpse = GameScene.Corpse ("Death Models", name + " Death");
		GameObject go = Host.Prefab (() => {
			GameObject g = GameScene.Body (name, sizes[s], false, "Enemies");
			g.tag = "Enemy";
			Character c = (Character)g.AddComponent (cls);
			EnemyBehavior e = g.GetComponent<EnemyBehavior> ();
			e.enemyName = rows[r];
			e.enemyType = types[s];
			e.enemyID = (rows[r] + "_" + types[s]).ToUpper ();
			e.score = scores[s];
			c.HP = c.maxHP = hps[s];
			c.damage = 1;
			c.speed = speeds[s];
			c.jumpInitVelocity = jumps[s];
			c.playerGravity = -40;
			c.deathModel = corpse;
			Fill (c, shot.transform, veggies);
			return g;
		});
		Host.AddResource ("Enemies/" + rows[r] + "/" + name, go);
		return go.transform;
	}

	/// <summary>Every Sprite[] field gets six blank frames (FinalJean's fall shows frame 2, Tackles roars on
	/// frame 6); a "projectile" field gets the shot, "veggies" the veggies.</summary>
	public static void Fill (Component c, Transform shot, Transform[] veggies)
	{
		foreach (FieldInfo f in c.GetType ().GetFields ()) {
			if (f.FieldType == typeof (Sprite[])) {
				f.SetValue (c, Art.Sprites (c.name + " " + f.Name, 6));
			} else if (f.Name == "projectile") {
				f.SetValue (c, f.FieldType == typeof (GameObject) ? (object)shot.gameObject : shot);
			} else if (f.Name == "veggies") {
				f.SetValue (c, veggies);
			}
		}
	}
}
