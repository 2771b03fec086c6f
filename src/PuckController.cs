/*
 * Plays the hit sound on collisions at most once per 0.2 seconds and not during the first half
 * second; the timer counts scaled time, so it stops while the game is paused.
 */
using UnityEngine;

public class PuckController : MonoBehaviour {
  public AudioSource _HitAudioSource;
  public float _SoundTimer;

	// Use this for initialization
	void Start () {
	  _HitAudioSource = GetComponent<AudioSource>();
    _SoundTimer = 0.5f;
	}
  
  void Update() {
    if (_SoundTimer > 0) {
      _SoundTimer -= Time.deltaTime;
    }
  }
  
  void OnCollisionEnter(Collision collision) {
    if (_SoundTimer <= 0) {
      _HitAudioSource.Play();
      _SoundTimer = 0.2f;
    }
  }
}
