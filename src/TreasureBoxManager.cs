/*
 * Grants up to 2 treasure boxes, one per hour, through DataManager.RecoverByTimeFunc, and applies
 * elapsed time before every read or spend.
 */
using System;
using UnityEngine;

public class TreasureBoxManager : MonoBehaviour
{
	private const int _maxTreasureBoxNum = 2;
	// 宝箱1個が届くまでの秒数（1時間）
	private const int _recoverSec = 3600;
	private const string _numKey = "TreasureBoxNum";
	private const string _checkTimeKey = "lastTreasureBoxCheckTime";

	private DataManager _dataManager;

	void Start()
	{
		UpdateTreasureBoxFunc();
	}

	/// <summary>
	/// 宝箱を消費
	/// </summary>
	public void ConsumeTreasureBoxFunc(int num)
	{
		UpdateTreasureBoxFunc();
		_dataManager.SetCntNumFunc(_numKey, Mathf.Max(0, _dataManager.GetCntNumFunc(_numKey) - num));
	}

	/// <summary>
	/// 次の宝箱までの残り時間 "mm:ss"
	/// </summary>
	public string GetRemainSecStrFunc()
	{
		UpdateTreasureBoxFunc();
		if (_dataManager.GetCntNumFunc(_numKey) >= _maxTreasureBoxNum)
		{
			return "00:00";
		}
		// Counts from the saved check time, which after an update is the start of the current
		// hour. For example, check 10:00 and now 10:45:30 give 3600 - 2730 = 870, shown as 14:30.
		// While full, that time keeps resetting to now, so after spending from full the next hour
		// starts at the spend.
		int remainSec = _recoverSec - (int)(DateTime.Now - _dataManager.GetCheckDateTimeFunc(_checkTimeKey)).TotalSeconds;
		return (remainSec / 60).ToString("00") + ":" + (remainSec % 60).ToString("00");
	}

	/// <summary>
	/// 前回チェックからの経過時間分宝箱を追加
	/// </summary>
	private void UpdateTreasureBoxFunc()
	{
		if (!_dataManager)
		{
			_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}
		_dataManager.SetCntNumFunc(_numKey, _dataManager.RecoverByTimeFunc(_dataManager.GetCntNumFunc(_numKey), _maxTreasureBoxNum, _recoverSec, _checkTimeKey));
	}
}
