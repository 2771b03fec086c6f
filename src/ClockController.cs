/*
 * Counts a match down on three digit materials (minutes, tens of seconds, ones of seconds); Update
 * only ticks while GameController allows play and calls GameController.GameOver when time runs
 * out.
 */
using UnityEngine;

public class ClockController : MonoBehaviour {
  public Material[] _DigitMaterials;
  public Texture[] _DigitTextures;  
  
  public float _Time;  
  
	// Use this for initialization
	void Start () {
	  _Time = 180;      
    int minutes = (int)_Time / 60;
    float seconds = _Time % 60;
    float seconds1 = seconds % 10;
    seconds -= seconds1;
    seconds /= 10;
    _DigitMaterials[1].SetTexture("_MainTex", _DigitTextures[minutes]);
    _DigitMaterials[2].SetTexture("_MainTex", _DigitTextures[(int)seconds]);
    _DigitMaterials[3].SetTexture("_MainTex", _DigitTextures[(int)seconds1]);
	}	
	
	// Update is called once per frame
	void Update () {
    if (!GameController.Instance._ShouldUpdate)
      return;
	  _Time -= Time.deltaTime;
    // Returning here keeps a zero or negative time out of the digit lookup below.
    if (_Time <= 0) {
      GameController.Instance.GameOver();
      return;
    }
    // The cast binds before the division, so 74 seconds gives minutes 1, seconds 14 and seconds1
    // 4, then (14 - 4) / 10 = 1, showing 1:14.
    int minutes = (int)_Time / 60;
    float seconds = _Time % 60;
    float seconds1 = seconds % 10;
    seconds -= seconds1;
    seconds /= 10;
    _DigitMaterials[1].SetTexture("_MainTex", _DigitTextures[minutes]);
    _DigitMaterials[2].SetTexture("_MainTex", _DigitTextures[(int)seconds]);
    _DigitMaterials[3].SetTexture("_MainTex", _DigitTextures[(int)seconds1]);
	}
}
