using UnityEngine;

public class QuitHandler : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Has no effect in the Unity editor; only a built player exits.
				Application.Quit();
			}
	}
}
