// Stand-in for UnityEngine's Object.Instantiate (scene cloning with serialized fields): not Unity; copies a
// hierarchy the way Unity's serializer would, plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static GameObject RootOf(Object o)
		{
			return o as GameObject ?? (o is Component c ? c.go : null);
		}

		/// <summary>Clones the GameObject (and children) of original; returns the clone's counterpart of original.</summary>
		internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = RootOf(original);
			if (src == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
				copy.name = original.name + "(Clone)";
				return (T)copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneGO(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
			root.name = src.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (root._active) Host.Propagate(root, true);
			return (T)map[original];
		}

		static GameObject CloneGO(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g._active = src._active;
			map[src] = g;
			foreach (Component c in src.comps)
			{
				if (c is Transform t)
				{
					Transform nt = g._transform;
					nt.lp = t.lp; nt.lr = t.lr; nt.ls = t.ls;
					map[t] = nt;
					if (parent != null) { nt._parent = parent; parent.children.Add(nt); }
				}
				else
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
					pairs.Add(new KeyValuePair<Component, Component>(c, n));
				}
			}
			foreach (Transform ch in src._transform.children) CloneGO(ch.go, g._transform, map, pairs);
			return g;
		}

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized],
		/// along the whole class chain (every non-[NonSerialized] field of the stand-in's own types).</summary>
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || stub || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, true))
						list.Add(f);
			}
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t, bool container)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return container && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return container && Serializable(t.GetGenericArguments()[0], false);
			// Here every struct that is not generic gets copied, whether or not it is marked
			// [Serializable]; Unity copies a field of a custom struct only when that struct is
			// marked [Serializable].
			if (t.IsValueType) return !t.IsGenericType;
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
		}

		/// <summary>References into the cloned hierarchy are remapped; arrays, lists and [Serializable] classes are deep-copied.</summary>
		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null array, list or [Serializable] class field stays null on the clone here;
			// Unity's serializer instead fills such a field with an empty array or list, or with a
			// new instance.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
				return n;
			}
			if (v is IList list)
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in list) n.Add(Copy(e, map, depth));
				return n;
			}
			if (depth > 7) return null;
			object c = Activator.CreateInstance(t, true);
			CopyFields(v, c, map, depth + 1);
			return c;
		}
	}
}
