/*
 * Holds state shared between scenes. Static fields carry the current selection, the scene names
 * and the server settings, and this persistent object carries the question lists and the target
 * time table. It also gathers helpers for canvas cameras, network checks and error dialogs; error
 * dialogs are passed on to ErrorDialogManager.
 */
using System;
using UnityEngine;

/// <summary>
/// シーンをまたいで保持するゲームの状態
/// </summary>
public class StatusManager : MonoBehaviour
{
	// 選択中のレベル（1~4、5はビッグモード）
	public static int SelectLevel = 1;
	// 選択中の問題ID（10001、ビッグモードは990013）
	public static int SelectQuestion = 10001;
	public static string SelectQuestionName = string.Empty;
	// 問題の難易度（1~200）
	public static int SelectQuestionLvNum = 1;
	// ビッグモードのページ番号（0始まり）
	public static int SelectBigmodeNum;
	// 目標クリアタイム（秒）
	public static int QuestionTargetClearTime;
	public static string NowSceneName;
	public static string OldSceneName;
	// デバッグモードはdevサーバーから取得
	public static bool IsDebugMode;
	// 問題リスト読み込み済み
	public static bool IsInitedJsonFile;
	public static bool IsPush;
	// コンテンツサーバー（末尾"/"、設定値）
	public static string ServerBaseURL;

	// レベルごとの問題リスト（4はビッグモード）
	public QuestionLoadManager.QuestionDataList[][] QuestionDataListsArr;
	// ゲームクリア後にインステ広告を出す
	public bool IsGameClearShowInsteAd;

	// レベルごとの目標タイムの基準（秒）
	private readonly int[] _baseTargetTimeArr = { 60, 180, 420, 900, 120 };

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Canvasにカメラを設定（null ならメインカメラ）
	/// </summary>
	public void SetCanvasAcceptValFunc(Canvas canvas, Camera camera = null)
	{
		if (camera == null)
		{
			camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
		canvas.worldCamera = camera;
	}

	/// <summary>
	/// エラーダイアログ表示、OKで callback
	/// </summary>
	public void ShowDialogErrorFunc(string msg, Action callback)
	{
		GameObject.Find("ErrorDialogManager").GetComponent<ErrorDialogManager>().ShowErrorDialogFunc(msg, callback);
	}

	/// <summary>
	/// ネット接続確認（未接続で isShowDialog ならダイアログ）
	/// </summary>
	public bool IsNetworkConnectFunc(bool isShowDialog)
	{
		// internetReachability only reports whether a network type is available and sends nothing,
		// so a server may still be unreachable.
		bool isConnect = Application.internetReachability != NetworkReachability.NotReachable;
		if (!isConnect && isShowDialog)
		{
			ShowDialogErrorFunc("ネットワークに接続されていません。", null);
		}
		return isConnect;
	}

	/// <summary>
	/// 購入・広告前のネット接続確認
	/// </summary>
	public bool IsPurchaseNetWorkConnectFunc()
	{
		return IsNetworkConnectFunc(false);
	}

	/// <summary>
	/// 目標クリアタイム：レベルの基準 + 難易度 × 2 + レベル内の番号（ビッグモードはパネル番号）
	/// </summary>
	public int GetTargetTimeFunc(int lv, int qLv, int qNum)
	{
		// Big mode IDs keep the panel number after the fifth digit, so 990013 gives 3; other IDs
		// use the last four digits, so 10001 gives 1. For example, lv 1, qLv 10 and qNum 10001
		// give 60 + 20 + 1 = 81 seconds.
		int underNum = lv == 5 ? Convert.ToInt32(qNum.ToString().Substring(5)) : qNum % 10000;
		// lv must be 1 to 5 to index the five base times; the result is also kept in the static
		// QuestionTargetClearTime.
		QuestionTargetClearTime = _baseTargetTimeArr[lv - 1] + qLv * 2 + underNum;
		return QuestionTargetClearTime;
	}
}
