using UnityEngine;

public class RecordPlayer : MonoBehaviour {
	
	/// <summary>
	/// Sent by TogglePlay: the music of the object tagged RecordPlayer starts when silent and
	/// stops when playing.
	/// </summary>
	void toggleRecordPlayer() {
		AudioSource music = GameObject.FindGameObjectWithTag("RecordPlayer").audio;
		
		if (music.isPlaying) {
			music.Stop();
		}
		else {
			music.Play();
		}
	}
}
