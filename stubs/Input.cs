// Stand-in for UnityEngine's input, screen and camera (Input, KeyCode, Touch, Screen, Camera): not Unity; the host
// queues key, touch and mouse events, applied at the start of the next frame, and clicks reach OnMouseDown.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		RightArrow = 275, LeftArrow, Menu = 319
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly List<(int kind, int id, Vector2 pos)> queue = new List<(int, int, Vector2)>();
		static Vector3 mouse;
		static GameObject hover;
		internal static Vector2? guiClick;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Vector3 mousePosition { get { return mouse; } }

		internal static void Queue(int kind, int id, Vector2 pos) { queue.Add((kind, id, pos)); }

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); touchList.Clear(); queue.Clear();
			mouse = Vector3.zero; hover = null; guiClick = null;
		}

		/// <summary>Applies queued events in order; one that would undo something applied this frame (a key up after
		/// its down, a touch end after its begin, a second click) waits, with the rest, for the next frame.</summary>
		internal static void Apply()
		{
			down.Clear(); up.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.phase = TouchPhase.Stationary;
				touchList[i] = t;
			}
			bool clicked = false;
			int n = 0;
			for (; n < queue.Count; n++)
			{
				var (kind, id, pos) = queue[n];
				int ti = touchList.FindIndex(t => t.fingerId == id);
				if (kind == 0) { if (up.Contains((KeyCode)id)) break; if (held.Add((KeyCode)id)) down.Add((KeyCode)id); }
				else if (kind == 1) { if (down.Contains((KeyCode)id)) break; if (held.Remove((KeyCode)id)) up.Add((KeyCode)id); }
				else if (kind == 2)
				{
					if (ti >= 0 && touchList[ti].phase != TouchPhase.Stationary && touchList[ti].phase != TouchPhase.Moved) break;
					if (ti >= 0) touchList.RemoveAt(ti);
					touchList.Add(new Touch { fingerId = id, position = pos, phase = TouchPhase.Began });
				}
				else if (kind == 3 && ti >= 0)
				{
					Touch t = touchList[ti];
					if (t.phase == TouchPhase.Ended) break;
					t.position = pos;
					if (t.phase != TouchPhase.Began) t.phase = TouchPhase.Moved;
					touchList[ti] = t;
				}
				else if (kind == 4 && ti >= 0)
				{
					Touch t = touchList[ti];
					if (t.phase == TouchPhase.Began) break;
					t.phase = TouchPhase.Ended;
					touchList[ti] = t;
				}
				else if (kind == 5) { mouse = pos; Hover(); }
				else if (kind == 6)
				{
					if (clicked) break;
					clicked = true;
					mouse = pos;
					Hover();
					guiClick = pos;
					if (hover != null) Host.Broadcast(hover, "OnMouseDown", null, false);
				}
			}
			queue.RemoveRange(0, n);
		}

		/// <summary>OnMouseExit/OnMouseEnter when the object under the pointer changes.</summary>
		static void Hover()
		{
			Camera cam = Camera.main;
			Collider2D c = cam != null ? Physics2D.Pick(cam.ScreenToWorldPoint(mouse)) : null;
			GameObject now = c != null ? c.gameObject : null;
			if (now == hover) return;
			if (hover != null) Host.Broadcast(hover, "OnMouseExit", null, false);
			hover = now;
			if (now != null) Host.Broadcast(now, "OnMouseEnter", null, false);
		}
	}

	public static class Screen
	{
		public static int width = 960, height = 540;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public bool orthographic = true;
		/// <summary>Half the view height in world units.</summary>
		public float orthographicSize = 5f;

		static Camera cached;
		static int mainVersion = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first active, enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				if (mainVersion == Host.version) return cached;
				mainVersion = Host.version;
				foreach (GameObject g in Host.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return cached = c;
				return cached = null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
		}
	}
}
