/*
 * Drives the title screen: a looping fade on the start icons, and a continue shortcut that picks
 * which question to resume. InitFunc runs from OnEnable once StatusManager.IsInitedJsonFile is
 * set, and makes sure every big mode has a saved panel-unlock array. It first tries the last
 * selected question of the last played level if it is not cleared. Failing that, it takes the
 * first uncleared, unlocked question across all levels, and finally level 1, question 1.
 * SetContinueQuestionImageFunc builds the full ID, shows a saved board image as a preview, and
 * wires the buttons to GotoSelectStageFunc.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{
	[SerializeField] private Image _imageLastPlayQuestion;

	[SerializeField] private Button _btnStart;

	[SerializeField] private Image[] _imageStartArr;

	[SerializeField] private Canvas _canvas;

	private StatusManager _statusManager;
	private DataManager _dataManager;
	/// <summary>
	/// Set only when InitFunc reaches its end. The early-return paths leave it false, so OnEnable
	/// would run InitFunc again.
	/// </summary>
	private bool _isInited;
	/// <summary>
	/// Distinct ID prefixes before '_' among level-5 questions, in first-seen order. Later code
	/// indexes this list, and the unlock arrays built from it, by big-mode number minus one.
	/// </summary>
	private List<string> _bigmodeBaseIDArr;
	private SoundManager _soundManager;

	// Use this for initialization
	private void Start()
	{
		SetStartAnimationFunc();

		// Default scene name when nothing has set one yet, such as when the title is the first
		// scene to load.
		if (string.IsNullOrEmpty(StatusManager.NowSceneName))
		{
			StatusManager.NowSceneName = "Title";
		}
	}

	private void OnEnable()
	{
		// If the question JSON is not loaded yet, nothing happens here; InitFunc is public and can
		// be called later.
		if (!_isInited && (StatusManager.IsInitedJsonFile))
		{
			InitFunc();
		}
	}

	/// <summary>
	/// 初期読み込み
	/// </summary>
	public void InitFunc()
	{
		//Canvas
		_statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		_statusManager.SetCanvasAcceptValFunc(_canvas, null);

		//DataManager
		_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();

		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_soundManager.ChangeBGMFunc();

		int lastSelectStageLv = _dataManager.GetLastSelectStageLevelFunc();

		string nextQuestionID = string.Empty;
		int lastSelectQuestion = -1;
		bool isClearQuestion = false;

		_bigmodeBaseIDArr = new List<string>();
		// Index 4 is level 5, the big-mode level, since levels are stored from index 0.
		QuestionLoadManager.QuestionDataList[] questionDataListArr = _statusManager.QuestionDataListsArr[4];
		for (int k = 0; k < questionDataListArr.Length; k++)
		{
			// Example: "id99001_3" gives the base ID "id99001".
			string baseID = questionDataListArr[k].QId.Split('_')[0];
			if (!_bigmodeBaseIDArr.Contains(baseID))
			{
				_bigmodeBaseIDArr.Add(baseID);
			}
		}

		bool[][] isUnlockPanelArrArr = new bool[_bigmodeBaseIDArr.Count][];
		for (int k = 0; k < _bigmodeBaseIDArr.Count; k++)
		{
			QuestionLoadManager.QuestionDataList[] bigmodeQArr = SetBigmodeArrFunc(k);

			// Null means no unlock array was saved for this big mode. A new all-false array, sized
			// to that big mode's question count, is created and saved, so its panels start locked.
			isUnlockPanelArrArr[k] = _dataManager.GetIsUnlockPanelInBigmodeQFunc(_bigmodeBaseIDArr[k]);
			if (isUnlockPanelArrArr[k] == null)
			{
				isUnlockPanelArrArr[k] = new bool[bigmodeQArr.Length];
				_dataManager.SetIsUnlockPanelInBigmodeQFunc(isUnlockPanelArrArr[k], _bigmodeBaseIDArr[k]);
			}
		}

		lastSelectQuestion = _dataManager.GetLastSelectQuestionEveryLvFunc(lastSelectStageLv);
		
		//QuestionIDをBig化
		int bigQuestionID = lastSelectQuestion + 10000 * lastSelectStageLv;
		string nextqId = bigQuestionID.ToString();

		string scriptName = "QuestionState_Q" + bigQuestionID;
		
		string nextSaveClearKey = bigQuestionID.ToString();


		//ビッグモードの場合のみ
		if (lastSelectStageLv >= 5)
		{
			int lastSelectBigQuestionNum = _dataManager.GetLastSelectBigmodeQNumFunc();
			//lastSelectBigmodeNumは選択されているIDを参照し0始まりになっているため +1 を行っている
			nextqId = (99000 + _dataManager.GetLastSelectBigmodeNumFunc() + 1).ToString();
			scriptName = "Q" + nextqId + "_" + lastSelectBigQuestionNum + "/QuestionState_Q" + nextqId + "_" + lastSelectBigQuestionNum;
			nextSaveClearKey = 99000 + _dataManager.GetLastSelectBigmodeNumFunc() + 1 + "_" + lastSelectBigQuestionNum;

			string basePath = "GameData/QuestionState/Q" + nextqId + "/" + scriptName + ".es";
		}

		// A cleared question skips the direct resume and falls through to the search below.
		isClearQuestion = _dataManager.GetSaveClearQuestionIsClearFunc(nextSaveClearKey);
		if (!isClearQuestion)
		{
			//とりあえず続きをプレイする時に、スムーズに再生できるように前処理しておく
			string nextBasePath = "GameData/QuestionState/Q" + nextqId + "/SaveBlockStateImage_Q" + nextqId + ".png";

			//ビッグモードの場合のみ
			if (lastSelectStageLv >= 5)
			{
				int lastSelectBigQuestionNum = _dataManager.GetLastSelectBigmodeQNumFunc();
				//lastSelectBigmodeNumは選択されているIDを参照し0始まりになっているため +1 を行っている
				nextqId = (99000 + _dataManager.GetLastSelectBigmodeNumFunc() + 1).ToString();
				scriptName = "Q" + nextqId + "_" + lastSelectBigQuestionNum + "/SaveBlockStateImage_Q" + nextqId + "_" + lastSelectBigQuestionNum;

				nextBasePath = "GameData/QuestionState/Q" + nextqId + "/" + scriptName + ".png";

				// nextqId has no '_' here, so this gives the 1-based big-mode number. A question
				// number of 0 or less is treated as 1 so the panel index is not negative.
				int bigmodeNum = Convert.ToInt32(nextqId.Split('_')[0]) - 99000;
				int stageNum = lastSelectBigQuestionNum;
				if (stageNum <= 0)
				{
					stageNum = 1;
				}
				// Only an unlocked panel is resumed directly; a locked one falls through to the
				// search.
				if (isUnlockPanelArrArr[bigmodeNum - 1][stageNum - 1])
				{
					SetContinueQuestionImageFunc(nextBasePath, lastSelectStageLv, lastSelectQuestion);
					return;
				}
			}
			else
			{
				SetContinueQuestionImageFunc(nextBasePath, lastSelectStageLv, lastSelectQuestion);
				return;
			}
		}

		int lastsavedLv = 0;
		int lastsavedQ = 0;
		//クリア済み次の問題へ
		QuestionLoadManager.QuestionDataList[][] questionDataListsArrAll = _statusManager.QuestionDataListsArr;
		// Scans levels in order and each level's questions in list order, skipping locked big-mode
		// panels. The first uncleared question found triggers an immediate return.
		for (int i = 0; i < questionDataListsArrAll.Length; i++)
		{
			for (int j = 0; j < questionDataListsArrAll[i].Length; j++)
			{
				string bigID = questionDataListsArrAll[i][j].QId.Replace("id", string.Empty);

				//ビッグモードはアンロックされていなければ飛ばす
				if (i >= 4)
				{
					// Example: "99001_3" gives stageIndex 0 and panelIndex 2.
					int stageIndex = Convert.ToInt32(bigID.Split('_')[0]) - 99000 - 1;
					int panelIndex = Convert.ToInt32(bigID.Split('_')[1]) - 1;
					if (!isUnlockPanelArrArr[stageIndex][panelIndex])
					{
						continue;
					}
				}

				isClearQuestion = _dataManager.GetSaveClearQuestionIsClearFunc(bigID);
				if (!isClearQuestion)
				{
					if (lastsavedQ == 0)
					{
						lastsavedLv = (i + 1);

						//おすすめの問題を見つけたのでロードしておく
						string nextBasePath = "GameData/QuestionState/Q" + bigID + "/SaveBlockStateImage_Q" + bigID + ".png";

						// If there is no saved board image, the question number is still passed,
						// but with an empty path, so no preview is shown. For big mode the id is
						// passed without its '_'.
						if (ES2.Exists(nextBasePath))
						{//ファイルが存在するか確認
							SetContinueQuestionImageFunc(nextBasePath, lastsavedLv, Convert.ToInt32(bigID));
						}
						else
						{
							if (bigID.Contains("_"))
							{
								bigID = bigID.Replace("_", string.Empty);
							}
							SetContinueQuestionImageFunc(string.Empty, lastsavedLv, Convert.ToInt32(bigID));
						}
						return;
					}
				}
			}
		}

		if (lastsavedLv != 0)
		{
			SetContinueQuestionImageFunc(string.Empty, lastsavedLv, lastsavedQ);
		}
		else
		{
			// Reached when every checked question is cleared or locked. Level 1, question 1 is
			// expanded to 10001 by SetContinueQuestionImageFunc.
			SetContinueQuestionImageFunc(string.Empty, 1, 1);
		}

		_isInited = true;
	}

	/// <summary>
	/// Each start icon starts transparent, then fades in for 1.5 s and out for 1.5 s, delayed by
	/// 0.25 s per index. The trailing (2 - i) × 0.25 s interval makes every loop 3.5 s long, so
	/// with three icons the stagger stays in step forever.
	/// </summary>
	private void SetStartAnimationFunc()
	{
		for (int i = 0; i < _imageStartArr.Length; i++)
		{
			var icon = _imageStartArr[i];
			Color cache = icon.color;
			icon.color = new Color(cache.r, cache.g, cache.b, 0f);

			var sequence = DOTween.Sequence();

			sequence.AppendInterval(i * 0.25f);

			sequence.Append(DOTween.ToAlpha(() => icon.color, color => icon.color = color, 1f, 1.5f));
			sequence.Append(DOTween.ToAlpha(() => icon.color, color => icon.color = color, 0f, 1.5f));

			sequence.AppendInterval((2 - i) * 0.25f);

			// ループするように
			sequence.SetLoops(-1);
			// アニメーション開始
			sequence.Play();
		}
	}

	private void SetContinueQuestionImageFunc(string imagePath, int lvNum, int qNum)
	{
		// Turns a question number within a level into the full ID: level 3, question 7 gives
		// 30007. For a level-5 panel number, the last selected big-mode prefix is joined in front
		// as text; a full level-5 ID keeps its own.
		if (qNum < 10000 && lvNum != 5)
		{
			qNum = lvNum * 10000 + qNum;
		}
		else if (lvNum == 5 && qNum < 99000)
		{
			StatusManager.SelectBigmodeNum = _dataManager.GetLastSelectBigmodeNumFunc();
			int bigmodeQNum = 99000 + _dataManager.GetLastSelectBigmodeNumFunc() + 1;
			// Example: big-mode number 0 and panel number 3 give "99001" + "3", which is 990013.
			qNum = Convert.ToInt32(bigmodeQNum.ToString() + qNum);
		}
		else if (lvNum == 5)
		{
			// Example: 990013 gives the prefix 99001, so the big-mode number is 0.
			StatusManager.SelectBigmodeNum = Convert.ToInt32(qNum.ToString().Substring(0, 5)) - 99001;
		}

		//画像をロードする場所
		if (!string.IsNullOrEmpty(imagePath))
		{
			if (ES2.Exists(imagePath))
			{
				Texture2D texture2D = ES2.LoadImage(imagePath);
				if (texture2D)
				{
					texture2D.wrapMode = TextureWrapMode.Clamp;
					// Clamping and point filtering keep the pixel-style board image sharp without
					// edge bleeding.
					texture2D.filterMode = FilterMode.Point;
					texture2D.Apply();

					_imageLastPlayQuestion.sprite = Sprite.Create(texture2D,
						 new Rect(0, 0, texture2D.width, texture2D.height),
						 Vector2.one * 0.5f);
				}


				//" 続きから"という文言を削除
				_btnStart.GetComponent<Image>().enabled = false;
				_btnStart.transform.Find("textStart").GetComponent<Image>().color = Color.black;
			}
		}

		StatusManager.SelectLevel = lvNum;
		StatusManager.SelectQuestion = qNum;

		// lvNum - 1 because levels are stored from index 0.
		QuestionLoadManager.QuestionDataList[] questionDataListArr = _statusManager.QuestionDataListsArr[lvNum - 1];
		for (int i = 0; i < questionDataListArr.Length; i++)
		{
			string checkQid = "id" + qNum;

			if (lvNum == 5)
			{
				// Rebuilds the level-5 ID form with '_': 990013 becomes "id99001_3".
				checkQid = "id" + qNum.ToString().Substring(0, 5) + "_" + qNum.ToString().Substring(5);
			}
			if (questionDataListArr[i].QId == checkQid)
			{
				StatusManager.SelectQuestionName = questionDataListArr[i].QName;
				StatusManager.SelectQuestionLvNum = Convert.ToInt32(questionDataListArr[i].QLv);

				break;
			}
		}

		//問題を取得する
		int limitTime = _statusManager.GetTargetTimeFunc(lvNum, StatusManager.SelectQuestionLvNum, qNum);

		//テキストUI設定
		_imageLastPlayQuestion.color = Color.white;
		// The preview image itself becomes a button leading to the same question as the start
		// button.
		_imageLastPlayQuestion.gameObject.AddComponent<Button>().onClick.AddListener(() =>
		{
			GotoSelectStageFunc(lvNum, qNum);
		});
		_btnStart.onClick.AddListener(() =>
		{
			_soundManager.PlayClickSEFunc(this.gameObject);
			GotoSelectStageFunc(lvNum, qNum);
		});
	}


	/// <summary>
	/// Levels 3 and 4 cost one stamina. With none left, a purchase dialog opens instead and no
	/// scene loads. If no "StaminaManager" object exists, the game starts without a charge.
	/// </summary>
	private void GotoSelectStageFunc(int lvNum, int qNum)
	{
		//スタミナ
		if (lvNum == 3 || lvNum == 4)
		{
			// While a purchase dialog is open, starting is blocked.
			if (GameObject.Find("CanvasDialogPurchaseStamina"))
			{
				return;
			}
			//プラチナ・サファイアの問題
			GameObject staminaManagerGo = GameObject.Find("StaminaManager");
			if (staminaManagerGo)
			{
				StaminaManager staminaManager = staminaManagerGo.GetComponent<StaminaManager>();
				Debug.Log("staminaManager.GetStaminaNumFunc() : " + staminaManager.GetStaminaNumFunc());
				if (staminaManager.GetStaminaNumFunc() >= 1)
				{
					staminaManager.ConsumeStaminaFunc();
				}
				else
				{
					GameObject dialogGO = Instantiate(Resources.Load<GameObject>("Common/CanvasDialogPurchaseStamina")) as GameObject;
					dialogGO.transform.localPosition = Vector3.zero;
					dialogGO.transform.localScale = Vector3.one;
					dialogGO.SetActive(true);
					dialogGO.name = "CanvasDialogPurchaseStamina";
					return;
				}
			}
		}

		StatusManager.OldSceneName = "Title";
		StatusManager.NowSceneName = "Game";
		StatusManager.SelectLevel = lvNum;
		StatusManager.SelectQuestion = qNum;


		Debug.Log("GotoSelectStageFunc lvNum : " + lvNum);
		Debug.Log("StatusManager.SelectLevel : " + StatusManager.SelectLevel);
		Debug.Log("StatusManager.SelectQuestion : " + StatusManager.SelectQuestion);

		//デイリーチャレンジ返す
		GameStatusManager.IsDailyChallenge = false;

		DataManager dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();

		//最後に遊んだモードを再選択できるように、一時記録する
		dataManager.SetLastSelectStageLevelFunc(StatusManager.SelectLevel);

		SceneManager.LoadScene(StatusManager.NowSceneName);
	}

	/// <summary>
	/// Maps StatusManager.SelectQuestion back to a level by ID range. Above 99000 is level 5, above
	/// 40000 is 4, above 30000 is 3, above 20000 is 2, and anything else is 1. Example: 30007 gives
	/// level 3.
	/// </summary>
	private void CheckLvToQNumFunc()
	{
		int qNum = StatusManager.SelectQuestion;

		if (qNum > 99000)
		{
			StatusManager.SelectLevel = 5;

		}
		else if (qNum > 40000)
		{
			StatusManager.SelectLevel = 4;

		}
		else if (qNum > 30000)
		{
			StatusManager.SelectLevel = 3;

		}
		else if (qNum > 20000)
		{
			StatusManager.SelectLevel = 2;

		}
		else
		{
			StatusManager.SelectLevel = 1;
		}
	}

	/// <summary>
	/// Returns, in list order, the level-5 questions whose ID contains the given big mode's base
	/// ID. The array grows by one element per match.
	/// </summary>
	private QuestionLoadManager.QuestionDataList[] SetBigmodeArrFunc(int bigmodeNum)
	{
		//0始まりで　4
		QuestionLoadManager.QuestionDataList[] bigmodeArr = _statusManager.QuestionDataListsArr[4];
		QuestionLoadManager.QuestionDataList[] bigmodeStagedataListsArr = new QuestionLoadManager.QuestionDataList[0];

		string baseIDstr = _bigmodeBaseIDArr[bigmodeNum];
		for (int j = 0; j < bigmodeArr.Length; j++)
		{
			if (bigmodeArr[j].QId.IndexOf(baseIDstr) != -1)
			{
				Array.Resize(ref bigmodeStagedataListsArr, bigmodeStagedataListsArr.Length + 1);
				bigmodeStagedataListsArr[bigmodeStagedataListsArr.Length - 1] = bigmodeArr[j];
			}
		}
		return bigmodeStagedataListsArr;
	}
}
