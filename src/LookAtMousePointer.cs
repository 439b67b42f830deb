/*
 * Moves this component's camera in world space from the Vertical and Horizontal input axes. The
 * running offsets movedLeft and movedForward are kept inside the public limits. Each frame
 * _updateInput turns the axes into four direction flags, and Update then applies them.
 */
using UnityEngine;

public class LookAtMousePointer : MonoBehaviour {

	public float targetLeftLimit = 0.6f;
	public float targetRightLimit = 0.6f;
	public float targetForwardLimit = 0.8f;
	public float targetBackwardLimit = 0.4f;
	private float movedForward;
	private float movedLeft;
	public float moveSpeed = 2.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	private bool _moveUp;
	private bool _moveDown;
	private bool _moveLeft;
	private bool _moveRight;
	
	void _updateInput() {
		_moveUp = false;
		_moveDown = false;
		
		_moveLeft = false;
		_moveRight = false;
		
		// A negative Vertical value sets "up", which moves the camera forward; a negative
		// Horizontal value sets "right".
		if (Input.GetAxis("Vertical") < 0) {
			_moveUp = true;
		}
		else if (Input.GetAxis("Vertical") > 0) {
			_moveDown = true;
		}
		
		if (Input.GetAxis("Horizontal") < 0) {
			_moveRight = true;
		}
		else if (Input.GetAxis("Horizontal") > 0) {
			_moveLeft = true;
		}
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		_updateInput();
		if (_moveRight)
			{
				// The limit is checked before the step, so the offset can end one step past it. At
				// moveSpeed 2 and 0.02 s frames a step is 0.04, so reaching 0.6 takes about 15
				// frames.
				if (movedLeft < targetLeftLimit) {
					movedLeft += Time.deltaTime * moveSpeed;
					camera.transform.Translate(Vector3.right * Time.deltaTime * moveSpeed, Space.World);
				}
			}
			else if (_moveLeft) {
				if (movedLeft > -targetRightLimit) {
					movedLeft-=Time.deltaTime * moveSpeed;
					camera.transform.Translate(Vector3.left * Time.deltaTime * moveSpeed, Space.World);
				
				}
			}
			
			if (_moveUp)
			{
				if (movedForward < targetForwardLimit)
				{
					movedForward+=Time.deltaTime * moveSpeed;
					camera.transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed, Space.World);
				}
			}
			if (_moveDown)
			{
				if (movedForward > -targetBackwardLimit)
				{
					movedForward-=Time.deltaTime * moveSpeed;
					camera.transform.Translate(Vector3.back * Time.deltaTime * moveSpeed, Space.World);
				}
			}
		
	}
}
