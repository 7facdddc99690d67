/*
 * Keeps the diamond balance as the saved counter DiaNum, read and rewritten through DataManager on
 * every call. Spending is a negative add, stored as is, so callers check the balance first.
 */
using UnityEngine;

public class DiaManager : MonoBehaviour
{
	private DataManager _dataManager;

	/// <summary>
	/// ダイヤを加算（マイナスで消費）
	/// </summary>
	public void AddDiaFunc(int addNum)
	{
		GetDataManagerFunc().SetCntNumFunc("DiaNum", GetTotalDiaNumFunc() + addNum);
	}

	/// <summary>
	/// 総所持ダイヤ
	/// </summary>
	public int GetTotalDiaNumFunc()
	{
		return GetDataManagerFunc().GetCntNumFunc("DiaNum");
	}

	private DataManager GetDataManagerFunc()
	{
		if (!_dataManager)
		{
			_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}
		return _dataManager;
	}
}
