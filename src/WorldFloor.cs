using UnityEngine;

/// <summary>
/// A floor piece that shows the floor sprite of the current world. floorSprites is indexed like
/// the managers' world colour arrays: index N is world N, and index 0 stands in past the last one.
/// </summary>
public class WorldFloor : MonoBehaviour {
	public Sprite[] floorSprites;

	public void UpdateTexture (int world) {
		GetComponent<SpriteRenderer>().sprite = floorSprites[world];
	}
}
