using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pool. Each prefab is kept by the name its callers use, with its copies under a child object
/// named after its group. A copy is in use while active and goes back by being deactivated.
/// </summary>
public class ObjectManager : MonoBehaviour {

	private static ObjectManager _instance;

	private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
	private Dictionary<string, Transform> groups = new Dictionary<string, Transform> ();
	private Dictionary<string, List<GameObject>> copies = new Dictionary<string, List<GameObject>> ();

	#region Singleton implementation

	public static ObjectManager instance
	{
		get { return _instance; }
	}

	#endregion

	void Awake () {
		// Singleton Assignment
		if (_instance) {
			Destroy ( this.gameObject ); // Destroy if already exists
		}
		else {
			_instance = this; // Assign instance if not set yet
		}
	}

	/// <summary>
	/// Pools count copies of the prefab at Resources folder/name. The fifth argument is only ever
	/// passed as null and is not used.
	/// </summary>
	public void AddNewObject (string name, string folder, uint count, string group, Transform parent = null) {
		AddPool (name, (GameObject)Resources.Load (folder + "/" + name), count, group);
	}

	public void AddNewObject (GameObject prefab, uint count, string group) {
		AddPool (prefab.name, prefab, count, group);
	}

	/// <summary>
	/// A name already pooled is not added again.
	/// </summary>
	void AddPool (string name, GameObject prefab, uint count, string group) {
		if (copies.ContainsKey (name)) {
			return;
		}
		Transform groupObject = transform.Find (group);
		if (!groupObject) {
			groupObject = new GameObject (group).transform;
			groupObject.SetParent (transform, false);
		}
		prefabs[name] = prefab;
		groups[name] = groupObject;
		copies[name] = new List<GameObject> ();
		for (uint i = 0; i < count; i++) {
			AddCopy (name, transform.position);
		}
	}

	/// <summary>
	/// The prefab is inactive while it is copied, so a copy gets Awake and OnEnable only when it is
	/// first spawned.
	/// </summary>
	GameObject AddCopy (string name, Vector3 position) {
		GameObject prefab = prefabs[name];
		bool wasActive = prefab.activeSelf;
		prefab.SetActive (false);
		GameObject copy = Instantiate (prefab, position, Quaternion.identity);
		prefab.SetActive (wasActive);
		copy.transform.SetParent (groups[name], true);
		copies[name].Add (copy);
		return copy;
	}

	public GameObject Spawn2D (string name, Vector2 position) {
		return Spawn3D (name, position);
	}

	/// <summary>
	/// Places and activates the first inactive copy of name; when every copy is in use the pool
	/// grows by one. Copies destroyed meanwhile (expired coins) are passed over.
	/// </summary>
	public GameObject Spawn3D (string name, Vector3 position) {
		GameObject spawned = null;
		foreach (GameObject copy in copies[name]) {
			if (copy && !copy.activeSelf) {
				spawned = copy;
				break;
			}
		}
		if (!spawned) {
			spawned = AddCopy (name, position);
		}
		spawned.transform.position = position;
		spawned.SetActive (true);
		return spawned;
	}
}
