using UnityEngine;

public class TogglePlay : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only colliders on layer 9 within 100 units are tested, so the record player must sit on
		// that layer.
		if (Input.GetMouseButtonDown(0))
		{
			//find positioning
			int mask = (1 << 9);
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100.0f,mask))
			{
				Debug.Log(hit);
				
				if (hit.transform.gameObject.tag.Equals("RecordPlayer") ) {
					gameObject.SendMessage("toggleRecordPlayer");
				}
			}
		}
	}
}
