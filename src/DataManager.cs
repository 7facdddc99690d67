/*
 * Keeps every saved value as its own ES2 file under GameData/, with a getter and a setter for each
 * value. Getters return the given default while the file is missing, so nothing is written before
 * a setter runs. GetQPathFunc places the per-question files and folds the different spellings of
 * one ID into one folder. RecoverByTimeFunc turns elapsed real time into refills for counters such
 * as stamina and treasure boxes, and keeps its clock in a saved DateTime.
 */
using System;
using UnityEngine;

/// <summary>
/// セーブデータ（ES2、GameData/以下）
/// </summary>
public class DataManager : MonoBehaviour
{
	private const string _basePath = "GameData/";

	private void Awake()
	{
		// Kept across scene loads, so managers that find it by the object name DataManager still
		// reach it in later scenes.
		DontDestroyOnLoad(gameObject);
	}

	private T LoadFunc<T>(string path, T defVal)
	{
		// Reading never creates a file. IsFirstClear, for example, reads true for any question
		// until its setter runs.
		return ES2.Exists(_basePath + path) ? ES2.Load<T>(_basePath + path) : defVal;
	}

	private void SaveFunc<T>(T val, string path)
	{
		ES2.Save(val, _basePath + path);
	}

	/// <summary>
	/// 問題ごとの保存先。"99001_3"・"990013"・"id99001_3" は同じ問題（ビッグモードは Q99001/Q99001_3/）
	/// </summary>
	private string GetQPathFunc(string qID, string name)
	{
		// Removing id and _ gives one key for every spelling: id99001_3, 99001_3 and 990013 all
		// become 990013.
		string key = qID.Replace("id", string.Empty).Replace("_", string.Empty);
		string folder = "Q" + key;
		// A key longer than five characters is a big mode panel and is split after the fifth
		// character. For example, 990013 gives Q99001/Q99001_3, so all panels of 99001 share one
		// parent folder.
		if (key.Length > 5)
		{
			folder = "Q" + key.Substring(0, 5) + "/Q" + key.Substring(0, 5) + "_" + key.Substring(5);
		}
		return "QuestionState/" + folder + "/" + name + ".es";
	}

	// カウント（コイン、ダイヤ、宝箱、レビューなど）
	public int GetCntNumFunc(string key) { return LoadFunc("Cnt/" + key + ".es", 0); }
	public void SetCntNumFunc(string key, int num) { SaveFunc(num, "Cnt/" + key + ".es"); }

	// クリア済みか
	public bool GetSaveClearQuestionIsClearFunc(string qID) { return LoadFunc(GetQPathFunc(qID, "IsClear"), false); }
	public void SetSaveClearQuestionIsClearFunc(bool isClear, string qID) { SaveFunc(isClear, GetQPathFunc(qID, "IsClear")); }

	// ベストタイム（秒、0は未記録）
	public int GetSaveClearQuestionBestTimeFunc(string qID) { return LoadFunc(GetQPathFunc(qID, "BestTime"), 0); }
	public void SetSaveClearQuestionBestTimeFunc(int time, string qID) { SaveFunc(time, GetQPathFunc(qID, "BestTime")); }

	// プレイ状態（"noPlaying"など）
	public string GetSaveClearQuestionPlayStateFunc(string qID) { return LoadFunc(GetQPathFunc(qID, "PlayState"), string.Empty); }
	public void SetSaveClearQuestionPlayStateFunc(string state, string qID) { SaveFunc(state, GetQPathFunc(qID, "PlayState")); }

	// プレイ中の経過時間（秒）
	public int GetSaveQuestionPlayTimeFunc(string qID) { return LoadFunc(GetQPathFunc(qID, "PlayTime"), 0); }
	public void SetSaveQuestionPlayTimeFunc(int time, string qID) { SaveFunc(time, GetQPathFunc(qID, "PlayTime")); }

	// 初回クリア前か（保存するまで true）
	public bool GetIsFirstClearQuestionFunc(string qID) { return LoadFunc(GetQPathFunc(qID, "IsFirstClear"), true); }
	public void SetIsFirstClearQuestionFunc(bool isFirstClear, string qID) { SaveFunc(isFirstClear, GetQPathFunc(qID, "IsFirstClear")); }

	// 目標タイムボーナス取得済みか
	public bool GetIsAcquiredTargetTimeClearBonusQuestionFunc(string qID) { return LoadFunc(GetQPathFunc(qID, "IsTargetTimeClear"), false); }
	public void SetIsAcquiredTargetTimeClearBonusQuestionFunc(bool isAcquired, string qID) { SaveFunc(isAcquired, GetQPathFunc(qID, "IsTargetTimeClear")); }

	// ガチャで重複したパネルの数
	public int GetGachaDuplicatePanelNumFunc(string qID) { return LoadFunc(GetQPathFunc(qID, "GachaDuplicate"), 0); }
	public void SetGachaDuplicatePanelNumFunc(int num, string qID) { SaveFunc(num, GetQPathFunc(qID, "GachaDuplicate")); }

	// ビッグモードのパネル開放状況（未保存は null）
	public bool[] GetIsUnlockPanelInBigmodeQFunc(string baseID) { return LoadFunc<bool[]>("Bigmode/IsUnlockPanel_" + baseID.Replace("id", string.Empty) + ".es", null); }
	public void SetIsUnlockPanelInBigmodeQFunc(bool[] isUnlockArr, string baseID) { SaveFunc(isUnlockArr, "Bigmode/IsUnlockPanel_" + baseID.Replace("id", string.Empty) + ".es"); }

	// ビッグモード制覇演出を見たか
	public bool GetIsShowedBigmodeAllClearEffectFunc(int baseNum) { return LoadFunc("Bigmode/IsShowedAllClearEffect_" + baseNum + ".es", false); }
	public void SetIsShowedBigmodeAllClearEffectFunc(bool isShowed, int baseNum) { SaveFunc(isShowed, "Bigmode/IsShowedAllClearEffect_" + baseNum + ".es"); }

	// 最後に選んだレベル
	public int GetLastSelectStageLevelFunc() { return LoadFunc("LastSelect/StageLevel.es", 1); }
	public void SetLastSelectStageLevelFunc(int lv) { SaveFunc(lv, "LastSelect/StageLevel.es"); }

	// レベルごとに最後に選んだ問題（レベル内の番号）
	public int GetLastSelectQuestionEveryLvFunc(int lv) { return LoadFunc("LastSelect/QuestionLv" + lv + ".es", 1); }
	public void SetLastSelectQuestionEveryLvFunc(int qNum, int lv) { SaveFunc(qNum, "LastSelect/QuestionLv" + lv + ".es"); }

	// 最後に選んだビッグモードのページ（0始まり）
	public int GetLastSelectBigmodeNumFunc() { return LoadFunc("LastSelect/BigmodeNum.es", 0); }
	public void SetLastSelectBigmodeNumFunc(int num) { SaveFunc(num, "LastSelect/BigmodeNum.es"); }

	// 最後に選んだビッグモードのパネル番号（1始まり）
	public int GetLastSelectBigmodeQNumFunc() { return LoadFunc("LastSelect/BigmodeQ.es", 1); }
	public void SetLastSelectBigmodeQNumFunc(int qNum) { SaveFunc(qNum, "LastSelect/BigmodeQ.es"); }

	// デイリーボーナスのスタンプ数
	public int GetDailyBonusStampNumFunc() { return LoadFunc("DailyBonusStampNum.es", 0); }
	public void SetDailyBonusStampNumFunc(int num) { SaveFunc(num, "DailyBonusStampNum.es"); }

	// スタミナ（初期値は満タン）
	public int GetStaminaCntNumFunc() { return LoadFunc("StaminaCntNum.es", 5); }
	public void SetStaminaCntNumFunc(int num) { SaveFunc(num, "StaminaCntNum.es"); }

	// 設定 "bgm" "se" "push"（初期値 ON）
	public bool GetSettingStateFunc(string key) { return LoadFunc("Setting/" + key + ".es", true); }
	public void SetSettingStateFunc(bool isOn, string key) { SaveFunc(isOn, "Setting/" + key + ".es"); }

	// 回復チェック日時（未保存は MinValue）
	public DateTime GetCheckDateTimeFunc(string key) { return LoadFunc("CheckDateTime/" + key + ".es", DateTime.MinValue); }
	public void SetCheckDateTimeFunc(string key, DateTime dateTime) { SaveFunc(dateTime, "CheckDateTime/" + key + ".es"); }

	/// <summary>
	/// 前回チェック(key)からの経過時間分 num を recoverSec ごとに1回復（maxNum まで）。満タンの間は時間を貯めない
	/// </summary>
	public int RecoverByTimeFunc(int num, int maxNum, int recoverSec, string key)
	{
		DateTime now = DateTime.Now;
		// While full, the check time moves to now on each call, so no time is banked. The next
		// unit then comes a full recoverSec after the last call that found the value full.
		if (num >= maxNum)
		{
			SetCheckDateTimeFunc(key, now);
			return num;
		}
		DateTime lastTime = GetCheckDateTimeFunc(key);
		// Counts whole periods since the last check: 10:00 to 11:10 with recoverSec 1800 is 4200 /
		// 1800 = 2. With no saved time, lastTime is DateTime.MinValue, so addNum is huge and the
		// value fills to maxNum.
		long addNum = (now - lastTime).Ticks / TimeSpan.TicksPerSecond / recoverSec;
		// Less than one period, or a clock set back, leaves the saved time as it is, so the
		// partial period keeps counting.
		if (addNum <= 0)
		{
			return num;
		}
		num = (int)Math.Min(maxNum, num + addNum);
		// Below maxNum only the whole periods used are consumed. Continuing the example, num 2
		// becomes 4 and the check time becomes 10:00 + 3600 s = 11:00, keeping 10 minutes toward
		// the next unit. Reaching maxNum resets the time to now and drops the remainder.
		SetCheckDateTimeFunc(key, num >= maxNum ? now : lastTime.AddSeconds(addNum * recoverSec));
		return num;
	}

	/// <summary>
	/// プレイ途中の盤面画像をPNGで保存（パスは GameData/ から）
	/// </summary>
	public void SetSaveBlockStateImageQFunc(Texture2D texture, string path)
	{
		// The path goes to ES2 unchanged, with no GameData/ added here, so the caller passes the
		// whole path. DeleteBlockStateArrFunc does the same.
		ES2.Save(texture, path);
	}

	/// <summary>
	/// 保存した盤面の削除
	/// </summary>
	public void DeleteBlockStateArrFunc(string path)
	{
		ES2.Delete(path);
	}

	/// <summary>
	/// ダウンロードした問題のキャッシュ削除
	/// </summary>
	public void DeleteLocalCacheFunc()
	{
		ES2.Delete(_basePath + "LocalCacheQData/");
	}
}
