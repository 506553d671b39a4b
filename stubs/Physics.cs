// Stand-in for UnityEngine's 2D physics (Collider2D, BoxCollider2D, Rigidbody2D, Physics2D, LayerMask): not Unity;
// axis-aligned boxes, velocity moved into position, overlap queries and trigger messages; no gravity, no contact solving.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		/// <summary>Bumped when the collider is deactivated or disabled: its old trigger pairs end without Exit.</summary>
		[System.NonSerialized] internal int gen;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t._parent)
					if (t.go.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
				return null;
			}
		}

		internal bool Live { get { return !destroyed && enabled && go.activeInHierarchy; } }

		/// <summary>World box: (minX, minY, maxX, maxY).</summary>
		internal virtual Vector4 Box() { Vector3 p = transform.position; return new Vector4(p.x, p.y, p.x, p.y); }

		internal static bool Overlap(Vector4 a, Vector4 b) { return a.x <= b.z && a.z >= b.x && a.y <= b.w && a.w >= b.y; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>Centre = position + offset scaled by the lossy scale; size times |lossy scale|.</summary>
		internal override Vector4 Box()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hw = Mathf.Abs(size.x * s.x) / 2, hh = Mathf.Abs(size.y * s.y) / 2;
			return new Vector4(cx - hw, cy - hh, cx + hw, cy + hh);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public struct LayerMask
	{
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
			names[8] = "Walls"; names[9] = "Players"; names[10] = "Enemies"; names[11] = "Tackles"; names[12] = "TacklesProjectiles";
			names[13] = "TacklesProjectiles2"; names[14] = "Projectiles"; names[15] = "Coins"; names[16] = "Hazards";
		}

		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

		/// <summary>From the project's one fixed table; -1 for an unknown name.</summary>
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;

		static List<Collider2D> live = new List<Collider2D>();
		static int liveVersion = -1;

		/// <summary>Active, enabled colliders in creation order (kept until something is activated, added or destroyed).</summary>
		static List<Collider2D> Live()
		{
			if (liveVersion == Host.version) return live;
			liveVersion = Host.version;
			var list = live = new List<Collider2D>();
			foreach (GameObject g in Host.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is Collider2D col && col.Live) list.Add(col);
			return list;
		}

		/// <summary>The first active, enabled collider on a layer in the mask whose box meets the rectangle a-b.</summary>
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
		{
			var r = new Vector4(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y), Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
			foreach (Collider2D c in Live())
				if ((layerMask & (1 << c.go.layer)) != 0 && Collider2D.Overlap(c.Box(), r)) return c;
			return null;
		}

		/// <summary>The collider under a world point: smallest z wins, then the last created.</summary>
		internal static Collider2D Pick(Vector2 p)
		{
			Collider2D best = null;
			float bestZ = float.PositiveInfinity;
			var r = new Vector4(p.x, p.y, p.x, p.y);
			foreach (Collider2D c in Live())
			{
				if (c.go.layer == 2 || !Collider2D.Overlap(c.Box(), r)) continue;
				float z = c.transform.position.z;
				if (z <= bestZ) { best = c; bestZ = z; }
			}
			return best;
		}

		/// <summary>After a fixed step: Enter/Stay/Exit for overlapping pairs with a trigger and a body. A pair whose
		/// collider was deactivated, disabled or destroyed meanwhile drops out without Exit.</summary>
		internal static void Triggers(ref List<(BoxCollider2D a, BoxCollider2D b, int ga, int gb)> pairs)
		{
			var boxes = new List<BoxCollider2D>();
			foreach (Collider2D c in Live()) if (c is BoxCollider2D b) boxes.Add(b);
			var rects = new Vector4[boxes.Count];
			var bodies = new Rigidbody2D[boxes.Count];
			for (int i = 0; i < boxes.Count; i++) { rects[i] = boxes[i].Box(); bodies[i] = boxes[i].attachedRigidbody; }
			var now = new List<(BoxCollider2D a, BoxCollider2D b, int ga, int gb)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					if (!boxes[i].isTrigger && !boxes[j].isTrigger) continue;
					if (bodies[i] == null && bodies[j] == null || ReferenceEquals(bodies[i], bodies[j])) continue;
					if (boxes[i].go == boxes[j].go || !Collider2D.Overlap(rects[i], rects[j])) continue;
					now.Add((boxes[i], boxes[j], boxes[i].gen, boxes[j].gen));
				}
			var old = new HashSet<(BoxCollider2D, BoxCollider2D, int, int)>(pairs);
			var cur = new HashSet<(BoxCollider2D, BoxCollider2D, int, int)>(now);
			foreach (var p in now) Both(p.a, p.b, old.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in pairs)
				if (!cur.Contains(p) && p.a.Live && p.b.Live && p.a.gen == p.ga && p.b.gen == p.gb) Both(p.a, p.b, "OnTriggerExit2D");
			pairs = now;
		}

		static void Both(Collider2D a, Collider2D b, string msg)
		{
			if (a.Live && b.Live) Host.Broadcast(a.go, msg, b, true);
			if (a.Live && b.Live) Host.Broadcast(b.go, msg, a, true);
		}
	}
}
