/*
 * Picks and tracks one daily challenge question. The day's record is a saved "date,qID,isClear"
 * text, and when its date is not today a new question is chosen from levels 1 to 4. The choice
 * prefers questions picked the fewest times, according to a saved "qID:count" list.
 * StartDailyChallengeFunc sets StatusManager from the chosen ID and loads the Game scene, unless
 * today's question is already cleared. ClearDailyChallengeFunc marks the question cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class DailyChallengeManager : MonoBehaviour
{
	// "date,qID,isClear" クイズが更新された日が今日。クリアしたか否か。
	private const string _dailyChallengeQIDEveryDayES2FileName = "GameData/DailyChallenge/DailyChallengeQIDEveryDayData.es";
	// "qID:選ばれた回数,..."
	private const string _dailyChallengeQIDCntES2FileName = "GameData/DailyChallenge/DailyChallengeQIDCntData.es";
	private const int _rewardCoinNum = 10;

	/// <summary>
	/// 今日の問題。"qID,isClear"、日が変わったら新しく選んで "qID"
	/// </summary>
	public string GetDailyQuestionFunc()
	{
		// Dates are compared as text, so the stored value must come from this same ToString call.
		string dateToday = DateTime.Today.ToString();
		if (ES2.Exists(_dailyChallengeQIDEveryDayES2FileName))
		{
			string[] arr = ES2.Load<string>(_dailyChallengeQIDEveryDayES2FileName).Split(',');
			if (arr[0] == dateToday)
			{
				// On the same day, returns the stored ID and clear flag, such as "id30002,False".
				return arr[1] + "," + arr[2];
			}
		}
		string qID = SelectQuestionFunc();
		ES2.Save(dateToday + "," + qID + "," + false, _dailyChallengeQIDEveryDayES2FileName);
		// A question chosen just now is returned as the ID alone, without the flag.
		return qID;
	}

	/// <summary>
	/// 今日の問題をクリア済みにしてからコールバック
	/// </summary>
	public void ClearDailyChallengeFunc(Action callback)
	{
		string qID = GetDailyQuestionFunc().Split(',')[0];
		// Rewrites today's record with the flag set to true.
		ES2.Save(DateTime.Today.ToString() + "," + qID + "," + true, _dailyChallengeQIDEveryDayES2FileName);
		callback();
	}

	/// <summary>
	/// 今日の問題をデイリーチャレンジとして始める（今日クリア済みなら何もしない）
	/// </summary>
	public void StartDailyChallengeFunc()
	{
		string[] arr = GetDailyQuestionFunc().Split(',');
		// A single field means the question was chosen just now and so is not yet cleared.
		if (arr.Length > 1 && Convert.ToBoolean(arr[1]))
		{
			return;
		}
		// id30002 はレベル3の30002。問題名・難易度・目標タイムは BtnQuestion と同じ
		StatusManager.SelectQuestion = Convert.ToInt32(arr[0].Replace("id", string.Empty));
		// Example: "id30002" becomes 30002, and 30002 / 10000 gives level 3.
		StatusManager.SelectLevel = StatusManager.SelectQuestion / 10000;
		StatusManager statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		foreach (var questionData in statusManager.QuestionDataListsArr[StatusManager.SelectLevel - 1])
		{
			if (questionData.QId == arr[0])
			{
				StatusManager.SelectQuestionName = questionData.QName;
				StatusManager.SelectQuestionLvNum = Convert.ToInt32(questionData.QLv);
			}
		}
		statusManager.GetTargetTimeFunc(StatusManager.SelectLevel, StatusManager.SelectQuestionLvNum, StatusManager.SelectQuestion);

		GameStatusManager.IsDailyChallenge = true;
		StatusManager.OldSceneName = StatusManager.NowSceneName;
		StatusManager.NowSceneName = "Game";
		SceneManager.LoadScene(StatusManager.NowSceneName);
	}

	public int GetRewardCoinNumFunc()
	{
		return _rewardCoinNum;
	}

	/// <summary>
	/// 選ばれた回数が一番少ない問題からランダムに選ぶ（ビッグモードは除く）
	/// </summary>
	private string SelectQuestionFunc()
	{
		Dictionary<string, int> cntDic = new Dictionary<string, int>();
		if (ES2.Exists(_dailyChallengeQIDCntES2FileName))
		{
			foreach (string str in ES2.Load<string>(_dailyChallengeQIDCntES2FileName).Split(','))
			{
				string[] arr = str.Split(':');
				cntDic[arr[0]] = Convert.ToInt32(arr[1]);
			}
		}

		StatusManager statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		List<string> qIDList = new List<string>();
		int minCnt = int.MaxValue;
		// Only levels 1 to 4 are offered; level 5 lists are skipped.
		for (int lv = 0; lv < 4; lv++)
		{
			foreach (var questionData in statusManager.QuestionDataListsArr[lv])
			{
				int cnt;
				// A question never picked counts as 0.
				cntDic.TryGetValue(questionData.QId, out cnt);
				// Example: counts A:1, B:0 and C:0 leave the list [B, C] with minCnt 0.
				if (cnt < minCnt)
				{
					minCnt = cnt;
					qIDList.Clear();
				}
				if (cnt == minCnt)
				{
					qIDList.Add(questionData.QId);
				}
			}
		}

		// Random.Range with ints excludes the upper bound, so any list index can be chosen.
		string qID = qIDList[Random.Range(0, qIDList.Count)];
		// The chosen question's count goes up by one before all counts are saved back.
		cntDic[qID] = minCnt + 1;
		List<string> saveList = new List<string>();
		foreach (var pair in cntDic)
		{
			saveList.Add(pair.Key + ":" + pair.Value);
		}
		ES2.Save(string.Join(",", saveList.ToArray()), _dailyChallengeQIDCntES2FileName);
		return qID;
	}
}
