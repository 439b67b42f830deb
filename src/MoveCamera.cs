/*
 * Pans this component's camera in world space from the Vertical and Horizontal axes, keeping the
 * offsets movedLeft and movedForward within the public limits. Each frame _updateInput sets four
 * direction flags, and Update applies them.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour {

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
		
		// A negative Vertical value means forward and a negative Horizontal value means right.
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
		
        // Forward and back use a fixed 0.1 per frame rather than deltaTime, so their speed depends
        // on the frame rate. Steps continue while the sum is below the limit; with 0.8, that is
        // about eight frames.
        if (_moveUp)
        {
            if (movedForward < targetForwardLimit)
            {
                float mod = 0.1f;
                movedForward += mod;
                
                camera.transform.Translate(Vector3.forward * mod, Space.World);
            }
        }
        if (_moveDown)
        {
            if (movedForward > -targetBackwardLimit)
            {
                float mod = 0.1f;
                movedForward -= mod;
                camera.transform.Translate(Vector3.back * mod, Space.World);
            }
        }
	
		
	}
}
