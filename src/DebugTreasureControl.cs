/*
 * Debug buttons that step the saved "TreasureBoxNum" count by one and reset the last treasure box
 * check time. The DataManager object is waited for once per frame before the count is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class DebugTreasureControl : MonoBehaviour
{
	[SerializeField]
	Button _btnPlus1;
	[SerializeField]
	Button _btnMinus1;
	[SerializeField]
	Button _btnReset;

	[SerializeField]
	Text _textTreasureNum;

	DataManager _dataManager;
	// Use this for initialization
	void Start()
	{
		_btnPlus1.onClick.AddListener(() => { AddTreasureFunc(1); });
		_btnMinus1.onClick.AddListener(() => { AddTreasureFunc(-1); });
		// Sets the check time to DateTime.MinValue, the earliest possible date; the label is not
		// refreshed.
		_btnReset.onClick.AddListener(() => { _dataManager.SetCheckDateTimeFunc("lastTreasureBoxCheckTime", DateTime.MinValue); });

		StartCoroutine(InitFunc());
	}

	IEnumerator InitFunc()
	{
		//マネージャーを取得（DontDestroyにあるもの
		GameObject dataManagerGO = GameObject.Find("DataManager");

		while (!dataManagerGO)
		{
			yield return null;
			dataManagerGO = GameObject.Find("DataManager");
		}

		//マネージャーを取得（DontDestroyにあるもの）
		_dataManager = dataManagerGO.GetComponent<DataManager>();

		//表示
		_textTreasureNum.text = "treasureNum : " + _dataManager.GetCntNumFunc("TreasureBoxNum");
	}

	/// <summary>
	/// Clamped to 0–2 after adding, so 2 plus 1 stays 2 and 0 minus 1 stays 0. The label shows the
	/// value read back after saving.
	/// </summary>
	void AddTreasureFunc(int addNum)
	{
		int tmpNum = _dataManager.GetCntNumFunc("TreasureBoxNum");

		tmpNum += addNum;

		if (tmpNum > 2)
		{
			tmpNum = 2;
		}
		if (tmpNum < 0)
		{
			tmpNum = 0;
		}

		_dataManager.SetCntNumFunc("TreasureBoxNum", tmpNum);

		//表示
		_textTreasureNum.text = "treasureNum : " + _dataManager.GetCntNumFunc("TreasureBoxNum");

		Debug.Log("treasureNum" + _dataManager.GetCntNumFunc("TreasureBoxNum"));
	}
}
