/*
 * Hides this renderer at start and shows it once 15 seconds have passed. If both mouse buttons are
 * ever held together, the hint is hidden for good.
 */
using UnityEngine;

public class MouseUsageHint : MonoBehaviour {

	float showTimeStart;
	
	bool needsHelp;
	// Use this for initialization
	void Start () {
		showTimeStart = Time.time + 15.0f;
		needsHelp = true;
		
		this.transform.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButton(0) && Input.GetMouseButton(1))
		{
			needsHelp = false;
			this.transform.renderer.enabled = false;
		}
		
		if (needsHelp && Time.time > showTimeStart)
		{
			this.transform.renderer.enabled = true;
		}
	}
}
