/*
 * Each frame casts a ray from the mouse against layer 8 only, up to 100 units. On a hit it moves
 * the object tagged MousePointer to the hit's X and Z at a fixed height of 0.5; on a miss the
 * pointer stays where it was.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour {

	private GameObject mousePointer;
	// Use this for initialization
	void Start () {
		mousePointer = GameObject.FindWithTag("MousePointer");
	}
	
	// Update is called once per frame
	void Update () {
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit hit;
		
		GameObject hitObject = null;
		
		
		int mask = (1 << 8);
		if (Physics.Raycast(ray, out hit, 100.0f,mask))
		{
			
			hitObject = hit.transform.gameObject;
		}
		
		if (hitObject != null)
		{
			
			mousePointer.transform.position = new Vector3(hit.point.x, 0.5f, hit.point.z);
			
		
			if (hitObject.tag.Equals("CanBeManipulated")) {
				
			}
		}
	
	}
}
