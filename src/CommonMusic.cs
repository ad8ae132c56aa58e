/*
 * Plays background music from a clip list, and one-shot high-score and level-over clips, on one
 * shared AudioSource, keeping mState in step; Pause saves the playback position for UnPause to
 * restore.
 */
using UnityEngine;

public class CommonMusic : MonoBehaviour {
	
	public GamePlay gamePlay;
	public MusicState mState;
	
	public AudioSource	aus;
	
	public AudioClip[] clips;
	public int curMusic = 0;
	
	private float curTime;
	
	public AudioClip clipNewHighScore;
	public AudioClip clipLevelOver;
	
	public void Play() {
		
		if(MA.CanMusic) {
			switch (MA.State) {
	
				case GameState.Initialized:
					// A new random track is chosen each time the game initializes; it starts when
					// Play runs in the Playing state.
					curMusic = Random.Range(0, clips.Length);
					break;
				case GameState.Paused:
					break;
				case GameState.Playing:
					// Restarts only when the track changed or was stopped, so repeat calls keep it
					// playing.
					if(aus.clip != clips[curMusic] || aus.clip == null || !aus.isPlaying) {
						aus.clip = clips[curMusic];
						aus.loop = true;
						aus.Play();
						mState = MusicState.Playing;
					}
					
					break;
				case GameState.LevelOver:
					break;
			}
		} else {
			if(aus.isPlaying)
				Stop();
		}
	}
	
	public void Pause() {
		// Saved so that UnPause resumes from the same point.
		curTime = aus.time;
		aus.Pause();
		mState = MusicState.Paused;
	}
	
	public void UnPause() {
		
		if(MA.CanMusic) {
			aus.time = curTime;
			aus.Play();
			mState = MusicState.Playing;
		} else {
			Stop();
		}
	}

	public void PlayNewHighScore() {
		// Skipped while gamePlay.markLast is active; the clip check keeps repeated calls from
		// restarting the clip.
		if(MA.CanSound && !gamePlay.markLast.gameObject.activeSelf) {
			if(aus.clip != clipNewHighScore) {
				aus.clip = clipNewHighScore;
				aus.loop = false;
				aus.Play();
			}
		}
	}

	public void PlayLevelOver() {
		if(MA.CanSound) {
				if(aus.clip != clipLevelOver) {
					aus.clip = clipLevelOver;
					aus.loop = false;
					aus.Play();
				}
		}
	}

	public void Stop() {
		aus.Stop();
		mState = MusicState.Stopped;
	}
}
