/*
 * Keeps the home and visitor goal counts and shows each as two digits on four materials: 0 and 1
 * are the home tens and ones, 2 and 3 the visitor tens and ones.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour {
  public Material[] _DigitMaterials;
  public Texture[] _DigitTextures;
  
  public int _HomeScore;
  public int _VisitorScore;

	// Use this for initialization
	void Start () {
	  ResetScore();
	}
  
  /// <summary>
  /// Called from Start and from GameController.StartGame before each match.
  /// </summary>
  public void ResetScore() {
    _HomeScore = 0;
    _VisitorScore = 0;
    _DigitMaterials[0].SetTexture("_MainTex", _DigitTextures[0]);
    _DigitMaterials[1].SetTexture("_MainTex", _DigitTextures[0]);
    _DigitMaterials[2].SetTexture("_MainTex", _DigitTextures[0]);
    _DigitMaterials[3].SetTexture("_MainTex", _DigitTextures[0]);
  }
  
  /// <summary>
  /// True counts a home goal. Below 10 only the ones digit changes, because ResetScore left the
  /// tens at 0; from 10 up both digits are set, so 12 gives front 1 and back 2.
  /// </summary>
  public void Goal(bool home) {
    if (home) {
      ++_HomeScore;
      if (_HomeScore >= 10) {
        int front = _HomeScore / 10;
        int back = _HomeScore % 10;
        _DigitMaterials[0].SetTexture("_MainTex", _DigitTextures[front]);
        _DigitMaterials[1].SetTexture("_MainTex", _DigitTextures[back]);
      }
      else { 
        _DigitMaterials[1].SetTexture("_MainTex", _DigitTextures[_HomeScore]);
      }
    }
    else {
      ++_VisitorScore;
      if (_VisitorScore >= 10) {
        int front = _VisitorScore / 10;
        int back = _VisitorScore % 10;
        _DigitMaterials[2].SetTexture("_MainTex", _DigitTextures[front]);
        _DigitMaterials[3].SetTexture("_MainTex", _DigitTextures[back]);
      }
      else { 
        _DigitMaterials[3].SetTexture("_MainTex", _DigitTextures[_VisitorScore]);
      }
    }
  }
  
}
