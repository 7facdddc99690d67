/*
 * Downloads the question list at Start and retries through the error dialog until the download
 * succeeds. The parsed lists go into StatusManager.QuestionDataListsArr and the static
 * IsInitedJsonFile flag, which IsLoaded reads. Then it initialises whichever of TitleManager or
 * SelectStageManager is in the scene.
 */
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// 問題リストをサーバーから読み込む
/// </summary>
public class QuestionLoadManager : MonoBehaviour
{
	/// <summary>
	/// 問題1件（QId "id10001"・ビッグモード "id99001_3"、QLv は難易度の文字列）
	/// </summary>
	public class QuestionDataList
	{
		public string QId;
		public string QName;
		public string QLv;
	}

	// 問題リストのファイル名
	private const string _questionListFileName = "questionList.json";

	// 読み込み済み
	public bool IsLoaded { get { return StatusManager.IsInitedJsonFile; } }

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		StartCoroutine(LoadQuestionListFunc());
	}

	/// <summary>
	/// 問題リストを読み込んで、タイトルかステージセレクトの初期化を始める
	/// </summary>
	private IEnumerator LoadQuestionListFunc()
	{
		StatusManager statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		string serverURL = StatusManager.ServerBaseURL;
		if (StatusManager.IsDebugMode)
		{
			// Debug mode reads the dev copy by replacing release with dev in the base URL.
			serverURL = serverURL.Replace("release", "dev");
		}
		WWW www = new WWW(serverURL + _questionListFileName);
		while (!www.isDone)
		{
			yield return null;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			// OKで読み込み直す
			statusManager.ShowDialogErrorFunc("問題リストを読み込めませんでした。\ncode:ql001", () => { StartCoroutine(LoadQuestionListFunc()); });
			// This run ends here. The loaded flag stays false and no scene is initialised until a
			// retried run succeeds.
			yield break;
		}

		// {"lv1":[{"id":"id10001","name":"...","lv":"1"},...], ... "lv5":[...]}（lv5 はビッグモード）
		JsonData json = JsonMapper.ToObject(www.text);
		QuestionDataList[][] questionDataListsArr = new QuestionDataList[5][];
		for (int i = 0; i < questionDataListsArr.Length; i++)
		{
			JsonData lvJson = json["lv" + (i + 1)];
			// Each level's array is sized to its own JSON list, so levels may hold different
			// numbers of questions. Index i holds the list named lv(i + 1).
			questionDataListsArr[i] = new QuestionDataList[lvJson.Count];
			for (int j = 0; j < lvJson.Count; j++)
			{
				questionDataListsArr[i][j] = new QuestionDataList
				{
					QId = lvJson[j]["id"].ToString(),
					QName = lvJson[j]["name"].ToString(),
					QLv = lvJson[j]["lv"].ToString()
				};
			}
		}
		statusManager.QuestionDataListsArr = questionDataListsArr;
		StatusManager.IsInitedJsonFile = true;

		// 開いているシーンの初期化（どちらも読み込みを待っている）
		GameObject titleManagerGO = GameObject.Find("TitleManager");
		if (titleManagerGO)
		{
			titleManagerGO.GetComponent<TitleManager>().InitFunc();
		}
		GameObject selectStageManagerGO = GameObject.Find("SelectStageManager");
		if (selectStageManagerGO)
		{
			SelectStageManager selectStageManager = selectStageManagerGO.GetComponent<SelectStageManager>();
			// The coroutine is started on the SelectStageManager itself, so it belongs to that
			// object and stops if that object is destroyed.
			selectStageManager.StartCoroutine(selectStageManager.InitFunc());
		}
	}
}
