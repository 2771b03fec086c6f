/*
 * Drives a match between a home striker, a visitor striker and a puck. Start freezes time, and a
 * single-player entry point or Multiplayer launches StartGame, which resets the table, counts down
 * and then sets _ShouldUpdate. After that, FixedUpdate steers the strikers from touches and, in
 * single player, the UpdateAI coroutine moves the visitor striker. GoalController reports goals
 * through Goal, and ClockController ends the match through GameOver, which freezes time and
 * returns to the main panel. Other scripts reach this object through the static Instance set in
 * Awake.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
  /// <summary>
  /// Set in Awake; ClockController, GoalController and NetworkController reach this object through
  /// it.
  /// </summary>
  public static GameController Instance;
  
  public LayerMask _StrikerLayer;
  public LayerMask _FloorLayer;
  public LayerMask _VisitorDefenseLayer;
  
  public bool _StrikerTouched;
  
  public Transform _StrikerHomeTransform;
  public Transform _StrikerVisitorTransform;
  public Rigidbody _StrikerHomeRigidbody;
  public Rigidbody _StrikerVisitorRigidbody;
  
  public Transform _StartPosition;
  public Transform _HomePosition;
  public Transform _VisitorPosition;
  public Transform _HomeGoal;
  public Transform _VisitorGoal;
  public Vector3 _OffSetY;
  
  public Rigidbody _PuckRigidbody;
  public Transform _PuckTransform;
  
  /// <summary>
  /// Set to 1, 2 or 3 by the single-player entry points; it scales the AI's reaction speed, its hit
  /// power and its puck-speed threshold in UpdateAI.
  /// </summary>
  public float _AIDifficulty;
  
  public ScoreController _ScoreController;
  public bool _IsSinglePlayer;
  
  public UIPanel _GamePanel;
  public UIPanel _MainPanel;
  
  public int _ServerNumber;
  public bool _IsServer;
  
  /// <summary>
  /// Filled by NetworkController.RecievedClientBytes with a touch point already mirrored to this
  /// device's side of the table.
  /// </summary>
  public Vector3 ?_ClientTouch;
  
  
  public NetworkController _NetworkController;
  
  /// <summary>
  /// These are the touches each striker follows in multiplayer; a fingerId of -1 detaches the
  /// finger from that striker.
  /// </summary>
  public Touch _HomeTouch;
  public Touch _VisitorTouch;
  
  public float _ScreenWidth;
  
  public UIBtnChangePanel _ContinueUIBtnChangePanel;
  public UIButton _1UIButton;
  public UIButton _2UIButton;
  public UIButton _3UIButton;
  public UIButton _GoUIButton; 
  
  /// <summary>
  /// Gates FixedUpdate input, UpdateAI and ClockController.Update; it is false from the start of
  /// StartGame until its countdown ends, and again after GameOver.
  /// </summary>
  public bool _ShouldUpdate;
  /// <summary>
  /// An extra gate for the AI only, cleared during the countdown and for one second after a goal
  /// reported with team true.
  /// </summary>
  public bool _ShouldUpdateAI;
  
  public UIButton _SoundOn;
  public UIButton _SoundOff;
    
  public ClockController _ClockController;
    
  public UIPanelManager _UIPanelManager;
    
	void Awake() {
	  Instance = this;      
	}
	
	// Use this for initialization
	void Start () {
	  _StrikerTouched = false;
    _IsSinglePlayer = true;
    // A time scale of 0 freezes physics, FixedUpdate and the clock until StartGame sets it back to
    // 1.
    Time.timeScale = 0;
    _ScreenWidth = Screen.width / 2;
    _ShouldUpdate = false;
    _ShouldUpdateAI = false;
	}
  
  void OnDisable() {
  }
  
  /// <summary>
  /// Single-player AI for the visitor striker; it loops while the GameObject is active and idles
  /// one frame at a time while either update flag is false.
  /// </summary>
  IEnumerator UpdateAI() {            
    while (gameObject.active) {
      if (!_ShouldUpdate || !_ShouldUpdateAI) {
        yield return null;
      }
      else if (_PuckRigidbody.velocity.z > 10f + _AIDifficulty || 
               _PuckTransform.position.z < -1) {
        // Defends when the puck moves toward the visitor end faster than 10 + difficulty (11 on
        // easy, 13 on hard) or sits at z below -1; the striker heads for where the puck's path
        // meets the defense layer, or else back to z 30 in line with the puck.
        float power = 10f * _AIDifficulty;
        float waitTime = 0.1f;
        RaycastHit hit;        
        if (Physics.Raycast(_PuckTransform.position, _PuckRigidbody.velocity, out hit, 100, _VisitorDefenseLayer)) {          
          Vector3 pos = hit.point;
          Vector3 dir = pos - _StrikerVisitorTransform.position;
          // The direction is not normalized, so speed grows with distance: a target 10 units away
          // at difficulty 2 gives speed 20.
          _StrikerVisitorRigidbody.velocity = dir * _AIDifficulty;
          yield return new WaitForSeconds(waitTime);
        }
        else {
          Vector3 pos = new Vector3(_PuckTransform.position.x, 0, 30);
          Vector3 dir = pos - _StrikerVisitorTransform.position;
          _StrikerVisitorRigidbody.velocity = dir * _AIDifficulty;
          yield return new WaitForSeconds(waitTime);
        }
      }
      else {
        // Otherwise it attacks at a fixed speed of 50 + 25 * difficulty (75, 100 or 125) and
        // re-aims every 0.05 seconds.
        float power = 50f + 25f * _AIDifficulty;
        float waitTime = 0.05f;      
        Vector3 pos;
        // If the puck is within 2 units of the striker's z or beyond it toward the visitor end,
        // the AI aims 5 units past the puck to get behind it; if the puck is near a side (x beyond
        // 5 either way), it aims 3 units further toward that side so the striker meets the puck
        // from the outside.
        if (_StrikerVisitorTransform.position.z - 2 < _PuckTransform.position.z) {
          pos = _PuckTransform.position + new Vector3(Random.Range(-0.5f, 0.5f), 0, 5);
        }
        else if (_PuckTransform.position.x < -5) {
          pos = _PuckTransform.position + new Vector3(-3, 0, 0);
        }
        else if (_PuckTransform.position.x > 5) {
          pos = _PuckTransform.position + new Vector3(3, 0, 0);
        }
        else {
          pos = _PuckTransform.position;
        }
        Vector3 dir = pos - _StrikerVisitorTransform.position;
        dir.Normalize();       
        _StrikerVisitorRigidbody.velocity = dir * power;
        yield return new WaitForSeconds(waitTime);
      } 
      yield return null;
    } 
  }	
	
	// Update is called once per frame
	void FixedUpdate () {
    // Touches become striker velocities by raycasting each touch onto _FloorLayer.
    if (!_ShouldUpdate)
      return;
    if (!_IsSinglePlayer) {
      if (Input.touchCount > 0) {              
        foreach (Touch touch in Input.touches) {
          if (touch.phase == TouchPhase.Began) {
            // The screen is split by half of Screen.height compared against the touch's y, so a new
            // touch is assigned to the visitor or the home striker by which half it starts in, and
            // the other side lets go of that finger.
            if (touch.position.y > Screen.height / 2) {
              _VisitorTouch = touch;
              if (_HomeTouch.fingerId == touch.fingerId) _HomeTouch.fingerId = -1;
            }
            else {
              _HomeTouch = touch;
              if (_VisitorTouch.fingerId == touch.fingerId) _VisitorTouch.fingerId = -1;
            }
          }
          else if (touch.phase == TouchPhase.Moved) {
            // A moved touch steers the striker that owns its finger at 30 times the offset to the
            // floor point, so 2 units away gives speed 60, easing as the striker closes in; a
            // finger held still leaves the last velocity in place.
            if (_HomeTouch.fingerId == touch.fingerId) {
              Ray ray = Camera.mainCamera.ScreenPointToRay(touch.position);
              RaycastHit hit;
              if (Physics.Raycast(ray, out hit, 100, _FloorLayer)) {
                Vector3 dir = hit.point - _StrikerHomeTransform.position;
                _StrikerHomeRigidbody.velocity = dir * 30;
              }
              else {
                _StrikerHomeRigidbody.velocity = Vector3.zero;
              }
            }
            else if (_VisitorTouch.fingerId == touch.fingerId) {
              Ray ray = Camera.mainCamera.ScreenPointToRay(touch.position);
              RaycastHit hit;
              if (Physics.Raycast(ray, out hit, 100, _FloorLayer)) {
                Vector3 dir = hit.point - _StrikerVisitorTransform.position;
                _StrikerVisitorRigidbody.velocity = dir * 30;
              }
              else {
                _StrikerVisitorRigidbody.velocity = Vector3.zero;
              }
            }
          }
        }                                        
      }
      else {
        // With no touches at all, both strikers stop.
        _StrikerHomeRigidbody.velocity = Vector3.zero;
        _StrikerVisitorRigidbody.velocity = Vector3.zero;
      }
    }
    else {      
      // Single player follows only the first touch, without checking its phase, at a gain of 100
      // instead of 30.
      if (Input.touchCount > 0) {              
          Touch touch = Input.touches[0];
          Ray ray = Camera.mainCamera.ScreenPointToRay(touch.position);
          RaycastHit hit;
          if (Physics.Raycast(ray, out hit, 100, _FloorLayer)) {
            Vector3 dir = hit.point - _StrikerHomeTransform.position;
            _StrikerHomeRigidbody.velocity = dir * 100;
          }
          else {
            _StrikerHomeRigidbody.velocity = Vector3.zero;
          }
      }
      else {
        _StrikerHomeRigidbody.velocity = Vector3.zero;
      }
    }
  }
  
  void SinglePlayerEasy() {
    _AIDifficulty = 1;
    StartCoroutine(StartGame(true));
  }
  void SinglePlayerMedium() {
    _AIDifficulty = 2;
    StartCoroutine(StartGame(true));
  }
  void SinglePlayerHard() {
    _AIDifficulty = 3;
    StartCoroutine(StartGame(true));
  }
  
  /// <summary>
  /// Resets the score, positions and velocities, then runs a four-second 3-2-1-GO countdown before
  /// enabling play and setting the clock to 180 seconds.
  /// </summary>
  IEnumerator StartGame(bool isSinglePlayer) {
    _ScoreController.ResetScore();
    _ShouldUpdate = false;
    _ShouldUpdateAI = false;
    // WaitForSeconds counts scaled time, so at a time scale of 0 the countdown below would never
    // finish.
    Time.timeScale = 1;        
    // A match started from the pause menu stops the AI of the match it replaces.
    StopCoroutine("UpdateAI");
    if (isSinglePlayer) {
      _IsSinglePlayer = true;
      // The AI is started by name so that StopCoroutine("UpdateAI") here and in GameOver can stop
      // it.
      StartCoroutine("UpdateAI");
    }
    else {
      _IsSinglePlayer = false;
    }
    
    // Home starts at negative z and visitor at positive z, matching the AI's retreat point at z
    // 30.
    _StrikerHomeTransform.position = new Vector3(0, 24, -20);
    _StrikerHomeRigidbody.velocity = Vector3.zero;
    _StrikerVisitorTransform.position = new Vector3(0, 24, 20);
    _StrikerVisitorRigidbody.velocity = Vector3.zero;
    _PuckTransform.position = _StartPosition.position;
    _PuckRigidbody.velocity = Vector3.zero;
    
    _3UIButton.Hide(false);
    yield return new WaitForSeconds(1);
    _3UIButton.Hide(true);
    _2UIButton.Hide(false);
    yield return new WaitForSeconds(1);
    _2UIButton.Hide(true);
    _1UIButton.Hide(false);
    yield return new WaitForSeconds(1);
    _1UIButton.Hide(true);
    _GoUIButton.Hide(false);
    yield return new WaitForSeconds(1);
    _GoUIButton.Hide(true);
        
    // This clears any time left from a previous match; the digits refresh on the clock's next
    // Update.
    _ClockController._Time = 180;
    _ShouldUpdate = true;
    _ShouldUpdateAI = true;
    yield return null;
  }
  
  void Multiplayer() {
    StartCoroutine(StartGame(false));
  }
  
  void SoundOn() {
    //Audio on
    _SoundOn.SetColor(new Color(0, 0, 1, 1));
    _SoundOff.SetColor(new Color(1, 1, 1, 1));
    // AudioListener.volume is global, so this mutes or restores every sound.
    AudioListener.volume = 1;
  }
  
  void SoundOff() {
    //Audio off
    _SoundOn.SetColor(new Color(1, 1, 1, 1));
    _SoundOff.SetColor(new Color(1, 0, 0, 1));
    AudioListener.volume = 0;
  }
  
  void Scores() {
  }
  
  void BuyFullVersion() {
  }
  
  void Menu() {
    // A time scale of 0 also stops FixedUpdate, the clock and any WaitForSeconds; Continue
    // restores it to 1.
    Time.timeScale = 0;
    _ContinueUIBtnChangePanel.Hide(false);
  }
  
  void Continue() {
    Time.timeScale = 1;
  }
  
  /// <summary>
  /// Called by ClockController when time runs out: it freezes time, shows an alert comparing the
  /// home and visitor scores, brings in the main panel and stops the AI.
  /// </summary>
  public void GameOver() {    
    Time.timeScale = 0;
    if (_ScoreController._HomeScore > _ScoreController._VisitorScore) {
      EtceteraAndroid.showAlert("PLAYER WINS", "FINAL SCORE " + _ScoreController._HomeScore + " - " + _ScoreController._VisitorScore, "OK");
    }
    else if (_ScoreController._HomeScore < _ScoreController._VisitorScore) {
      EtceteraAndroid.showAlert("PLAYER LOSES", "FINAL SCORE " + _ScoreController._HomeScore + " - " + _ScoreController._VisitorScore, "OK");
    }
    else {
      EtceteraAndroid.showAlert("TIE GAME", "FINAL SCORE " + _ScoreController._HomeScore + " - " + _ScoreController._VisitorScore, "OK");
    }
    _UIPanelManager.BringIn(_MainPanel);
    StopCoroutine("UpdateAI");
    // Clearing this makes ClockController.Update return early, so GameOver is not called again
    // every frame.
    _ShouldUpdate = false;
  }
  
  /// <summary>
  /// GoalController passes the same flag it gives ScoreController.Goal, where true counts a home
  /// goal.
  /// </summary>
  public void Goal(bool team) {
    StartCoroutine(GoalCoroutine(team));
  }
  
  /// <summary>
  /// Puts the visitor striker back at its spot and, after a home goal, holds the AI for one second
  /// of scaled time.
  /// </summary>
  IEnumerator GoalCoroutine(bool team) {        
    _StrikerVisitorTransform.position = _VisitorPosition.position;
    _StrikerVisitorRigidbody.velocity = Vector3.zero;        
    if (team) {
      _ShouldUpdateAI = false;
      yield return new WaitForSeconds(1);
      _ShouldUpdateAI = true;
    }
    else {
      yield return null;
    }
  }
}
