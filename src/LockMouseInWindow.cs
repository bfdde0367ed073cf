using UnityEngine;

public class LockMouseInWindow : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Confined keeps the cursor inside the game window without hiding it.
        Cursor.lockState = CursorLockMode.Confined;
	}
}
