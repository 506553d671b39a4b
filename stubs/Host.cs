// Stand-in for the Unity player loop, scene loading and the engine statics (Time, Application, Resources, Debug,
// SceneManager), plus the Host hooks a host program drives it with: not Unity; runs the game's scripts plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Drives the stand-in: scenes, prefabs, frames, input, and what was shown, played and opened.</summary>
	public static class Host
	{
		public class GuiItem { public string kind; public Rect rect; public string text; }

		/// <summary>Real seconds per frame.</summary>
		public static float frameDelta = 1f / 60f;
		/// <summary>Gets one line per log, sound, url, scene load, pref write, error.</summary>
		public static Action<string> Output;
		public static List<string> Sounds = new List<string>(), Urls = new List<string>(), Logs = new List<string>(),
			Scenes = new List<string>(), Errors = new List<string>();
		/// <summary>GUI.Box/Label/Button drawn in the last frame (rects in screen pixels, y from the top).</summary>
		public static List<GuiItem> Gui = new List<GuiItem>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> assets = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), (MethodInfo m, Type p)[]> methods = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
		static List<(BoxCollider2D a, BoxCollider2D b, int ga, int gb)> pairs = new List<(BoxCollider2D, BoxCollider2D, int, int)>();

		internal static int version, building, assetMode, frame, loadedLevel = -1, pendingLoad = -1;
		internal static double time, realClock, fixedAcc;
		internal static float deltaTime, timeScale = 1f, fixedDelta = 0.02f;
		static string sceneName = "";

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		public static string SceneName { get { return sceneName; } }
		public static float realTime { get { return (float)realClock; } }

		internal static void Register(GameObject g) { (g.isAsset ? assets : objects).Add(g); version++; }

		internal static void Emit(List<string> list, string line, string prefix)
		{
			list.Add(line);
			Output?.Invoke(prefix + line);
		}

		internal static void Error(string line) { Emit(Errors, line, "error: "); }

		internal static void LogException(Exception e)
		{
			var frames = new List<string>();
			foreach (string s in (e.StackTrace ?? "").Split('\n'))
				if (s.Trim().Length > 0 && frames.Count < 3) frames.Add(s.Trim());
			string line = "exception: " + e.GetType().Name + ": " + e.Message + " " + string.Join(" | ", frames);
			Errors.Add(line);
			Output?.Invoke(line);
		}

		// ---- scenes, prefabs, resources ----

		/// <summary>Destroys everything, drops scenes, prefabs, resources, input, output, and reloads PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) Kill(g);
			foreach (GameObject g in assets) Kill(g);
			objects.Clear(); assets.Clear(); destroys.Clear(); coroutines.Clear(); scenes.Clear(); resources.Clear(); pairs.Clear();
			Sounds.Clear(); Urls.Clear(); Logs.Clear(); Scenes.Clear(); Errors.Clear(); Gui.Clear();
			LeanTween.calls.Clear();
			Input.Reset();
			building = assetMode = frame = 0;
			version++;
			loadedLevel = pendingLoad = -1;
			sceneName = "";
			time = realClock = fixedAcc = 0;
			deltaTime = 0;
			timeScale = 1f;
			fixedDelta = 0.02f;
			frameDelta = 1f / 60f;
			Screen.width = 960; Screen.height = 540;
			Application.targetFrameRate = -1;
			GUI.matrix = Matrix4x4.identity;
			Random.seed = 0;
			PlayerPrefs.Load();
		}

		static void Kill(GameObject g)
		{
			version++;
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
		}

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Runs build in asset mode: the objects made are prefabs, outside the scene.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			assetMode++;
			try { return build(); }
			finally { assetMode--; }
		}

		public static void AddResource(string path, Object asset) { resources[path] = asset; }
		internal static Object Resource(string path) { return resources.TryGetValue(path, out Object o) ? o : null; }

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static int SceneCount { get { return scenes.Count; } }
		internal static string SceneNameAt(int i) { return i >= 0 && i < scenes.Count ? scenes[i].Key : ""; }

		public static void LoadScene(string name) { LoadScene(SceneIndex(name), name); }
		public static void LoadScene(int index) { LoadScene(index, index.ToString()); }

		static void LoadScene(int index, string what)
		{
			if (index < 0 || index >= scenes.Count) Error("Scene '" + what + "' couldn't be loaded: not added to the build.");
			else LoadNow(index);
		}

		/// <summary>Destroys what DontDestroyOnLoad does not keep, builds the scene, then Awake/OnEnable
		/// for each active object in creation order, then OnLevelWasLoaded(index).</summary>
		static void LoadNow(int index)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && ReferenceEquals(g._transform._parent, null) && !g.keep) DestroyGO(g);
			loadedLevel = index;
			sceneName = scenes[index].Key;
			building++;
			try { scenes[index].Value(); }
			catch (Exception e) { LogException(e); }
			finally { building--; }
			foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) Activate(g);
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy) foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, "OnLevelWasLoaded", index, true);
			Emit(Scenes, sceneName, "scene: ");
		}

		// ---- messages ----

		/// <summary>Most-derived declarations first, whatever their access or override status.</summary>
		static (MethodInfo m, Type p)[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			var list = new List<(MethodInfo, Type)>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length <= 1) list.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
				}
			return methods[(type, name)] = list.ToArray();
		}

		/// <summary>Calls the message on one script; an IEnumerator result runs as a coroutine. False when it has no receiver.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			foreach (var (m, p) in Methods(mb.GetType(), name))
			{
				object[] args = null;
				if (p != null)
				{
					if (!hasArg || (arg == null ? p.IsValueType : !p.IsInstanceOfType(arg))) continue;
					args = new[] { arg };
				}
				try
				{
					if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) StartCoroutine(mb, e);
				}
				catch (Exception e) { LogException(e); }
				return true;
			}
			return false;
		}

		/// <summary>To every script of an active object (enabled or not), as GameObject.SendMessage.</summary>
		internal static void Send(GameObject g, string name, object arg, bool hasArg)
		{
			if (!Broadcast(g, name, arg, hasArg)) Error("SendMessage " + name + " has no receiver!");
		}

		internal static bool Broadcast(GameObject g, string name, object arg, bool hasArg)
		{
			bool any = false;
			if (!g.activeInHierarchy) return false;
			for (int i = 0; i < g.comps.Count; i++)
				if (g.comps[i] is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) any |= Call(mb, name, arg, hasArg);
			return any;
		}

		// ---- activation, destruction ----

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.live && !mb.destroyed && mb.go.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
		}

		static void Activate(GameObject g)
		{
			if (g.isAsset || building > 0) return;
			for (int i = 0; i < g.comps.Count; i++)
			{
				if (!g.activeInHierarchy) return;
				if (g.comps[i] is MonoBehaviour mb && !mb.destroyed) Wake(mb);
			}
		}

		static void Deactivate(GameObject g)
		{
			foreach (Coroutine co in coroutines) if (co.owner.go == g) co.done = true;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour mb && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
				else if (c is Collider2D col) col.gen++;
		}

		/// <summary>g's activeInHierarchy became on: messages to it and its active children.</summary>
		internal static void Propagate(GameObject g, bool on)
		{
			version++;
			if (on) Activate(g); else Deactivate(g);
			foreach (Transform ch in g._transform.children.ToArray())
				if (ch.go._active && !ch.go.destroyed && ch.go.activeInHierarchy == on) Propagate(ch.go, on);
		}

		static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject g) DestroyGO(g);
			else if (o is Transform) Error("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
					if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.go.comps.Remove(c);
				version++;
			}
			else o.destroyed = true;
		}

		/// <summary>OnDisable for the active hierarchy, then OnDestroy; then the objects are fake-null.</summary>
		static void DestroyGO(GameObject g)
		{
			if (g.destroyed) return;
			if (g.activeInHierarchy) Propagate(g, false);
			Transform p = g._transform._parent;
			Finish(g);
			if (!ReferenceEquals(p, null)) p.children.Remove(g._transform);
		}

		static void Finish(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			foreach (Transform ch in g._transform.children.ToArray()) Finish(ch.go);
			Kill(g);
			objects.Remove(g);
			assets.Remove(g);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.go.activeInHierarchy)
			{
				Error("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		/// <summary>Runs to the next yield: null or any plain value waits a frame, WaitForSeconds scaled time,
		/// a Coroutine its end; a yielded IEnumerator runs nested.</summary>
		static void Resume(Coroutine co)
		{
			co.lastFrame = frame;
			co.waitFor = null;
			co.until = double.NaN;
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { LogException(ex); co.done = true; return; }
				if (co.done) return;
				if (!moved) { co.stack.Pop(); continue; }
				object v = e.Current;
				if (v is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (v is WaitForSeconds w) co.until = time + w.seconds;
				else if (v is Coroutine c) co.waitFor = c;
				return;
			}
			co.done = true;
		}

		static void StepCoroutines()
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done || co.lastFrame == frame) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (co.waitFor != null && !co.waitFor.done) continue;
				if (!double.IsNaN(co.until) && time < co.until - 1e-9) continue;
				Resume(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- the frame ----

		/// <summary>One frame: input, Start, fixed steps (FixedUpdate, bodies, triggers), Update, coroutines,
		/// LeanTween, LateUpdate, OnGUI, destroys, a pending scene load.</summary>
		public static void Step()
		{
			frame++;
			realClock += frameDelta;
			float scaled = frameDelta * timeScale;
			time += scaled;
			deltaTime = scaled;
			Input.Apply();
			AudioSource.Advance(frameDelta);
			ForEach(null);
			fixedAcc += scaled;
			// This stub runs as many fixed steps as the accumulated time allows, with no cap;
			// Unity limits how much time one frame may catch up through Time.maximumDeltaTime.
			while (timeScale > 0 && fixedAcc >= fixedDelta - 1e-7)
			{
				fixedAcc -= fixedDelta;
				deltaTime = fixedDelta;
				ForEach("FixedUpdate");
				// Bodies move here only by their velocity; Unity also applies gravity and
				// collisions to a dynamic Rigidbody2D.
				foreach (GameObject g in objects.ToArray())
					if (g.activeInHierarchy && g.GetComponent<Rigidbody2D>() is Rigidbody2D rb)
						g._transform.position += (Vector3)(rb.velocity * fixedDelta);
				Physics2D.Triggers(ref pairs);
			}
			deltaTime = scaled;
			ForEach("Update");
			StepCoroutines();
			LeanTween.Tick();
			ForEach("LateUpdate");
			Gui.Clear();
			GUI.matrix = Matrix4x4.identity;
			ForEach("OnGUI");
			Input.guiClick = null;
			for (int i = 0; i < destroys.Count; i++)
				if (destroys[i].Value <= time + 1e-9) { Object o = destroys[i].Key; destroys.RemoveAt(i--); DestroyNow(o); }
			if (pendingLoad >= 0) { int l = pendingLoad; pendingLoad = -1; LoadNow(l); }
		}

		/// <summary>The message to every started, enabled script of active objects; null = the Start pass.</summary>
		static void ForEach(string name)
		{
			int n = objects.Count;
			for (int i = 0; i < n && i < objects.Count; i++)
			{
				GameObject g = objects[i];
				int m = g.comps.Count;
				for (int j = 0; j < m && j < g.comps.Count; j++)
				{
					if (!(g.comps[j] is MonoBehaviour mb) || mb.destroyed || !mb.enabled || !g.activeInHierarchy) continue;
					if (name != null) { if (mb.started) Call(mb, name); }
					else if (mb.awoken && !mb.started) { mb.started = true; Call(mb, "Start"); }
				}
			}
		}

		/// <summary>Steps frames until that many real seconds have passed.</summary>
		public static void Run(float seconds)
		{
			double end = realClock + seconds - 1e-6;
			while (realClock < end) Step();
		}

		// ---- input ----

		public static void KeyDown(KeyCode k) { Input.Queue(0, (int)k, default(Vector2)); }
		public static void KeyUp(KeyCode k) { Input.Queue(1, (int)k, default(Vector2)); }
		public static void TouchBegin(int fingerId, Vector2 screenPos) { Input.Queue(2, fingerId, screenPos); }
		public static void TouchMove(int fingerId, Vector2 screenPos) { Input.Queue(3, fingerId, screenPos); }
		public static void TouchEnd(int fingerId) { Input.Queue(4, fingerId, default(Vector2)); }
		public static void MouseMove(Vector2 screenPos) { Input.Queue(5, 0, screenPos); }
		public static void Click(Vector2 screenPos) { Input.Queue(6, 0, screenPos); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		/// <summary>Screen pixels (y from the bottom) of a world point through Camera.main.</summary>
		public static Vector2 WorldToScreen(Vector3 world)
		{
			Camera c = Camera.main;
			return c != null ? (Vector2)c.WorldToScreenPoint(world) : Vector2.zero;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Inside FixedUpdate this still returns the frame's time, because the clock only advances
		/// once per Step; Unity returns Time.fixedTime there.
		/// </summary>
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float timeScale { get { return Host.timeScale; } set { Host.timeScale = value; } }
		public static int frameCount { get { return Host.frame; } }
	}

	public static class Application
	{
		/// <summary>
		/// This value is only stored: frames advance by Host.frameDelta whatever it holds, whereas
		/// Unity uses it to pace frames.
		/// </summary>
		public static int targetFrameRate = -1;
		public static int loadedLevel { get { return Host.loadedLevel; } }
		public static int levelCount { get { return Host.SceneCount; } }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			int i = Host.SceneIndex(name);
			if (i < 0) Host.Error("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else Host.pendingLoad = i;
		}

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Host.SceneCount) Host.Error("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else Host.pendingLoad = index;
		}

		/// <summary>No browser here: recorded in Host.Urls and printed.</summary>
		public static void OpenURL(string url) { Host.Emit(Host.Urls, url, "url: "); }
	}

	public static class Resources
	{
		/// <summary>
		/// This finds only the paths given to Host.AddResource; Unity loads from the project's
		/// Resources folders.
		/// </summary>
		public static Object Load(string path) { return Host.Resource(path); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Emit(Host.Logs, message == null ? "Null" : message.ToString(), "log: "); }
	}
}

namespace UnityEngine.SceneManagement
{
	// The scripts import this namespace and call nothing in it.
	public static class SceneManager
	{
	}
}
