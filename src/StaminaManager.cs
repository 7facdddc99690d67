/*
 * Keeps up to 5 stamina and refills one every 30 minutes through DataManager.RecoverByTimeFunc.
 * Every read or spend first applies the elapsed refill time and saves the result.
 */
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
		// Goes through GetStaminaNumFunc so pending refills count before one is taken; at 0 the
		// value stays 0.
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
		_dataManager.SetStaminaCntNumFunc(_dataManager.RecoverByTimeFunc(_dataManager.GetStaminaCntNumFunc(), _maxStaminaNum, _recoverSec, _checkTimeKey));
	}
}
