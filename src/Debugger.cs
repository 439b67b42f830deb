/*
 * Shows an on-screen debug overlay that a touch with six or more fingers toggles. log queues
 * messages only while the overlay is visible. LateUpdate moves each frame's queue into the display
 * list, and OnGUI draws version, frame rate, touch count and those messages as boxes stacked 35
 * pixels apart. MoveCard sends its state lines here through SendMessage("log").
 */
using UnityEngine;
using System.Collections;

public class Debugger : MonoBehaviour {
	
	private ArrayList logQueue;
	private ArrayList logToDisplay;
	
	public string version;
	
	// Use this for initialization
	void Start () {
		logQueue = new ArrayList();
		logToDisplay = new ArrayList();
		
		System.DateTime epochStart = new System.DateTime(2014, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
		double epoch = (System.DateTime.UtcNow - epochStart).TotalSeconds;
		
		int epochInt = (int)System.Math.Floor(epoch);
		string epochStr = epochInt.ToString();
		
		// Appends the last five digits of the whole seconds elapsed since a fixed UTC moment; for
		// example, 1234567 gives ".34567".
		version = version + "." + epochStr.Remove(0, epochStr.Length - 5);
		
		showDebug = false;
		lastToggleTime = 0.0f;
	}
	
	
	
	void log(string value) {
		
		if (!showDebug) {
			return;
		}
		logQueue.Add(value);
	}
	
	private int _fpsCount;
	private float _fpsTime;
	private int _fps;
	
	private bool showDebug;
	private float lastToggleTime;
	
	void Update() {
		
		// The one-second lockout keeps a held six-finger touch from toggling the overlay every
		// frame.
		if (lastToggleTime < Time.time) {
			if (Input.touchCount >= 6) {
				showDebug = !showDebug;
				lastToggleTime = Time.time + 1f;
			}
		}
		
		
		if (!showDebug) {
			return;
		}
		updateFPS();
	}
	
	void updateFPS() {
		_fpsCount++;
		
		// Publishes the frames counted since the last publish, roughly once per second, then
		// restarts the count.
		if (_fpsTime < Time.time ) {
			_fps = _fpsCount;
			_fpsCount = 0;
			_fpsTime = Time.time + 1.0f;
		}
	}
	
	
	void LateUpdate() {
		
		if (!showDebug) {
			return;
		}
		
		Debug.Log("clearing queue");
		logToDisplay.Clear();
		
		foreach(string row in logQueue) {
			logToDisplay.Add(row);
		}
		
		logQueue.Clear();
	}
	
	void OnGUI() {
		
		if (!showDebug) {
			return;
		}
		
		int y = 0;
		
		GUI.Box(new Rect(0,y,200,30), "version: "+this.version);
		y+=35;
		
		GUI.Box(new Rect(0,y,200,30), "fps: "+this._fps);
		y+=35;
		
		GUI.Box(new Rect(0,y,300,30), "touch count: "+Input.touchCount);
		y+=35;
		
		
		foreach(string row in logToDisplay) {
		
			GUI.Box(new Rect(0,y,300,30), "LOG: "+row);
			y+=35;
		}
		
		
		GUI.Box(new Rect(0,y,300,30), "LOGCOUNT: "+logToDisplay.Count);
		y+=35;
	}

}
