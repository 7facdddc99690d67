/*
 * Debug panel for the daily challenge that shows today's question ID and clear flag. It can force
 * that flag to true or false, and can delete the saved daily-question or selection-count files. At
 * Start it waits for QuestionLoadManager to appear and finish loading before it queries
 * DailyChallengeManager. Forcing the flag writes the ES2 file directly, then reads the result back
 * through DailyChallengeManager for display.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DebugDailyChallengeControl : MonoBehaviour {
	[SerializeField] private Button _btnTrue;
	[SerializeField] private Button _btnFalse;
	[SerializeField] private Button _btnResetTodayQID;
	[SerializeField] private Button _btnResetSelectCnt;
	[SerializeField] private Text _textIsClear;
	
	private DailyChallengeManager _dailyChallengeManager;
	private QuestionLoadManager	_questionLoadManager;

	private const string _dailyChallengeQIDEveryDayES2FileName = "GameData/DailyChallenge/DailyChallengeQIDEveryDayData.es"; // クイズが更新された日が今日。クリアしたか否か。
	/// <summary>
	/// This file is only deleted by the reset-count button; this class never reads it.
	/// </summary>
	private const string _dailyChallengeQIDCntES2FileName = "GameData/DailyChallenge/DailyChallengeQIDCntData.es";
	
	public DebugDailyChallengeControl() {
	}
	
	// Use this for initialization
	void Start () {
		_btnTrue.onClick.AddListener(()=> {
			SetIsClearFunc(true);
		});
		_btnFalse.onClick.AddListener(()=> {
			SetIsClearFunc(false);
		});
		_btnResetTodayQID.onClick.AddListener(()=> {
			ResetTodayQStateFunc();
		});
		_btnResetSelectCnt.onClick.AddListener(()=> {
			ResetSelectQCntFunc();
		});
			
		StartCoroutine(InitFunc());
	}
	
	/// <summary>
	/// Polls once per frame, first until the QuestionLoadManager object exists and then until
	/// IsLoaded is true. It never times out.
	/// </summary>
	private IEnumerator InitFunc() {
		GameObject questionLoadManagerGO = GameObject.Find("QuestionLoadManager");
		while(!questionLoadManagerGO) {
			yield return null;
			questionLoadManagerGO = GameObject.Find("QuestionLoadManager");
		}
		
		_questionLoadManager = GameObject.Find("QuestionLoadManager").GetComponent<QuestionLoadManager>();
		while(!_questionLoadManager.IsLoaded) {
			yield return null;
		}

		_dailyChallengeManager = GameObject.Find("DailyChallengeManager").GetComponent<DailyChallengeManager>();

		string qIDAndIsClearStr = _dailyChallengeManager.GetDailyQuestionFunc();
		string qID = qIDAndIsClearStr;
		bool isCleared = false;
		// The result is parsed as qID,flag: 12,True gives qID 12 and cleared true. A string
		// without a comma is taken whole as the qID, with cleared false.
		if(qIDAndIsClearStr.Contains(",") == true) {
			string[] qIDAndIsClearArr = qIDAndIsClearStr.Split(',');
			qID = qIDAndIsClearArr[0];
			isCleared = qIDAndIsClearArr[1].ToLower() == "true";
		}
		_textIsClear.text = "qID : " + qID + "\nisClear : " + isCleared;
	}

	private void SetIsClearFunc(bool isClear) {
		// Unlike InitFunc, this doesn't wait for question loading; it finds DailyChallengeManager
		// again on each click.
		_dailyChallengeManager = GameObject.Find("DailyChallengeManager").GetComponent<DailyChallengeManager>();

		string qIDAndIsClearStr = _dailyChallengeManager.GetDailyQuestionFunc();
		string qID = qIDAndIsClearStr;
		bool isCleared = false;
		if(qIDAndIsClearStr.Contains(",") == true) {
			string[] qIDAndIsClearArr = qIDAndIsClearStr.Split(',');
			qID = qIDAndIsClearArr[0];
		}
		
        // AddDays(0) leaves today's date unchanged. ToString uses the current culture's format, so
        // the saved date text depends on the locale.
        string dateToday = System.DateTime.Today.AddDays(0).ToString();

		// Saved as date,qID,flag. The bool becomes True or False, which the parse below
		// lower-cases before comparing.
		string saveQIDEveryDayStr = dateToday + "," + qID + "," + isClear;
		Debug.Log("saveQIDEveryDayStr : " + saveQIDEveryDayStr);
		
		ES2.Save(saveQIDEveryDayStr, _dailyChallengeQIDEveryDayES2FileName);
		Debug.Log("ES2.Load<string>(dailyChallengeQIDCntES2FileName) : " + ES2.Load<string>(_dailyChallengeQIDEveryDayES2FileName));

		// Reads back through DailyChallengeManager so the label shows how the manager interprets
		// the newly written file.
		qIDAndIsClearStr = _dailyChallengeManager.GetDailyQuestionFunc();
		qID = qIDAndIsClearStr;
		Debug.Log("qIDAndIsClearStr : " + qIDAndIsClearStr);
		isCleared = false;
		if(qIDAndIsClearStr.Contains(",") == true) {
			string[] qIDAndIsClearArr = qIDAndIsClearStr.Split(',');
			qID = qIDAndIsClearArr[0];
			isCleared = qIDAndIsClearArr[1].ToLower() == "true";
		}
		_textIsClear.text = "qID : " + qID + "\nisClear : " + isCleared;
	}
	
	private void ResetTodayQStateFunc() {
		// Deleting the file clears today's stored question state; the label only confirms the
		// action.
		ES2.Delete(_dailyChallengeQIDEveryDayES2FileName);

		_textIsClear.text = "today QID reset.";
	}
	
	private void ResetSelectQCntFunc() {
		ES2.Delete(_dailyChallengeQIDCntES2FileName);
		
		_textIsClear.text = "select QID cnt reset.";
	}
}
