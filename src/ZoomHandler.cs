/*
 * Moves this object along its forward axis between three zoom levels, each committed when its
 * height crosses a fixed threshold. Pinch gestures or direct calls set a target level clamped to
 * 1–3; Update translates toward it each frame, then re-arms the pinch baseline on arrival. Each
 * frame it also logs state through the debugger object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoomHandler : MonoBehaviour {
	public GameObject debugger;

	int zoomLevel = 2;
	int targetZoomLevel;
	int zoomModifier;


	float _lastClickTime;

	Vector2 _currentTouchPos0;
	Vector2 _currentTouchPos1;

	float _currentTouchDistance;

	/// <summary>
	/// When set, the next two-finger reading becomes the new pinch baseline instead of being
	/// compared against the old one.
	/// </summary>
	bool _checkStartDistance;
	float _startDistance;


	// Use this for initialization
	void Start ()
	{
		zoomLevel = 1;
		targetZoomLevel = 1;
	}

	void selectedGameObject(){
		Debug.Log ("selected game object!");
	}

	void deselectedGameObject(){
		Debug.Log ("deselected game object!");
	}

	void startTouchZoom(){
		_checkStartDistance = true;
	}

	void updateTouchZoom(){
		if (Input.touchCount > 1) {
			_currentTouchPos0 = Input.GetTouch(0).position;
			_currentTouchPos1 = Input.GetTouch(1).position;

			_currentTouchDistance = Vector2.Distance(_currentTouchPos0, _currentTouchPos1);

			if (_checkStartDistance) {
				_checkStartDistance = false;
				_startDistance = _currentTouchDistance;
			}
			else {
				// Spreading the fingers more than 150 units past the baseline asks for target
				// zoomLevel - 1; repeats before arrival give the same target, since zoomLevel is
				// unchanged until then.
				if (_currentTouchDistance > (_startDistance + 150)) {
					changeZoom (1);
				}
				else if (_currentTouchDistance < (_startDistance - 150)) {
					changeZoom (-1);
				}
			}
		}
	}

	void Update () {
		debugger.SendMessage ("log", "zoom level:" + zoomLevel);
		debugger.SendMessage ("log", "start distance:" + _startDistance.ToString ());
		debugger.SendMessage ("log", "currr distance:" + _currentTouchDistance.ToString ());

		if (targetZoomLevel != zoomLevel) {
			// move to target level
			zoomModifier = zoomLevel - targetZoomLevel;

			transform.Translate (Vector3.forward * Time.deltaTime * 15 * zoomModifier);

			switch (targetZoomLevel) {
			case 1:
				if (transform.position.y < 4.0f) {
					_checkStartDistance = true;
					zoomLevel = 1;
				}

				break;
			case 2:
				// from lowest to middle
				if (zoomLevel == 3) {
					if (transform.position.y < 5.5f) {
						_checkStartDistance = true;
						
						zoomLevel = 2;
					}
				} 
				// from highest to middle
				else if (zoomLevel == 1) {
					if (transform.position.y > 5.5f) {
						_checkStartDistance = true;
						zoomLevel = 2;
					}
				}
				break;
			case 3:
				if (transform.position.y > 7.5f) {
					_checkStartDistance = true;
					zoomLevel = 3;
				}
				break;
			}
		}
	}

	void changeZoomTo(int absolute){
		targetZoomLevel = absolute;
	}

	void changeZoom(int modifier){
		zoomModifier = modifier;

		// For example, level 1 with modifier 1 gives 0, which the check below clamps to 1.
		targetZoomLevel = zoomLevel - zoomModifier;

		if (targetZoomLevel < 1) {
			targetZoomLevel = 1;
		}

		if (targetZoomLevel > 3) {
			targetZoomLevel = 3;
		}
	}
}
