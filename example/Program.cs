// The host's part, which Unity's scene and engine do in the game: builds the scene in code, sets
// the stand-in's input from typed commands and runs its frames.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Builds the scene from an empty world, setting the tags, layers and fields that Unity's
	/// inspector would set. The table's top is at y 0 and the camera looks down on it from 3.5.
	/// </summary>
	public static void BuildScene() {
		// Resetting first lets BuildScene run again, as each test does, without the previous
		// scene's objects staying in GameObject.all or its input and time carrying over.
		PlayerLoop.Reset();
		// Camera.ScreenPointToRay reads these: pixel (400, 300) is the centre, so its ray runs
		// straight along the camera's forward axis, and each pixel off centre adds tan 30° / 300,
		// about 0.0019, to the sideways slope.
		Screen.width = 800;
		Screen.height = 600;
		
		// The 4 by 1 by 3 box centred at y -0.5 has its top face at y 0 and spans x -2 to 2 and z
		// -1.5 to 1.5; layer 8 is bit 256 of the mask Physics.RaycastAll tests.
		Box("Table", new Vector3(0, -0.5f, 0), new Vector3(4, 1, 3)).layer = 8;
		
		GameObject recordPlayer = Box("RecordPlayer", new Vector3(-1.5f, 0.1f, 0), new Vector3(0.8f, 0.2f, 0.8f));
		recordPlayer.tag = "RecordPlayer";
		recordPlayer.layer = 9;
		// With length 300, isPlaying stays true for 300 seconds of Time.time after Play, unless
		// Stop is called.
		recordPlayer.AddComponent<AudioSource>().length = 300;
		
		// Each card is 0.01 thick and lifted 0.01 more than the last, so Card3 is on top and a
		// downward ray meets it first, because RaycastAll sorts hits nearest first.
		for (int i = 1; i <= 3; i++) {
			Manipulable("Card" + i, new Vector3(0, 0.01f * i, 0), new Vector3(0.6f, 0.01f, 0.9f));
		}
		Card sodaCan = Manipulable("SodaCan", new Vector3(0.5f, 0.3f, -0.8f), new Vector3(0.2f, 0.6f, 0.2f));
		sodaCan.canBeFlipped = false;
		sodaCan.canBeShuffled = false;
		
		// Each source is tagged with its own name so FindGameObjectWithTag can reach it; a length
		// of 0.1 means it reads as silent again five 0.02 second frames after Play.
		foreach (string source in new[] { "FlipSource", "DrawSource", "ShuffleSource" }) {
			GameObject sound = new GameObject(source);
			sound.tag = source;
			sound.AddComponent<AudioSource>().length = 0.1f;
		}
		
		GameObject pointer = new GameObject("MousePointer");
		pointer.tag = "MousePointer";
		pointer.transform.position = new Vector3(0, 0.5f, 0);
		GameObject follower = new GameObject("Follower");
		follower.transform.position = new Vector3(1, 1, 1);
		follower.AddComponent<MoveTowardsTarget>().target = pointer;
		
		GameObject hint = new GameObject("Hint");
		hint.AddComponent<Renderer>();
		hint.AddComponent<MouseUsageHint>();
		GameObject debugger = new GameObject("Debugger");
		debugger.AddComponent<Debugger>().version = "1.0";
		
		GameObject cameraHolder = new GameObject("CameraHolder");
		GameObject mainCamera = new GameObject("MainCamera");
		mainCamera.tag = "MainCamera";
		// The parent is set before the position because the position setter stores the offset from
		// whichever parent is current at that moment.
		mainCamera.transform.parent = cameraHolder.transform;
		mainCamera.transform.position = new Vector3(0, 3.5f, 0);
		// With x at 90°, the Quaternion operator turns forward (0, 0, 1) into (0, -1, 0) and
		// screen up (0, 1, 0) into (0, 0, 1), so the camera looks down and screen y runs along
		// world z.
		mainCamera.transform.localEulerAngles = new Vector3(90, 0, 0);
		mainCamera.AddComponent<Camera>();
		GameObject cardHolder = new GameObject("CardHolder");
		cardHolder.transform.parent = mainCamera.transform;
		// World y 2.5 is stored as an offset of -1 below the camera, so the holder moves with it.
		cardHolder.transform.position = new Vector3(0, 2.5f, 0);
		
		MoveCard moveCard = mainCamera.AddComponent<MoveCard>();
		moveCard.cardHolder = cardHolder;
		moveCard.debugger = debugger;
		moveCard.cameraHolder = cameraHolder;
		moveCard.minPositionX = -1;
		moveCard.maxPositionX = 1;
		moveCard.minPositionZ = -1;
		moveCard.maxPositionZ = 1;
		mainCamera.AddComponent<ZoomHandler>().debugger = debugger;
		mainCamera.AddComponent<TogglePlay>();
		mainCamera.AddComponent<RecordPlayer>();
		mainCamera.AddComponent<FollowMouse>();
		mainCamera.AddComponent<MoveCamera>();
		mainCamera.AddComponent<QuitHandler>();
		mainCamera.AddComponent<ScreenshotHandler>();
		
		// It has no MainCamera tag, so Camera.main still returns the first camera.
		GameObject secondCamera = new GameObject("SecondCamera");
		secondCamera.transform.position = new Vector3(0, 5, -4);
		secondCamera.AddComponent<Camera>();
		secondCamera.AddComponent<LookAtMousePointer>();
	}
	
	/// <summary>
	/// Every box gets a BoxCollider, so raycasts meet it as the unrotated box position ± scale / 2.
	/// </summary>
	static GameObject Box(string name, Vector3 position, Vector3 scale) {
		GameObject box = new GameObject(name);
		box.transform.position = position;
		box.transform.localScale = scale;
		box.AddComponent<BoxCollider>();
		return box;
	}
	
	static Card Manipulable(string name, Vector3 position, Vector3 scale) {
		GameObject manipulable = Box(name, position, scale);
		manipulable.tag = "CanBeManipulated";
		manipulable.AddComponent<Rigidbody>();
		return manipulable.AddComponent<Card>();
	}
	
	/// <summary>
	/// Reading stops at end of input or when Execute returns false after a quit.
	/// </summary>
	public static void Main() {
		BuildScene();
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line)) {
		}
	}
	
	/// <summary>
	/// Runs one command of the README's format; false once the player has quit.
	/// </summary>
	public static bool Execute(string line) {
		// Text after '#' is dropped and repeated spaces give no empty words, so "frames  3 # wait"
		// becomes ["frames", "3"].
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		switch (words[0]) {
		case "mouse":
			Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
			break;
		case "down":
		case "up":
			// SetMouseButton reports a press only on an up to down change, so "down 0" twice
			// without "up 0" counts as one press.
			Input.SetMouseButton(int.Parse(words[1]), words[0] == "down");
			break;
		case "touch":
			// Numbers are read in x, y pairs and an odd last number is dropped by the integer
			// division; "touch" alone sets zero touches.
			Vector2[] touches = new Vector2[(words.Length - 1) / 2];
			for (int i = 0; i < touches.Length; i++) {
				touches[i] = new Vector2(Number(words[2 * i + 1]), Number(words[2 * i + 2]));
			}
			Input.SetTouches(touches);
			break;
		case "axis":
			Input.SetAxis(words[1], Number(words[2]));
			break;
		case "key":
			// The key counts as pressed only during the next frame, since EndFrame clears it.
			Input.PressKey(Enum.Parse<KeyCode>(words[1]));
			break;
		case "frames":
			// Each frame adds 0.02 to Time.time, so "frames 50" covers one second.
			for (int i = int.Parse(words[1]); i > 0; i--) {
				PlayerLoop.RunFrame(0.02f);
			}
			PrintObjects();
			// Once the quit flag is set, RunFrame does nothing, so "quit" follows that batch's
			// printout and Main stops reading.
			if (Application.isQuitting) {
				Console.WriteLine("quit");
				return false;
			}
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
		return true;
	}
	
	static float Number(string word) {
		// The invariant culture reads "0.5" the same under every locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// A line per object: name, position, Euler z, and whether its sound plays or it shows.
	/// </summary>
	static void PrintObjects() {
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2}", Time.time));
		foreach (GameObject gameObject in GameObject.all) {
			Vector3 position = gameObject.transform.position;
			string line = string.Format(CultureInfo.InvariantCulture, "  {0} ({1:F2}, {2:F2}, {3:F2}) z {4:F2}",
				gameObject.name, position.x, position.y, position.z, gameObject.transform.rotation.eulerAngles.z);
			if (gameObject.audio != null) {
				line += gameObject.audio.isPlaying ? " playing" : " silent";
			}
			Renderer renderer = gameObject.GetComponent<Renderer>();
			if (renderer != null) {
				line += renderer.enabled ? " shown" : " hidden";
			}
			Console.WriteLine(line);
		}
	}
}
