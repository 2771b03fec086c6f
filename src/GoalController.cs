/*
 * Handles a goal trigger: whatever enters is sent back to _StartPosition and stopped, the score
 * for _Team goes up, a sound plays, fireworks spawn at _FireworksPosition and GameController is
 * told of the goal.
 */
using UnityEngine;

public class GoalController : MonoBehaviour {
  public bool _Team;
  public Vector3 _StartPosition;
  public ScoreController _ScoreController;
  public AudioSource _GoalAudioSource;
  public GameObject _Fireworks;
  public Vector3 _FireworksPosition;
  
	// Use this for initialization
	void Start () {
	  _GoalAudioSource = GetComponent<AudioSource>();
	}
  
  void OnTriggerEnter(Collider other) {
    GameObject go = other.gameObject;    
    go.transform.position = _StartPosition;
    // Expects the entering object to have a Rigidbody.
    go.rigidbody.velocity = Vector3.zero;
    go.rigidbody.angularVelocity = Vector3.zero;
    _ScoreController.Goal(_Team);
    _GoalAudioSource.Play();
    Instantiate(_Fireworks, _FireworksPosition, Quaternion.identity);
    GameController.Instance.Goal(_Team);    
  }
}
