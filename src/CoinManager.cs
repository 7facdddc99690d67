/*
 * Keeps the coin total in DataManager under the key CoinNum; adding reads the current total and
 * writes back the sum, so a negative amount spends coins.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour
{
	private DataManager _dataManager;

	/// <summary>
	/// コインを加算（マイナスで消費）
	/// </summary>
	public void AddCoinFunc(int addNum)
	{
		GetDataManagerFunc().SetCntNumFunc("CoinNum", GetTotalCoinNumFunc() + addNum);
	}

	/// <summary>
	/// 総所持コイン
	/// </summary>
	public int GetTotalCoinNumFunc()
	{
		return GetDataManagerFunc().GetCntNumFunc("CoinNum");
	}

	private DataManager GetDataManagerFunc()
	{
		// Looked up on first use and then cached.
		if (!_dataManager)
		{
			_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}
		return _dataManager;
	}
}
