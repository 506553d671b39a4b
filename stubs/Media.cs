// Stand-in for what UnityEngine draws and plays (Renderer, SpriteRenderer, Sprite, TextMesh, UI Text/Graphic,
// Animator, AudioClip, AudioSource, GUI, GUISkin, GUIStyle, Gizmos, WWW): not Unity; nothing is drawn or heard,
// the state is kept where the host can read it.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class Sprite : Object
	{
		/// <summary>A blank placeholder sprite.</summary>
		public static Sprite Create(string name) { return new Sprite { name = name }; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		/// <summary>The state last given to Play.</summary>
		public string currentState;
		public void Play(string stateName) { currentState = stateName; }
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip _clip;
		[NonSerialized] float _time;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public bool loop, mute;

		/// <summary>A new clip stops the source and rewinds it.</summary>
		public AudioClip clip { get { return _clip; } set { if (!ReferenceEquals(_clip, value)) { _clip = value; playing = false; _time = 0; } } }

		/// <summary>Playback position; runs with real time while playing.</summary>
		public float time
		{
			get { return _time; }
			set { _time = Mathf.Clamp(value, 0f, _clip != null ? _clip.length : 0f); }
		}

		/// <summary>Plays from the set position (from 0 when it was playing); an unmuted play is recorded as a sound.</summary>
		public void Play()
		{
			if (_clip == null || !enabled || !go.activeInHierarchy) return;
			if (playing) _time = 0;
			playing = true;
			Played(_clip);
		}

		public void Stop() { playing = false; _time = 0; }

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null && enabled && go.activeInHierarchy) Played(clip);
		}

		void Played(AudioClip c) { if (!mute) Host.Emit(Host.Sounds, c.name, "sound: "); }

		internal static void Advance(float dt)
		{
			foreach (GameObject g in Host.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps)
						if (c is AudioSource s && s.playing && s.enabled && s._clip != null)
						{
							s._time += dt;
							if (s._time < s._clip.length) continue;
							if (s.loop && s._clip.length > 0) s._time %= s._clip.length;
							else s.Stop();
						}
		}
	}

	public class GUISkin : Object { }

	[Serializable]
	public class GUIStyle { }

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;

		static Rect Record(string kind, Rect r, string text)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0));
			Host.Gui.Add(new Host.GuiItem { kind = kind, rect = new Rect(a.x, a.y, b.x - a.x, b.y - a.y), text = text });
			return r;
		}

		public static void Box(Rect position, string text) { Record("Box", position, text); }
		public static void Label(Rect position, string text) { Record("Label", position, text); }

		/// <summary>True when this frame's click (y from the top, through the inverse of matrix) falls in the Rect.</summary>
		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text);
			if (Input.guiClick is Vector2 p && position.Contains(matrix.inverse.MultiplyPoint3x4(new Vector3(p.x, Screen.height - p.y, 0))))
			{
				Input.guiClick = null;
				return true;
			}
			return false;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Text : Graphic
	{
		string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value; } }
	}
}
