/*
 * Debug buttons that step the saved stamina count by one and reset the last stamina check time.
 * The DataManager object is waited for once per frame before the count is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class DebugStaminaControl : MonoBehaviour
{
	[SerializeField]
	Button _btnPlus1;
	[SerializeField]
	Button _btnMinus1;
	[SerializeField]
	Button _btnReset;

	[SerializeField]
	Text _textStaminaNum;

	DataManager _dataManager;
	// Use this for initialization
	void Start()
	{
		_btnPlus1.onClick.AddListener(() => { AddStaminaFunc(1); });
		_btnMinus1.onClick.AddListener(() => { AddStaminaFunc(-1); });
		// Sets the check time to DateTime.MinValue, the earliest possible date; the label is not
		// refreshed.
		_btnReset.onClick.AddListener(() => { _dataManager.SetCheckDateTimeFunc("lastStaminaCheckTime", DateTime.MinValue); });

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
		_textStaminaNum.text = "staminaNum : " + _dataManager.GetStaminaCntNumFunc();
	}

	/// <summary>
	/// Clamped to 0–5 after adding, so 5 plus 1 stays 5 and 0 minus 1 stays 0. The label shows the
	/// value read back after saving.
	/// </summary>
	void AddStaminaFunc(int addNum)
	{
		int tmpNum = _dataManager.GetStaminaCntNumFunc();

		tmpNum += addNum;

		if (tmpNum > 5)
		{
			tmpNum = 5;
		}
		if (tmpNum < 0)
		{
			tmpNum = 0;
		}

		_dataManager.SetStaminaCntNumFunc(tmpNum);

		//表示
		_textStaminaNum.text = "staminaNum : " + _dataManager.GetStaminaCntNumFunc();

		Debug.Log("staminaNum" + _dataManager.GetStaminaCntNumFunc());
	}
}
