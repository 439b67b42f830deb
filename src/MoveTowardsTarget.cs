/*
 * Eases this object toward target in X and Z while keeping its own height. Each frame it covers
 * speed times deltaTime of the remaining gap, for example 4% at speed 2 and 0.02 s, and it stops
 * moving once within deadZone.
 */
using UnityEngine;

public class MoveTowardsTarget : MonoBehaviour {

	public GameObject target;
	
	private Transform targetTransform;
	
	public float deadZone = 0.15f;
	public float speed = 2.0f;
	
	// Use this for initialization
	void Start () {
		targetTransform = target.transform;
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
		var compareTo = targetTransform.position;
		compareTo.y = transform.position.y;
		
		if (Vector3.Distance(compareTo, transform.position) > deadZone) {
			
			transform.position = Vector3.Lerp(transform.position, compareTo, speed * Time.deltaTime);
		}
	
	}
}
