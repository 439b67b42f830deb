/*
 * Turns a physics card over on request. setDoRotation, which doAction also reaches, records the
 * start angle, the minimum sweep and a target angle. Each FixedUpdate then spins the card through
 * updateRotation until the stop test passes. FixedUpdate also zeroes any upward velocity, so
 * physics cannot push the card upward.
 */
using UnityEngine;

public class Card : MonoBehaviour {
	private bool doRotationEnabled;
	private int rotationSpeed = 750;
	public bool canBeFlipped = true;
	public bool canBeShuffled = true;
	private int rotationEulerAnglesTargetZ;
	private bool _playSounds;
	private int _counter;
	private float _rotatedSoFar;
	private float _rotationEulerAnglesZbegin;
	private float _needsToRotateAtLeast;
	// Use this for initialization
	void Start () {
		// Sounds are off for this first call. The call still records the start angle and zeroes
		// both velocities.
		_playSounds = false;
		setDoRotation(false);
		
		rigidbody.SetDensity(1f);
		_playSounds = true;
	}
	
	// Update is called once per frame
	void Update () {


	}
	
	void FixedUpdate() {
		
		updateRotation();
		Vector3 targetVelocity = rigidbody.velocity;
		
		
		if (targetVelocity.y > 0.0f) {
			targetVelocity.y = 0.0f ;
			rigidbody.velocity = targetVelocity;
		}
	}
	
	void playAudioByTag(string tag) {
		GameObject tagGameObject = GameObject.FindGameObjectWithTag(tag);
		
		
		if (tagGameObject == null) {
			Debug.LogError("this shouldnt happent... wrong audio tag used");
		}
		
			if (!tagGameObject.audio.isPlaying) {
				tagGameObject.audio.Play();
			}
			
			
		Debug.Log("playing..." + tag + "... counter:" + _counter++);
	}
	
	void doShake(bool flag) {
		
		
	}
	
	void doAction(bool flag) {
		setDoRotation(flag);
	}
	
	void setDoRotation(bool flag) {
		
		// Ignored while a spin runs or while flipping is off. Example: starting at z 30 gives a
		// 150 degree minimum and target 180; starting at 190 gives 170 and target 10.
		if (canBeFlipped && !getDoRotation()) {
			doRotationEnabled = flag;
			
			float rotationEulerAnglesZ = transform.rotation.eulerAngles.z;
			
			_rotatedSoFar = 0f;
			_rotationEulerAnglesZbegin = rotationEulerAnglesZ;
			
			if (rotationEulerAnglesZ <= 160)
			{
				_needsToRotateAtLeast = 180 - rotationEulerAnglesZ;
			}
			else
			{
				_needsToRotateAtLeast = 360 - rotationEulerAnglesZ;
			}
			
			
			if (rotationEulerAnglesZ > (160) && rotationEulerAnglesZ < 210)
			{
				rotationEulerAnglesTargetZ = 10;
			}
			else
			{
				rotationEulerAnglesTargetZ = 180;
			}
			
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.velocity = Vector3.zero;
			
			
			if (getDoRotation() && _playSounds)
			{
				playAudioByTag("FlipSource");
			}
		}
		
	}
	
	bool getDoRotation() {
		return doRotationEnabled;
	}
	
	void updateRotation() {
		if (getDoRotation()) {
			
			float rotationZ = transform.rotation.eulerAngles.z;
			// Unwraps past 360 so the sweep keeps growing: with begin 190 and now 20, the angle
			// counts as 380, giving 380 minus 190 = 190.
			if (rotationZ < _rotationEulerAnglesZbegin)
			{
				rotationZ+=360f;
			}
			
			_rotatedSoFar = (rotationZ - _rotationEulerAnglesZbegin);
			
			
			// Stops only when both the raw angle is above target minus 10 and the minimum sweep is
			// done. Otherwise it turns 750 degrees per second, about 15 per 0.02 s step, then
			// resets local X and Y to 0 and 180.
			if (transform.rotation.eulerAngles.z > (rotationEulerAnglesTargetZ-10)
				&& _rotatedSoFar > _needsToRotateAtLeast)
			{
				doRotationEnabled = false;
			}
			else
			{
                transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
                
                transform.localEulerAngles = new Vector3(0, 180, transform.rotation.eulerAngles.z);
				
			}
		}
	}
}
