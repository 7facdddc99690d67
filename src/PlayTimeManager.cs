/*
 * Shows GameStatusManager's play time as mm:ss every frame once that object has been found.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayTimeManager : MonoBehaviour {

	[SerializeField]
	private Text _textPlayTime;

	private GameStatusManager _gameStatusManager;

	void Start () {
		_gameStatusManager = GameObject.Find("GameStatusManager").GetComponent<GameStatusManager>();
	}

	void Update () {
		if(_gameStatusManager){
			_textPlayTime.text = ConvertTimeToStrFunc(_gameStatusManager.PlayTime);
		}
	}

	/// <summary>
	/// Drops fractions first, so 125.9 shows as 02:05. Minutes are not capped, so 6000 s shows as
	/// 100:00.
	/// </summary>
	private string ConvertTimeToStrFunc(float playTime){
		playTime = (int)Mathf.Floor( playTime );
		float min = Mathf.Floor(playTime / 60);
		float sec = Mathf.Floor( playTime % 60 );
		string playTimeStr = min.ToString().PadLeft(2,'0') +":" + sec.ToString().PadLeft(2,'0');
		return playTimeStr;
	}
}
