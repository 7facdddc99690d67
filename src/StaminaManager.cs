using System;
using UnityEngine;

public class StaminaManager : MonoBehaviour
{
	private const int _maxStaminaNum = 5;
	// スタミナ1回復にかかる秒数（30分）
	private const int _recoverSec = 1800;
	private const string _checkTimeKey = "lastStaminaCheckTime";

	private DataManager _dataManager;

	void Start()
	{
		UpdateStaminaFunc();
	}

	public int GetStaminaNumFunc()
	{
		UpdateStaminaFunc();
		return _dataManager.GetStaminaCntNumFunc();
	}

	/// <summary>
	/// スタミナを1消費
	/// </summary>
	public void ConsumeStaminaFunc()
	{
		_dataManager.SetStaminaCntNumFunc(Mathf.Max(0, GetStaminaNumFunc() - 1));
	}

	/// <summary>
	/// 前回チェックからの経過時間分スタミナを回復
	/// </summary>
	private void UpdateStaminaFunc()
	{
		if (!_dataManager)
		{
			_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}
		int num = _dataManager.GetStaminaCntNumFunc();
		DateTime now = DateTime.Now;
		// 満タンの間は時間を貯めない
		if (num >= _maxStaminaNum)
		{
			_dataManager.SetCheckDateTimeFunc(_checkTimeKey, now);
			return;
		}
		DateTime lastTime = _dataManager.GetCheckDateTimeFunc(_checkTimeKey);
		long addNum = (now - lastTime).Ticks / TimeSpan.TicksPerSecond / _recoverSec;
		if (addNum <= 0)
		{
			return;
		}
		num = (int)Math.Min(_maxStaminaNum, num + addNum);
		_dataManager.SetStaminaCntNumFunc(num);
		_dataManager.SetCheckDateTimeFunc(_checkTimeKey, num >= _maxStaminaNum ? now : lastTime.AddSeconds(addNum * _recoverSec));
	}
}
