// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour,
// coroutine handles and the script attributes): not Unity; does the plain work the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a scene as plain objects. Each GameObject registers with Host when created and owns
	/// its Transform and component list. Attaching a component, changing a tag or toggling enabled
	/// bumps Host.version, so cached lookups such as the tag search here rebuild. OnEnable and
	/// OnDisable go through Host when activation or enabling changes. Destroy only queues the
	/// object with a due time for Host to finish.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only the one-type constructor exists here, while Unity's RequireComponent also takes two
		/// or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object x, Object y)
		{
			bool ax = Alive(x), ay = Alive(y);
			return ax && ay ? ReferenceEquals(x, y) : ax == ay;
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return Alive(exists); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object
		{
			Transform t = Cloner.RootOf(original) is GameObject g ? g.transform : null;
			return Cloner.Instantiate(original, t != null ? t.position : Vector3.zero, t != null ? t.rotation : Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		/// <summary>Destroyed at the end of the frame (or once t scaled seconds have passed).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Host.destroys.Add(new KeyValuePair<Object, double>(obj, Host.time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			if (Cloner.RootOf(target) is GameObject g) g.transform.root.gameObject.keep = true;
		}

	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> comps = new List<Component>();
		[NonSerialized] internal Transform _transform;
		[NonSerialized] internal bool _active = true, isAsset, keep;
		[NonSerialized] string _tag = "Untagged";
		public int layer;

		public string tag { get { return _tag; } set { _tag = value; Host.version++; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Host.assetMode > 0;
			_transform = new Transform();
			Attach(_transform);
			Host.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal void Attach(Component c) { c.go = this; comps.Add(c); Host.version++; }

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && !destroyed && (ReferenceEquals(_transform._parent, null) || _transform._parent.go.activeInHierarchy); }
		}

		/// <summary>OnEnable/OnDisable through the hierarchy; Awake on first activation.</summary>
		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) Host.Propagate(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds [RequireComponent] types first; Awake+OnEnable at once on an active scene object.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour mb && !isAsset && Host.building == 0 && activeInHierarchy) Host.Wake(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in comps) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value, true); }

		static readonly Dictionary<string, GameObject> byTag = new Dictionary<string, GameObject>();
		static int byTagVersion = -1;

		/// <summary>First active scene object with the tag, in creation order.</summary>
		public static GameObject FindWithTag(string tag)
		{
			// An undefined tag gives null in this stub, while Unity throws for a tag that is not
			// defined; the tag setter here likewise accepts any string.
			if (byTagVersion != Host.version) { byTag.Clear(); byTagVersion = Host.version; }
			if (byTag.TryGetValue(tag, out GameObject found)) return found;
			foreach (GameObject g in Host.objects) if (g._tag == tag && g.activeInHierarchy) return byTag[tag] = g;
			return byTag[tag] = null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go._transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		/// <summary>Setting it sends OnEnable/OnDisable to a script on an active object.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Host.version++;
				if (!value && this is Collider2D col) col.gen++;
				if (this is MonoBehaviour mb && go != null && !go.isAsset && Host.building == 0 && mb.awoken && go.activeInHierarchy)
				{
					if (value && !mb.live) { mb.live = true; Host.Call(mb, "OnEnable"); }
					else if (!value && mb.live) { mb.live = false; Host.Call(mb, "OnDisable"); }
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] internal Vector3 lp;
		[NonSerialized] internal Quaternion lr = Quaternion.identity;
		[NonSerialized] internal Vector3 ls = Vector3.one;

		bool HasParent { get { return !ReferenceEquals(_parent, null); } }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		/// <summary>World position: the parent's TransformPoint of the local position.</summary>
		public Vector3 position
		{
			get { return HasParent ? _parent.TransformPoint(lp) : lp; }
			set { lp = HasParent ? _parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return HasParent ? _parent.rotation * lr : lr; }
			set { lr = HasParent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}

		/// <summary>
		/// This is the product of the local scales, with rotation ignored; Unity's lossyScale also
		/// accounts for rotated parents with non-uniform scale.
		/// </summary>
		public Vector3 lossyScale { get { return HasParent ? Vector3.Scale(_parent.lossyScale, ls) : ls; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return HasParent ? _parent.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 q = (HasParent ? _parent.InverseTransformPoint(w) : w) - lp;
			q = Quaternion.Inverse(lr) * q;
			return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		public Transform root { get { Transform t = this; while (!ReferenceEquals(t._parent, null)) t = t._parent; return t; } }

		/// <summary>Re-parents; worldPositionStays keeps the world position, rotation and scale.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (!Alive(parent)) parent = null;
			bool was = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (HasParent) _parent.children.Remove(this);
			_parent = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = HasParent ? _parent.lossyScale : Vector3.one;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (was != go.activeInHierarchy) Host.Propagate(go, !was);
		}

		public int childCount { get { return children.Count; } }

		/// <summary>Child by name; "a/b" walks down.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.go.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: a stack of iterators (nested IEnumerators) and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal double until = double.NaN;
		internal Coroutine waitFor;
		internal int lastFrame = -1;
	}
}
