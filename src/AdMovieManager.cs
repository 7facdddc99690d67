/*
 * Plays a rewarded video ad and, only when the callback reports it was watched to the end, adds
 * one stamina capped at five.
 */
using UnityEngine;

public class AdMovieManager : MonoBehaviour
{
	private const int _maxStaminaNum = 5;

	/// <summary>
	/// 動画広告を表示。最後まで見たらスタミナ1回復
	/// </summary>
	public void ShowAdMovieFunc()
	{
		AdStub.ShowRewarded((isRewarded) => {
			if (!isRewarded)
			{
				return;
			}
			DataManager dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
			// Example: 4 becomes 5, while 5 stays 5 because of the cap.
			dataManager.SetStaminaCntNumFunc(Mathf.Min(_maxStaminaNum, dataManager.GetStaminaCntNumFunc() + 1));
		});
	}
}
