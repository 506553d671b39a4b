using UnityEngine;

public class GUIScaler : MonoBehaviour {

    private float originalWidth = 1024.0f; // define here the original resolution
    private float originalHeight = 768.0f; // you used to create the GUI contents 
    private void Start()
    {}

    private void Update()
    {}
    
	private void OnGUI()
    {
        // Scale factors map the 1024x768 layout to the screen, e.g. 2048x1536 gives 2, 2.
        Vector2 scale = new Vector2( Screen.width / originalWidth, Screen.height / originalHeight );

        Matrix4x4 rot = Matrix4x4.identity;
        rot.SetTRS( new Vector3( 1,1,1), Quaternion.identity, new Vector3(scale.x, scale.y, 1));
        // The matrix stays set, so OnGUI calls in other scripts after this one draw scaled.
        GUI.matrix = rot;
    }
}
