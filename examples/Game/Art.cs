using UnityEngine;

// What the editor would hand the scenes: blank placeholder sprites and clips, and plain objects.
public static class Art
{
	public static Sprite Sprite (string name)
	{
		return UnityEngine.Sprite.Create (name);
	}

	/// <summary>
	/// Frames are named with a space and their index, so ("Run", 3) gives "Run 0", "Run 1" and "Run
	/// 2"; a count of 0 gives an empty array.
	/// </summary>
	public static Sprite[] Sprites (string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) {
			sprites [i] = Sprite (name + " " + i);
		}
		return sprites;
	}

	public static AudioClip Clip (string name, float length)
	{
		return AudioClip.Create (name, length);
	}

	public static GameObject Obj (string name, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject (name);
		if (parent) {
			go.transform.SetParent (parent, false);
		}
		// Set after parenting, so the position is in world space whatever the parent.
		go.transform.position = position;
		return go;
	}

	public static BoxCollider2D Box (GameObject go, Vector2 size, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D> ();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
}
