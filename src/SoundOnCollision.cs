/*
 * Plays the clip at a random pitch from 0.8 to 1.2 on a hit faster than 1.5, if sound is on.
 */
using UnityEngine;

public class SoundOnCollision : MonoBehaviour {
	public AudioSource aus;
	public AudioClip clip;
	
	private void OnCollisionEnter2D (Collision2D coll) {
		if(MA.CanSound == true) {
			if(coll.relativeVelocity.magnitude > 1.5f) {
				aus.pitch = Random.Range(0.8f, 1.2f);
				aus.PlayOneShot(clip);
			}
		}
	}
}
