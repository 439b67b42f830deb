/*
 * Runs pointer interaction with the table as a state machine. Each Update counts touches or held
 * mouse buttons, then updateState calls the handler for _currentState, which may call changeState.
 * One pointer picks up a manipulable object and drags it; a second pointer while holding flips it
 * through doAction. A tap just after dropping shuffles the cards under the pointer. Otherwise one
 * pointer pans cameraHolder and two start zooming, and timers on the last state change and last
 * drop tell these gestures apart.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveCard : MonoBehaviour {
	
	private const int STATE_EMPTY_HANDED = 1;
	private const int STATE_START_ZOOMING = 2;
	private const int STATE_ZOOMING = 10;
	private const int STATE_PICKED_UP_OBJECT = 3;
	private const int STATE_DROPPED_OBJECT_MOMENT_AGO = 4;
	private const int STATE_SHUFFLING = 5;
	private const int STATE_MOVE_CAMERA = 6;
	private const int STATE_PERHAPS_MOVE_CAMERA = 7;
	private const int STATE_FLIPPED_OBJECT = 8;
	private const int STATE_IS_HOLDING_OBJECT = 9;
	
	
	/// <summary>
	/// The object being carried, or null. selectGameObject sets it and deselectGameObject clears
	/// it.
	/// </summary>
	private GameObject _currentGameObject;
	
	
	public GameObject cardHolder;
	private bool _maySelectObject;
	
	//hack for hoveringobjects... when in hand..
	public float pickupModifierY;
	
	public GameObject debugger;
	public GameObject cameraHolder;
	
	
	private int _currentState;
	private int _previousState;
	
	private int _touchCount;
	private bool _doubleTouch;
	private float _lastTouchTime;
	private float _perhapsMoveCameraTime;
	private float _pickedUpTime;
	private float _deselectTime;
	
	private float _changedStateTime;
	
	/// <summary>
	/// Zero means there is no earlier sample, so panning skips its first frame.
	/// </summary>
	private Vector2 _previousTouchPosition;
	
	
	public float minPositionX;
	public float maxPositionX;
	public float minPositionZ;
	public float maxPositionZ;
	
	
	/// <summary>
	/// The last table-level position, restored on release if the object was parked at cardHolder.
	/// </summary>
	private Vector3 _nearTablePosition;
	private bool _isCheckingCloseup;
	
	
	// Use this for initialization
	void Start () {
		_currentGameObject = null;
		_maySelectObject = true;

		initStates();
		changeState(STATE_EMPTY_HANDED);
	}
	
	/// <summary>
	/// Selects at most once per press. _maySelectObject is cleared on selection and set again only
	/// when no touches remain, which also drops the object.
	/// </summary>
	void updateGameObjectSelection() {
		
		if (Input.touchCount == 1 || Input.GetMouseButton(0)) {
			if (_maySelectObject) {
				// simulate select toggle on!
				selectGameObject();
				_maySelectObject = false;
				Debug.Log("selected game object");
			}
		}
		else if (Input.touchCount == 0) {
			deselectGameObject();
			_maySelectObject = true;
		}
	}
	
	/// <summary>
	/// Zeroing velocities keeps the object from flying off with motion built up while carried.
	/// WakeUp undoes the Sleep from selectGameObject.
	/// </summary>
	void deselectGameObject() {
		if (_currentGameObject != null) {
			_currentGameObject.rigidbody.velocity = Vector3.zero;
			_currentGameObject.rigidbody.angularVelocity = Vector3.zero;
			
			if (_isCheckingCloseup)
			{
				_currentGameObject.transform.position = _nearTablePosition;
				
				_currentGameObject.transform.position.Set(_nearTablePosition.x, _nearTablePosition.y, _nearTablePosition.z);
				
				
				_isCheckingCloseup = false;
			}
			_currentGameObject.rigidbody.WakeUp();
			Debug.Log("delesected a game object");
		}
		
		_currentGameObject = null;
	}
	
	void playAudioByTag(string tag) {
		GameObject tagGameObject = GameObject.FindGameObjectWithTag(tag);
		
		
		if (tagGameObject == null) {
			return;
		}
		
		if (!tagGameObject.audio.isPlaying) {
			tagGameObject.audio.Play();
		}
	}
	
	/// <summary>
	/// Does nothing while an object is held. Only the first collider the unmasked ray hits counts,
	/// and only if it is tagged CanBeManipulated.
	/// </summary>
	void selectGameObject() {
		if (_currentGameObject == null) {
			//find positioning
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100.0f))
			{
				
				if (hit.transform.gameObject.tag.Equals("CanBeManipulated") ) {
					_currentGameObject = hit.transform.gameObject;
					
					// Sleeping the rigidbody keeps physics from moving the object while it is
					// placed by hand.
					_currentGameObject.rigidbody.Sleep();
					
					
					this.playAudioByTag("DrawSource");
				}
			}
		}
		
	}
	
	/// <summary>
	/// Stacks every shuffleable card under the pointer in random order. Each pass picks a random
	/// remaining hit index (Random.Range excludes its upper bound) and removes it, so each hit is
	/// visited once. The first card placed goes to height 1.67, the next to 1.74, and so on.
	/// </summary>
	void shuffleCards() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit[] allHits = Physics.RaycastAll(ray, 100.0f);
	
		int i = 0;
		float targetY = 1.6f;
		
		int hitCount = allHits.Length;
		
		
		
		List<int> available = new List<int>();
		
		
		
		for(; i < hitCount; i++) {
			available.Add(i);
		}
		
		if (hitCount > 1) {
			this.playAudioByTag("ShuffleSource");
		}
		
		i = 0;
		
		for(; i < hitCount; i++) {
			
			int availableKeyIndex = Random.Range(0,available.Count);
			int nextHitIndex = available[availableKeyIndex];
			
			available.RemoveAt(availableKeyIndex);
			
			RaycastHit hit = allHits[nextHitIndex];
			
			if (hit.transform.gameObject != null) {
				
				if (hit.transform.gameObject.tag.Equals("CanBeManipulated")) {
					
					if(hit.transform.GetComponent<Card>().canBeShuffled) {
						Transform currentTransform = hit.transform;
						
						targetY += 0.07f;
						
						
						
						currentTransform.position = new Vector3(currentTransform.position.x,targetY, currentTransform.position.z);
						currentTransform.position.Set(currentTransform.position.x,targetY,currentTransform.position.z);
						
						
						currentTransform.gameObject.SendMessage("doShake", true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each held mouse button counts as one, but any touch count replaces the mouse count.
	/// </summary>
	void updateTouchCount() {
		_touchCount = 0;
		
		
		if (Input.GetMouseButton(0)) {
			_touchCount++;
		}
		
		if (Input.GetMouseButton(1)) {
			_touchCount++;
		}
		
		if (Input.touchCount > 0) {
			_touchCount = Input.touchCount;
		}
	
		
	}
	
	/// <summary>
	/// One pointer picks up an object if it lands on a manipulable one and pans the camera
	/// otherwise; two pointers start zooming.
	/// </summary>
	void stateEmptyHanded() {
		if (_touchCount > 0) {
		}
		
		if (_touchCount == 1) {
			selectGameObject();
			if (_currentGameObject != null) {
				changeState(STATE_PICKED_UP_OBJECT);
			}
			else {
				changeState(STATE_MOVE_CAMERA);	
			}
		}
		
		if (_touchCount == 2) {
			changeState(STATE_START_ZOOMING);
		}
		
	}
	
	
	/// <summary>
	/// Within 0.2 s of a drop, one pointer shuffles. The timeout test runs last, so a later touch
	/// returns to empty-handed instead.
	/// </summary>
	void stateDroppedObjectMomentAgo() {
		if (_touchCount > 1) {
			changeState(STATE_EMPTY_HANDED);
		}
		
		if (_touchCount == 1) {
			changeState(STATE_SHUFFLING);
		}
		
		
		// try to clear deselection 
		if (_deselectTime + 0.2f < Time.time) {
			changeState(STATE_EMPTY_HANDED);
		}
	}
	
	/// <summary>
	/// The hold test reads _changedStateTime, which changeState resets if a branch above fired. So
	/// the state becomes holding only after 0.2 s here with one, or three or more, pointers.
	/// </summary>
	void statePickedUpObject() {
		if (_touchCount == 2) {
			deselectGameObject();
			changeState(STATE_START_ZOOMING);
		}
			
		if (_touchCount == 1) {
			updateGameObjectPositioning();
		}
			
		if (_touchCount == 0) {
			deselectGameObject();
			_deselectTime = Time.time;
			changeState(STATE_DROPPED_OBJECT_MOMENT_AGO);
		}
		
		//hold button 1 as card
		if (_changedStateTime + 0.2 < Time.time) {
			changeState(STATE_IS_HOLDING_OBJECT);
		}
		
	}
	
	
	/// <summary>
	/// A second pointer flips the held card through doAction, which Card handles by starting its
	/// spin.
	/// </summary>
	void stateIsHoldingObject() {
		
		
		if (_touchCount == 2 && _currentGameObject != null) {
			
			_currentGameObject.SendMessage("doAction", true);
			changeState(STATE_FLIPPED_OBJECT);
		}
		
		if (_touchCount == 1) {
			updateGameObjectPositioning();
		}
		
		if (_touchCount == 0) {
			
			deselectGameObject();
			
			_deselectTime = Time.time;
			changeState(STATE_DROPPED_OBJECT_MOMENT_AGO);
		}
	}
	
	
	/// <summary>
	/// Dragging continues while any pointer remains. Dropping back to one pointer returns to
	/// picked-up, so another flip is possible after 0.2 s.
	/// </summary>
	void stateFlippedObject() {
		
		if (_touchCount > 0 ) {
			//update positioning - still he picked the cards, just flipped them around..
			updateGameObjectPositioning();
		}
		
		if (_touchCount == 1) {
			changeState(STATE_PICKED_UP_OBJECT);
		}
		
		if (_touchCount == 0) {
			
			deselectGameObject();
			
			
			_deselectTime = Time.time;
			changeState(STATE_DROPPED_OBJECT_MOMENT_AGO);
		}
	}
	
	
	void changeState(int newState){
		
		_changedStateTime = Time.time;
		_previousState = _currentState;
		_currentState = newState;
	}
	
	
	/// <summary>
	/// startTouchZoom and updateTouchZoom are sent by SendMessage to components on this same
	/// GameObject.
	/// </summary>
	void stateStartZooming() {
		SendMessage("startTouchZoom");
		changeState(STATE_ZOOMING);
	}
	
	void stateZooming() {
		if (_touchCount == 2 ) {
			SendMessage("updateTouchZoom");
		}
		else {
			changeState(STATE_EMPTY_HANDED);
		}
	}
	
	
	void stateShuffling() {
		shuffleCards();
		changeState(STATE_EMPTY_HANDED);
	}
	
	void stateMoveCamera() {
		if (_touchCount == 1) {
			updateCameraHolderPosition();
		}
		else if (_touchCount == 2) {
			changeState(STATE_START_ZOOMING);
		}
		else
		{
			changeState(STATE_EMPTY_HANDED);
		}
			
		
	}
	
	/// <summary>
	/// Each handler runs once per frame, so a state set here is first handled on the next Update.
	/// </summary>
	void updateState() {
		// These lines are sent every frame, but the receiver queues them only while its overlay is
		// shown.
		debugger.SendMessage("log", "current state:"+_currentState);
		debugger.SendMessage("log", "previous state:"+_previousState);
		
		
		switch (_currentState) {
			
			case STATE_EMPTY_HANDED:
				stateEmptyHanded();
				break;
			case STATE_ZOOMING:
				stateZooming();
				break;
			case STATE_START_ZOOMING:
				stateStartZooming();
				break;
			case STATE_PICKED_UP_OBJECT:
				statePickedUpObject();
				break;
			case STATE_DROPPED_OBJECT_MOMENT_AGO:
				stateDroppedObjectMomentAgo();
				break;
			case STATE_SHUFFLING:
				stateShuffling();
				break;
			case STATE_MOVE_CAMERA:
				stateMoveCamera();
				break;
			case STATE_FLIPPED_OBJECT:
				stateFlippedObject();
				break;
			case STATE_IS_HOLDING_OBJECT:
				stateIsHoldingObject();
				break;
			
			default:
				Debug.Log("default state");
				break;
		}
		
		
		
	}
	
	/// <summary>
	/// Pans cameraHolder opposite to the drag: the delta is the previous minus the current screen
	/// position, and screen Y drives world Z. Example: a 30 pixel move at 0.02 s gives 30 * 0.02 /
	/// 6 * 2 = 0.2 units, and X and Z are then clamped to the min and max fields.
	/// </summary>
	void updateCameraHolderPosition() {
    	
		// position that is mapped to bounding box also...
		
		
    	float moveSpeedModifier = 2.0f;
    	
		Vector2 nextTouchPosition;
		
		if (Input.touchCount > 0) {
			nextTouchPosition = Input.GetTouch(0).position;
		}
		else {
			nextTouchPosition = Input.mousePosition;
		}
		
		Ray ray = Camera.main.ScreenPointToRay(nextTouchPosition);
	    	int mask = (1 << 8);
			RaycastHit hit;
			// Moves only when the pointer is over layer 8 and an earlier sample exists. The sample
			// is stored afterwards either way.
			if (Physics.Raycast(ray, out hit, 100.0f,mask) && _previousTouchPosition != Vector2.zero)
			{
				
				
			
		    	var deltaX = (_previousTouchPosition.x - nextTouchPosition.x);
		    	var deltaZ = (_previousTouchPosition.y - nextTouchPosition.y);
		    	
		    	deltaX = (deltaX * Time.deltaTime/6.0f) * moveSpeedModifier;
		    	deltaZ = (deltaZ * Time.deltaTime/6.0f) * moveSpeedModifier;
		    	
		    	
		    	float nextX = cameraHolder.transform.position.x + deltaX;
				if (nextX < minPositionX)
				{
					nextX = minPositionX;
				}
				else if (nextX > maxPositionX)
				{
					nextX = maxPositionX;
				}
				
				float nextZ = cameraHolder.transform.position.z + deltaZ; 
				if (nextZ < minPositionZ)
				{
					nextZ = minPositionZ;
				}
				else if (nextZ > maxPositionZ)
				{
					nextZ = maxPositionZ;
				}
		    	
		    	
				cameraHolder.transform.position = new Vector3(nextX, cameraHolder.transform.position.y, nextZ);
			
			}
			
		_previousTouchPosition = nextTouchPosition;
	}
	
	/// <summary>
	/// Carries the object to the layer-8 point under the pointer. Example: a hit at Y 0.2 for a
	/// non-can over the record player with pickupModifierY 0 gives 0.2 + 0.5 + 0.7 = 1.4; X is then
	/// shifted by -0.1 and Z by +0.3. Negative hit heights count as 0.
	/// </summary>
	void updateGameObjectPositioning() {
		
		if (_currentGameObject != null) {
			Vector2 nextPointerPosition;
			
			if (Input.touchCount > 0) {
				nextPointerPosition = Input.GetTouch(0).position;
			}
			else {
				nextPointerPosition = Input.mousePosition;
			}
			
			
			Ray ray = Camera.main.ScreenPointToRay(nextPointerPosition);
			
			//is the pointer over the record player
			int recordPlayerLayer = (1 << 9);
			
			bool hitRecordPlayer = false;
			
			RaycastHit recordPlayerHit;
			if (Physics.Raycast(ray, out recordPlayerHit, 100.0f,recordPlayerLayer))
			{
				
				if (recordPlayerHit.transform.gameObject.tag.Equals("RecordPlayer")) {
					
					hitRecordPlayer = true;
				}
			}
			
			bool isSodaCan = false;
			// Recognised by the GameObject's name, not its tag.
			if (_currentGameObject.name.Equals("SodaCan")) {
				isSodaCan = true;
			}
			
			
			//only hit the table
			int tableLayer = (1 << 8);
			
			
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100.0f,tableLayer) && _currentGameObject != null && _currentGameObject.tag.Equals("CanBeManipulated"))
			{
				float modY = hit.point.y;
				
				if (modY < 0) {
					modY = 0.0f;
				}
				if (isSodaCan) {
					modY += 1.0f;
				}
				else {
					
					
					modY += 0.5f;
					
					if (hitRecordPlayer) {
						modY += 0.7f;	
					}

				}
				
				
				
				modY += pickupModifierY;
				
				Vector3 targetVector = new Vector3(hit.point.x - 0.1f, modY, hit.point.z + 0.3f);
				
				//not searching closeup!
				_isCheckingCloseup = false;
				
				// Saved before any closeup redirect, so deselectGameObject can put the object back
				// on the table.
				_nearTablePosition = targetVector;
				
				//check if "near" targetPosition near bounding box for closeup checks
				
				if (Input.touchCount > 0) {
					
					// Within 250 pixels of the right screen edge, the object is parked at
					// cardHolder instead. The touch position is used whenever a touch exists, and
					// the mouse only while its left button is held.
					if (Input.GetTouch(0).position.x > Screen.width-250  ) {
					targetVector = cardHolder.transform.position;
					_isCheckingCloseup = true;
					}
					
				}
				else if (Input.GetMouseButton(0)) {
					if ( Input.mousePosition.x > Screen.width-250 ) {
					targetVector = cardHolder.transform.position;
					_isCheckingCloseup = true;
					}
				}
				
				_currentGameObject.transform.position = targetVector;
				
				_currentGameObject.transform.position.Set(targetVector.x, targetVector.y, targetVector.z);
				
				// Zeroing velocities each frame keeps physics from drifting the object away from
				// the set position.
				_currentGameObject.rigidbody.velocity = Vector3.zero;
				_currentGameObject.rigidbody.angularVelocity = Vector3.zero;
				
			}
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		updateTouchCount();
		updateState();
		
		
		
		// Clearing the sample on release stops the next pan from jumping by the distance from the
		// old finger position.
		if (_touchCount == 0) {
			_previousTouchPosition = Vector2.zero;
		}
	}
	
	
	
	private void initStates() {
	}
}
