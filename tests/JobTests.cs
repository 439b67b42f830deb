/*
 * Plays the example's scene through Program.Execute, as typed commands would, and checks
 * positions, rotations, printed sound lines and overlay text. xUnit makes a new instance per test,
 * so the constructor gives each test a freshly built scene and its own StringWriter for Console
 * output. Do, Find, At and EulerZ read the scene, and Lines counts whole output lines, such as the
 * "play NAME" line that each AudioSource.Play prints.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's objects, input and time are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene and plays it with the example's commands, as a player would.
/// </summary>
public class JobTests {
	private readonly StringWriter output = new StringWriter();

	public JobTests() {
		Program.BuildScene();
		Console.SetOut(output);
	}

	/// <summary>
	/// Execute's result is ignored, so commands after a quit still run, but their frames do
	/// nothing.
	/// </summary>
	static void Do(params string[] commands) {
		foreach (string command in commands) {
			Program.Execute(command);
		}
	}

	static GameObject Find(string name) {
		return GameObject.all.Find(gameObject => gameObject.name == name);
	}

	static Vector3 At(string name) {
		return Find(name).transform.position;
	}

	static float EulerZ(string name) {
		return Find(name).transform.rotation.eulerAngles.z;
	}

	/// <summary>
	/// Only exact whole-line matches count, so "play FlipSource" counts each Play of that source.
	/// </summary>
	int Lines(string text) {
		return output.ToString().Split(Environment.NewLine).Count(line => line == text);
	}

	static void Near(float x, float y, float z, Vector3 actual) {
		Assert.Equal(x, actual.x, 0.01f);
		Assert.Equal(y, actual.y, 0.01f);
		Assert.Equal(z, actual.z, 0.01f);
	}

	[Fact]
	public void DoActionFlipsACardOnceAroundZUnlessItCannotBeFlipped() {
		// The first frame calls Start on every behaviour before doAction is sent.
		Do("frames 1");
		Find("Card1").SendMessage("doAction", true);
		Find("SodaCan").SendMessage("doAction", true);
		// That is 0.6 seconds; the second batch checks that the angle stays put and that only one
		// flip sound played.
		Do("frames 30");
		float flipped = EulerZ("Card1");
		Assert.InRange(flipped, 170f, 200f);
		Do("frames 30");
		Assert.Equal(flipped, EulerZ("Card1"));
		Assert.Equal(1, Lines("play FlipSource"));
		Assert.Equal(0f, EulerZ("SodaCan"));
	}

	[Fact]
	public void LeftButtonPicksUpDragsAndDropsWithHeightsForSodaCanAndRecordPlayer() {
		// The centre pixel's ray goes straight down onto the top card, Card3.
		Do("mouse 400 300", "down 0", "frames 2");
		Assert.Equal(1, Lines("play DrawSource"));
		Near(-0.1f, 0.5f, 0.3f, At("Card3"));
		Do("mouse 500 200", "frames 1");
		Vector3 pointer = At("MousePointer");
		Near(pointer.x - 0.1f, 0.5f, pointer.z + 0.3f, At("Card3"));
		// Pixel 164 is 236 pixels left of centre, so the ray runs (-0.45, -1, 0) from y 3.5 and
		// meets the record player's top, y 0.2, at x -1.5, its centre.
		Do("mouse 164 300", "frames 1");
		Assert.Equal(1.2f, At("Card3").y, 0.01f);
		Vector3 dropped = At("Card3");
		Do("up 0", "mouse 300 300", "frames 15");
		Near(dropped.x, dropped.y, dropped.z, At("Card3"));
		// This ray runs (0.17, -1, -0.28) and meets y 0.6 at (0.50, -0.80), the top of the soda
		// can.
		Do("mouse 490 157", "down 0", "frames 2");
		Assert.Equal(1.0f, At("SodaCan").y, 0.01f);
		// A second button before the hold starts zooms and drops what was just picked up.
		Vector3 can = At("SodaCan");
		Do("down 1", "frames 3", "up 0", "up 1", "frames 1", "mouse 300 450", "down 0", "frames 2");
		Assert.False(Find("SodaCan").rigidbody.IsSleeping());
		Assert.Equal(can, At("SodaCan"));
	}

	[Fact]
	public void RightButtonWhileHoldingFlipsTheCardOnce() {
		Do("mouse 400 300", "down 0", "frames 15", "down 1", "frames 30");
		float flipped = EulerZ("Card3");
		Assert.InRange(flipped, 170f, 200f);
		Do("frames 30");
		Assert.Equal(flipped, EulerZ("Card3"));
		Assert.Equal(1, Lines("play FlipSource"));
	}

	[Fact]
	public void QuickSecondPressShufflesTheStackAndALateOnePicksUp() {
		Do("mouse 400 300", "down 0", "frames 3", "up 0", "frames 15", "down 0", "frames 3");
		Assert.Equal(2, Lines("play DrawSource"));
		Do("up 0", "frames 1", "down 0", "frames 1", "up 0", "frames 1");
		Assert.Equal(1, Lines("play ShuffleSource"));
		float[] heights = new[] { "Card1", "Card2", "Card3" }.Select(card => At(card).y).OrderBy(y => y).ToArray();
		Assert.Equal(new[] { 1.67f, 1.74f, 1.81f }, heights, (a, b) => Math.Abs(a - b) < 0.001f);
		Assert.Equal(0.3f, At("SodaCan").y, 0.001f);
	}

	[Fact]
	public void DraggingIntoTheRightEdgeParksTheCardForACloseupUntilReleased() {
		Do("mouse 400 300", "down 0", "frames 2", "mouse 600 300", "frames 1");
		Assert.Equal(At("CardHolder"), At("Card3"));
		Do("up 0", "frames 1");
		Vector3 pointer = At("MousePointer");
		Near(pointer.x - 0.1f, 0.5f, pointer.z + 0.3f, At("Card3"));
	}

	[Fact]
	public void DraggingBareTableMovesTheCameraHolderOppositeWithinBounds() {
		// Pixel (300, 450) meets the table at about (-0.67, 0, 1.01), clear of the cards and the
		// can; the second move is far enough to hit the ±1 bounds set in BuildScene.
		Do("mouse 300 450", "down 0", "frames 2", "mouse 330 420", "frames 1");
		Near(-0.2f, 0, 0.2f, At("CameraHolder"));
		Do("mouse 700 100", "frames 1");
		Near(-1, 0, 1, At("CameraHolder"));
		Assert.Equal(0, Lines("play DrawSource"));
	}

	[Fact]
	public void PinchingChangesTheZoomLevelAndTheCameraStopsPastItsMark() {
		// The fingers start 200 pixels apart and then close to 40.
		Do("touch 300 300 500 300", "frames 3", "touch 380 300 420 300", "frames 20");
		float zoomedOut = At("MainCamera").y;
		Assert.InRange(zoomedOut, 5.5f, 6f);
		Do("frames 10");
		Assert.Equal(zoomedOut, At("MainCamera").y);
		Do("touch 300 300 500 300", "frames 20");
		Assert.InRange(At("MainCamera").y, 3.5f, 4f);
	}

	[Fact]
	public void PointerMarkerSitsOnTheTableAndStaysWhenThePointerLeavesIt() {
		// The ray meets the table top at (0.67, 0, 0.67), and the marker keeps its y of 0.5; pixel
		// (5, 5) would land near x -2.66, off the table, so nothing is hit.
		Do("mouse 500 400", "frames 1");
		Near(0.67f, 0.5f, 0.67f, At("MousePointer"));
		Do("mouse 5 5", "frames 1");
		Near(0.67f, 0.5f, 0.67f, At("MousePointer"));
	}

	[Fact]
	public void HintShowsAfterFifteenSecondsUntilBothButtonsAreHeld() {
		// 740 frames are 14.8 seconds and 760 are 15.2.
		Do("frames 740");
		Assert.False(Find("Hint").GetComponent<Renderer>().enabled);
		Do("frames 20");
		Assert.True(Find("Hint").GetComponent<Renderer>().enabled);
		Do("down 0", "down 1", "frames 1", "up 0", "up 1", "frames 100");
		Assert.False(Find("Hint").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void SixTouchesToggleTheDebugOverlayOncePerSecond() {
		Do("touch 1 1 2 2 3 3 4 4 5 5 6 6", "frames 10", "touch", "frames 1");
		string[] shown = output.ToString().Split(Environment.NewLine).SkipWhile(line => line != "clearing queue").ToArray();
		Assert.Matches(@"^version: 1\.0\.\d{5}$", shown.Last(line => line.StartsWith("version")));
		Assert.Contains("LOG: current state:1", shown);
		Assert.Contains("LOG: zoom level:1", shown);
		Assert.Equal("LOGCOUNT: 5", shown.Last(line => line.StartsWith("LOGCOUNT")));
		// 50 frames make one second, so the second six-touch press comes a second after the first.
		Do("frames 50", "touch 1 1 2 2 3 3 4 4 5 5 6 6", "frames 1", "touch");
		output.GetStringBuilder().Clear();
		Do("frames 5");
		Assert.DoesNotContain("version", output.ToString());
	}

	[Fact]
	public void F9WritesAScreenshot() {
		// Screenshots left in the working folder would break Assert.Single.
		foreach (string old in Directory.GetFiles(".", "screenshot_*.png")) {
			File.Delete(old);
		}
		Do("key F9", "frames 1");
		string screenshot = Assert.Single(Directory.GetFiles(".", "screenshot_*.png"));
		Assert.Matches(@"screenshot_\d{8}_\d{6}\.png$", screenshot);
		File.Delete(screenshot);
	}

	[Fact]
	public void EscapeQuitsAndStopsTheTypedSession() {
		// After "frames 1", Main prints "quit" and returns, so "frames 5" is never read; Time.time
		// of 0.02 shows that only one frame ran.
		Console.SetIn(new StringReader("key Escape\nframes 1\nframes 5\n"));
		Program.Main();
		Assert.Equal("quit", output.ToString().Trim().Split(Environment.NewLine).Last());
		Assert.Equal(1, Lines("quit"));
		Assert.Equal(0.02f, Time.time, 0.001f);
	}

	[Fact]
	public void ClickingTheRecordPlayerTogglesItsMusicAndTheTableLeavesItAlone() {
		Do("mouse 164 300", "down 0", "frames 1", "up 0", "frames 1");
		Assert.True(Find("RecordPlayer").audio.isPlaying);
		// Pixel (500, 400) meets bare table at (0.67, 0, 0.67).
		Do("mouse 500 400", "down 0", "frames 1", "up 0", "frames 1");
		Assert.True(Find("RecordPlayer").audio.isPlaying);
		Do("mouse 164 300", "down 0", "frames 1", "up 0", "frames 1");
		Assert.False(Find("RecordPlayer").audio.isPlaying);
		Assert.Equal(1, Lines("play RecordPlayer"));
		Assert.DoesNotContain("Error", output.ToString());
	}

	[Fact]
	public void ArrowAxesMoveBothCamerasEveryWayUpToTheirLimits() {
		// 30 frames are 0.6 seconds.
		Do("axis Horizontal 1", "frames 30");
		Assert.InRange(At("MainCamera").x, -0.65f, -0.55f);
		Assert.InRange(At("SecondCamera").x, -0.65f, -0.55f);
		Do("axis Horizontal -1", "frames 60");
		Assert.InRange(At("MainCamera").x, 0.55f, 0.65f);
		Do("axis Horizontal 0", "axis Vertical 1", "frames 30");
		Assert.InRange(At("MainCamera").z, -0.55f, -0.35f);
		Do("axis Vertical -1", "frames 60");
		Assert.InRange(At("MainCamera").z, 0.75f, 0.95f);
		Assert.InRange(At("SecondCamera").z, -4f + 0.75f, -4f + 0.85f);
	}

	[Fact]
	public void FollowerClosesOnThePointerAtItsOwnHeightAndRestsInTheDeadZone() {
		// The centre pixel puts the marker at (0, 0.5, 0); the follower starts at (1, 1, 1).
		Do("mouse 400 300", "frames 200");
		Vector3 follower = At("Follower");
		Assert.Equal(1f, follower.y);
		Assert.InRange(Vector3.Distance(follower, new Vector3(0, 1, 0)), 0.1f, 0.15f);
		Do("frames 50");
		Assert.Equal(follower, At("Follower"));
	}
}
