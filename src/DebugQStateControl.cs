/*
 * Debug panel for inspecting and editing saved per-question progress through DataManager. The
 * selected question ID lives in the _textSelectQID label and is mirrored into the input field.
 * Each button handler reads that label, writes a flag or value through DataManager, then calls
 * SetShowStateFunc to redisplay the stored state. _selectLv chooses between plain numeric IDs for
 * levels 1–4 and big-mode IDs shaped "base_panel" for level 5. In big mode each base also has 64
 * panels, whose lock array is saved under "id" plus the base. The level buttons reset the
 * selection to that level's first ID.
 */
using UnityEngine;
using UnityEngine.UI;

//debug用
//QIDを飛ばせるようにする
//状態を表示できるようにする
public class DebugQStateControl : MonoBehaviour
{

	[SerializeField]
	Button _btnPlus1;	//+1ボタン
	[SerializeField]
	Button _btnPlus10;	//+10ボタン
	[SerializeField]
	Button _btnMinus1;	//-1ボタン
	[SerializeField]
	Button _btnMinus10;	//-10ボタン
	[SerializeField]
	Button _btnLv1;	//lv1ボタン
	[SerializeField]
	Button _btnLv2;	//lv2ボタン
	[SerializeField]
	Button _btnLv3;	//lv3ボタン
	[SerializeField]
	Button _btnLv4;	//lv4ボタン
	[SerializeField]
	Button _btnLv5;	//lv5ボタン
	[SerializeField]
	Button _btnIsClearTrue;	//isClear:trueボタン
	[SerializeField]
	Button _btnIsClearFalse;	//isClear:falseボタン
	[SerializeField]
	Button _btnIsFirstClearTrue;	//isFirstClear:trueボタン
	[SerializeField]
	Button _btnIsFirstClearFalse;	//isFirstClear:falseボタン
	[SerializeField]
	Button _btnIsTargetTimeClearTrue;	//isTargetTimeClear:trueボタン
	[SerializeField]
	Button _btnIsTargetTimeClearFalse;	//isTargetTimeClear:falseボタン
	[SerializeField]
	Button _btnPanelUnlock;  //panel:trueボタン
	[SerializeField]
	Button _btnPanelLock;    //panel:falseボタン

	[SerializeField]
	Button _btnPanelClear63; //1つ残してパネルを開ける

	[SerializeField]
	Button _btnBigmodeReset;	//ビッグモードリセットボタン
	[SerializeField]
	Button _btnBigmodeAllUnlock;//ビッグモード全パネルオープンボタン
	[SerializeField]
	Button _btnSlectLevelAllClear;	//選択レベルのものを全てクリア

	[SerializeField]
	Text _textSelectQID;	//選択しているqID
	[SerializeField]
	Text _textIsClearQID;	//クリア済み
	[SerializeField]
	Text _textIsFirstClearQID;	//初回クリア済み判定
	[SerializeField]
	Text _textIsTargetTimeClear;	//目標タイム
	[SerializeField]
	Text _textIsPanelStateQID;    //パネル開放状況(ビッグモード
	[SerializeField]
	Text _textIsClearTimeQID;	//クリアタイム

	[SerializeField]
	InputField _inputFieldSelectQID;	//QID入力
	[SerializeField]
	Button _inputFieldSelectQIDEnter;	//QID更新ボタン
	[SerializeField]
	InputField _inputFieldClearTimeQID;	//ClearTime入力
	[SerializeField]
	Button _inputFieldClearTimeQIDEnter;	//ClearTime更新ボタン

	/// <summary>
	/// Found by name in Start without waiting, so the DataManager object must already exist when
	/// this component starts.
	/// </summary>
	DataManager _dataManager;
	/// <summary>
	/// Selected level from 1 to 5; 5 switches parsing, stepping and display to big-mode
	/// "base_panel" IDs. Only SetQIDFromLvFunc and SetLvNumFromQIDFunc change it.
	/// </summary>
	int _selectLv = 0;

	// Use this for initialization
	void Start()
	{

		_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();

		_selectLv = 1;

		// Starts on level 1, showing question 10001.
		SetQIDFromLvFunc(1);

		// +1ボタン
		_btnPlus1.onClick.AddListener(() => { AddQIDNumFunc(1); });
		// +10ボタン
		_btnPlus10.onClick.AddListener(() => { AddQIDNumFunc(10); });
		// -1ボタン
		_btnMinus1.onClick.AddListener(() => { AddQIDNumFunc(-1); });
		// -10ボタン
		_btnMinus10.onClick.AddListener(() => { AddQIDNumFunc(-10); });
		// lv1ボタン
		_btnLv1.onClick.AddListener(() => { SetQIDFromLvFunc(1); });
		// lv2ボタン
		_btnLv2.onClick.AddListener(() => { SetQIDFromLvFunc(2); });
		// lv3ボタン
		_btnLv3.onClick.AddListener(() => { SetQIDFromLvFunc(3); });
		// lv4ボタン
		_btnLv4.onClick.AddListener(() => { SetQIDFromLvFunc(4); });
		// lv5ボタン
		_btnLv5.onClick.AddListener(() => { SetQIDFromLvFunc(5); });
		// isClear TRUEボタン
		_btnIsClearTrue.onClick.AddListener(() => { SetIsClearFunc(true); });
		// isClear FALSEボタン
		_btnIsClearFalse.onClick.AddListener(() => { SetIsClearFunc(false); });
		// isFirstClear TRUEボタン
		_btnIsFirstClearTrue.onClick.AddListener(() => { SetIsFirstClearFunc(true); });
		// isFirstClear FALSEボタン
		_btnIsFirstClearFalse.onClick.AddListener(() => { SetIsFirstClearFunc(false); });
		// isTargetTimeClear TRUEボタン
		_btnIsTargetTimeClearTrue.onClick.AddListener(() => { SetIsTargetTimeClearFunc(true); });
		//isTargetTimeClear FALSEボタン
		_btnIsTargetTimeClearFalse.onClick.AddListener(() => { SetIsTargetTimeClearFunc(false); });
		// Panel Unlock/lock Button
		_btnPanelUnlock.onClick.AddListener(() => { SetLockStateFunc(true); });
		_btnPanelLock.onClick.AddListener(() => { SetLockStateFunc(false); });
		//Panel Low Clear Button
		_btnPanelClear63.onClick.AddListener(()=>{ClearPanel63();});
		// ビッグモードリセットボタン
		_btnBigmodeReset.onClick.AddListener(() => { BigmodeReset(); });
		// ビッグモード全パネルオープンボタン
		_btnBigmodeAllUnlock.onClick.AddListener(() => { BigmodeAllUnlock(); });
		//レベル毎制覇
		_btnSlectLevelAllClear.onClick.AddListener(() => { SelectLvAllClearFunc(); });

		// qBaseId Enter
		_inputFieldSelectQIDEnter.onClick.AddListener(() => { SetQIDFunc(); });
		// qClearTime Enter
		_inputFieldClearTimeQIDEnter.onClick.AddListener(() => { SetClearTimeFunc(); });
	}

	// lvProceedMode(0~4)もしくはビッグをaddNumずつ移動して表示
	void AddQIDNumFunc(int addNum)
	{
        string sendId=string.Empty;

		if (_selectLv == 5)
		{//big用

			// The label must hold exactly "digits_digits" here, otherwise Convert.ToInt32 or the
			// array index throws.
			string[] tmpStrArr = _textSelectQID.text.Split('_');

			int qBaseNum = System.Convert.ToInt32(tmpStrArr[0]);
			int qUnderNum = System.Convert.ToInt32(tmpStrArr[1]);

			Debug.Log("qBaseNum : " + qBaseNum);
			Debug.Log("qUnderNum : " + qUnderNum);

			// The panel number is stepped and carried into the base. Example: 99001_60 with +10
			// gives 70, which is over 64, so the result is 99002_1. 99001_5 with -10 gives -5, the
			// base drops to 99000 and is held at 99001, and the panel wraps to 64, giving
			// 99001_64.
			qUnderNum += addNum;
			if (qUnderNum > 64)
			{
				//繰り上げ
				qBaseNum++;
				qUnderNum = 1;
			}

			if (qUnderNum < 1)
			{
				//繰り下げ
				qBaseNum--;
				if (qBaseNum < 99001)
				{
					qBaseNum = 99001;
				}
				qUnderNum = 64;
			}

			sendId = qBaseNum + "_" + qUnderNum;

		}
		else
		{//big以外

			// Other levels clamp only at the bottom, to the first ID of the level found from the
			// current ID before stepping. For example, 20005 with -10 gives 19995, which is raised
			// back to 20001. No upper limit is applied.
			int tmpQNum = System.Convert.ToInt32(_textSelectQID.text);
			int minQNum = GetLvMinQNumFunc(tmpQNum);

			tmpQNum += addNum;

			if (tmpQNum < minQNum)
			{
				tmpQNum = minQNum;
			}

			sendId=tmpQNum.ToString();
		}

        SetShowStateFunc(sendId);

	}

	// Enter
	void SetQIDFunc()
	{

		// Read from the input field, not the label, so a typed ID replaces the current selection.
		string inputStr = _inputFieldSelectQID.text;

		if (string.IsNullOrEmpty(inputStr))
		{
			ShowDebugLogGOFunc("数字を入力してください");
			return;
		}

		// Only big mode checks the format: it needs a "_" that splits into exactly two parts, with
		// a base of at least 99000. Other levels accept any non-empty text, and the typed ID never
		// changes the level.
		if (_selectLv == 5)
		{
			if (!inputStr.Contains("_"))
			{
				ShowDebugLogGOFunc("「_」を入力してください");
				return;
			}

			string[] strArr = inputStr.Split('_');

			if (strArr.Length != 2)
			{
				ShowDebugLogGOFunc("「99xxx_x」と入力してください");
				return;
			}

			// Convert.ToInt32 throws on a non-numeric base.
			int tmpNum = System.Convert.ToInt32(strArr[0]);
			if (tmpNum < 99000)
			{
				ShowDebugLogGOFunc("「99xx1_x」以上を入力してください");
				return;
			}
		}

		//表示と保存
		SetShowStateFunc(inputStr);
	}

	// ClearTimeをセットする
	void SetClearTimeFunc()
	{

		//qIDのパスを取得
		string[] pathArr;
		// The time is saved for the ID in the input field. SetShowStateFunc keeps that field equal
		// to the label unless the user has edited it since.
		string qID = _inputFieldSelectQID.text;
		pathArr = GetDataPathFunc(qID);

		//インプットの文字を取得
		string inputStr = _inputFieldClearTimeQID.text;

		if (string.IsNullOrEmpty(inputStr))
		{
			ShowDebugLogGOFunc("数字（秒）を入力してください");
			return;
		}

		//数字に変換できるか判定
		int tmpNum = 0;
		// TryParse rejects non-numeric or out-of-range text before the Convert call below, so that
		// call cannot throw.
		if (!int.TryParse(inputStr, out tmpNum))
		{
			ShowDebugLogGOFunc("数字のみ（秒）を入力してください");

			return;
		}

		//int型に変換
		int clearTimeSec = System.Convert.ToInt32(inputStr);

		//保存
		_dataManager.SetSaveClearQuestionBestTimeFunc(clearTimeSec, qID);

		//表示と保存
		SetShowStateFunc(qID);

	}

	// Debug Log
	void ShowDebugLogGOFunc(string msg)
	{
		// Shows a temporary red message as a child of this object, 320 units right of its centre
		// in a 640 by 60 box, and destroys it after two seconds.
		GameObject debug_Log = new GameObject("Debug_Log");
		debug_Log.transform.SetParent(transform);
		debug_Log.transform.localPosition = new Vector3(320.0f, 0.0f, 0.0f);
		debug_Log.transform.localScale = Vector3.one;

		// Adding the UI Text gives the object a RectTransform, which the size set below depends
		// on.
		Text text = debug_Log.AddComponent<Text>();
		text.text = msg;
		text.color = Color.red;
		text.fontSize = 30;
		text.font = Font.CreateDynamicFontFromOSFont("Arial", 30);
		text.alignment = TextAnchor.UpperLeft;

		debug_Log.GetComponent<RectTransform>().sizeDelta = new Vector2(640f, 60f);

		Destroy(debug_Log,2.0f);
	}

	// Cleared
	void SetIsClearFunc(bool isClear)
	{

		//状態を保存
		Debug.Log("_textSelectQID.text : " + _textSelectQID.text);
		// Saved against the label's ID, which is the question currently displayed.
		_dataManager.SetSaveClearQuestionIsClearFunc(isClear, _textSelectQID.text);
		//表示
		SetShowStateFunc(_textSelectQID.text);
	}
	// First Cleared
	void SetIsFirstClearFunc(bool isFirstClear)
	{
		//状態を保存
		_dataManager.SetIsFirstClearQuestionFunc(isFirstClear, _textSelectQID.text);
		//表示
		SetShowStateFunc(_textSelectQID.text);
	}

	// Target Time Clear
	void SetIsTargetTimeClearFunc(bool isTargetTimeClear)
	{
		//状態を保存
		_dataManager.SetIsAcquiredTargetTimeClearBonusQuestionFunc(isTargetTimeClear,_textSelectQID.text);

		//表示
		SetShowStateFunc(_textSelectQID.text);
	}

	//Pnale Lock/Unlock
	void SetLockStateFunc(bool isUnlock)
	{
		// Only acts in big mode; on other levels the buttons do nothing. If no panel array is
		// stored for the base, one of 64 locked entries is created, saved and read back. Then the
		// entry at the panel number minus one is set, so "99001_3" changes index 2. The panel part
		// must lie from 1 to 64.
		if (_selectLv == 5)
		{//big用
			//QID分割
			string[] tmpStrArr = _textSelectQID.text.Split('_');

			//パスの取得
			string bigmodeKey = tmpStrArr[0];

			//パネル配列取得
			bool[] tmpIsUnlockPanelArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + tmpStrArr[0]);

			//もし新規だったらパスを新規作成
			if (tmpIsUnlockPanelArr == null)
			{
				//配列サイズを作成
				tmpIsUnlockPanelArr = new bool[64];

				//パネル配列を新規保存
				_dataManager.SetIsUnlockPanelInBigmodeQFunc(tmpIsUnlockPanelArr, "id" + tmpStrArr[0]);

				//保存したデータをロードして値を再度取得する
				tmpIsUnlockPanelArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + tmpStrArr[0]);
			}

			//qIDをint型に変換
			int tmpIndex = System.Convert.ToInt32(tmpStrArr[1]) - 1;

			//基本を0から始めているので-1
			tmpIsUnlockPanelArr[tmpIndex] = isUnlock;

			//パネル配列を保存
			_dataManager.SetIsUnlockPanelInBigmodeQFunc(tmpIsUnlockPanelArr, "id" + tmpStrArr[0]);
			//表示
			SetShowStateFunc(_textSelectQID.text);
		}
	}

	/// <summary>
	/// In big mode, opens all 64 panels of the current base and marks every question cleared except
	/// one chosen at random, which stays open but uncleared.
	/// </summary>
	void ClearPanel63()
	{
		if (_selectLv == 5)
		{
			//QID分割
			string[] tmpStrArr = _textSelectQID.text.Split('_');

			// Same create-if-missing step as SetLockStateFunc.
			bool[] tmpIsUnlockPanelArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + tmpStrArr[0]);
			if (tmpIsUnlockPanelArr == null)
			{
				tmpIsUnlockPanelArr = new bool[64];
				_dataManager.SetIsUnlockPanelInBigmodeQFunc(tmpIsUnlockPanelArr, "id" + tmpStrArr[0]);
				tmpIsUnlockPanelArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + tmpStrArr[0]);
			}
			
			//1つ取っといて
			int exceptionNum = UnityEngine.Random.Range(0, 64);

			//基本を0から始めているので-1
			for (int i = 0; i < 64; i++)
			{
				tmpIsUnlockPanelArr[i] = true;

				_dataManager.SetSaveClearQuestionIsClearFunc(true, tmpStrArr[0] + "_" + (i + 1)); //パネルをひらく

				if (i == exceptionNum)
				{ //除外した問題
					// Random.Range with int arguments excludes 64, so exceptionNum is 0–63. If it
					// is 10, question base_11 is first saved as cleared and then set back to
					// uncleared in the same pass.
					_dataManager.SetSaveClearQuestionIsClearFunc(false, tmpStrArr[0] + "_" + (i + 1)); //除外するので閉じる
				}
			}

			//パネル配列を保存
			_dataManager.SetIsUnlockPanelInBigmodeQFunc(tmpIsUnlockPanelArr, "id" + tmpStrArr[0]);
			//表示
			SetShowStateFunc(_textSelectQID.text);
		}
	}

	// ビッグモードをリセット
	void BigmodeReset()
	{
		// Locks all 64 panels, saves every question of the base as uncleared and clears the base's
		// saved all-clear effect flag, so the base starts over.
		if (_selectLv == 5)
		{//big用
			//QID分割
			string[] tmpStrArr = _textSelectQID.text.Split('_');

			//パネル配列取得
			bool[] tmpIsUnlockPanelArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + tmpStrArr[0]);

			//もし新規だったらパスを新規作成
			if (tmpIsUnlockPanelArr == null)
			{
				//配列サイズを作成
				tmpIsUnlockPanelArr = new bool[64];

				//パネル配列を新規保存
				_dataManager.SetIsUnlockPanelInBigmodeQFunc(tmpIsUnlockPanelArr, "id" + tmpStrArr[0]);

				//保存したデータをロードして値を再度取得する
				tmpIsUnlockPanelArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + tmpStrArr[0]);
			}
			//基本を0から始めているので-1
			for (int i = 0; i < 64; i++)
			{
				tmpIsUnlockPanelArr[i] = false;

				//クリア状態削除
				_dataManager.SetSaveClearQuestionIsClearFunc(false, tmpStrArr[0] + "_" + (i + 1));
			}

			//パネル配列を保存
			_dataManager.SetIsUnlockPanelInBigmodeQFunc(tmpIsUnlockPanelArr, "id" + tmpStrArr[0]);

			// The effect flag is keyed by the base as an integer, not by the "id" string used for
			// panels.
			Debug.Log("ビッグモード　clear qNum : " + System.Convert.ToInt32(tmpStrArr[0]));
			//演出を削除
			_dataManager.SetIsShowedBigmodeAllClearEffectFunc(false,System.Convert.ToInt32(tmpStrArr[0]));
			//表示
			SetShowStateFunc(_textSelectQID.text);
		}
	}

	// ビッグモードの全パネルをオープン
	void BigmodeAllUnlock()
	{
		// Unlocks all 64 panels but saves every question as uncleared, so each one still has to be
		// cleared.
		if (_selectLv == 5)
		{//big用
			//QID分割
			string[] tmpStrArr = _textSelectQID.text.Split('_');

			//パネル配列取得
			bool[] tmpIsUnlockPanelArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + tmpStrArr[0]);

			//もし新規だったらパスを新規作成
			if (tmpIsUnlockPanelArr == null)
			{
				//配列サイズを作成
				tmpIsUnlockPanelArr = new bool[64];

				//パネル配列を新規保存
				_dataManager.SetIsUnlockPanelInBigmodeQFunc(tmpIsUnlockPanelArr, "id" + tmpStrArr[0]);

				//保存したデータをロードして値を再度取得する
				tmpIsUnlockPanelArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + tmpStrArr[0]);
			}
			//基本を0から始めているので-1
			for (int i = 0; i < 64; i++)
			{
				tmpIsUnlockPanelArr[i] = true;

				//クリア状態削除
				_dataManager.SetSaveClearQuestionIsClearFunc(false, tmpStrArr[0] + "_" + (i + 1)); //引き続きクリアを獲得しないと駄目
			}

			//パネル配列を保存
			_dataManager.SetIsUnlockPanelInBigmodeQFunc(tmpIsUnlockPanelArr, "id" + tmpStrArr[0]);
			//表示
			SetShowStateFunc(_textSelectQID.text);
		}
	}

	/// <summary>
	/// Marks every question in a level as cleared. The level comes from the first character of the
	/// input field, and 9 stands for big mode, level 5. For example, "30005" gives 3 and list index
	/// 2. The input must start with 1–5 or 9, otherwise the Substring, the conversion or the array
	/// index throws.
	/// </summary>
	void SelectLvAllClearFunc()
	{
		//入力されたlevel内問題すべてクリアする
		string inputStr = _inputFieldSelectQID.text;
		int selectLvNum = System.Convert.ToInt32(inputStr.Substring(0,1));
		if(selectLvNum==9){
			selectLvNum = 5;
		}
		StatusManager myStatusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		// The question lists come from StatusManager, which is found by name on each click.
		QuestionLoadManager.QuestionDataList[] tmpQuestionAry = myStatusManager.QuestionDataListsArr[selectLvNum-1];
		for (int i = 0; i < tmpQuestionAry.Length; i++)
		{
			// Stored QIds carry an "id" prefix that the clear-state keys here do not use, so it is
			// removed.
			_dataManager.SetSaveClearQuestionIsClearFunc(true,tmpQuestionAry[i].QId.Replace("id",string.Empty) ); //パネルをひらく
		}

		SetShowStateFunc(_textSelectQID.text);

	}



	// 問題数をqIDからパス形式に直す
	string[] GetDataPathFunc(string qID)
	{
		// Splits an ID into base and number. For levels 1–4 both parts are the whole ID; in big
		// mode "99001_5" gives ["99001", "5"].
		Debug.Log("GetDataPathFunc qID : " + qID);
		string[] pathArr;
		string qNumber = qID;
		string qBase = qID;

		if (_selectLv == 5)
		{
			//qIDを分割
			qBase = qID.Split('_')[0];
			qNumber = qID.Split('_')[1];
		}
		pathArr = new string[2] { qBase, qNumber };

		return pathArr;
	}

	// 状態を表示する
	void SetShowStateFunc(string qID)
	{

		//入力フォームとqIDに設定
		_textSelectQID.text = qID;
		// Writing the same ID to the label and the input field keeps the selection every handler
		// reads in step with what the user sees.
		_inputFieldSelectQID.text = qID;
		_textIsPanelStateQID.text = string.Empty; //初期化
		_inputFieldClearTimeQID.text = string.Empty; //初期化

		//qIDのパスを取得
		string[] pathArr = GetDataPathFunc(qID);

		//ローカルデータのパス取得
		string pathKey = pathArr[0];
		string tmpQStateKey = "QuestionState_Q" + pathArr[1];

		// Big mode also shows the panel's lock state. If none is saved, a 64-entry locked array
		// for the base is created first. The panel number must be 1–64 for the index below.
		if (_selectLv == 5)
		{    //big用
			//パネルの情報を取得
			bool[] isUnlockPanelInBigmodeArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + pathArr[0]);

			//もし新規だったらパスを新規作成
			if (isUnlockPanelInBigmodeArr == null)
			{
				//配列サイズを作成
				isUnlockPanelInBigmodeArr = new bool[64];

				//パネル配列を新規保存
				_dataManager.SetIsUnlockPanelInBigmodeQFunc(isUnlockPanelInBigmodeArr,"id" + pathArr[0]);

				//保存したデータをロードして値を再度取得する
				isUnlockPanelInBigmodeArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc("id" + pathArr[0]);
			}

			//パネルの値を表示
			_textIsPanelStateQID.text = "panel:" + isUnlockPanelInBigmodeArr[System.Convert.ToInt32(pathArr[1]) - 1];

			//ローカルデータのパス取得
			string[] bigmodePathStrArr = GetBigmodePathStrArr(pathArr);
			pathKey = bigmodePathStrArr[0];
			tmpQStateKey = bigmodePathStrArr[1];
		}
		else
		{
			//テキストボックスを初期化
			_inputFieldClearTimeQID.text = string.Empty;
		}
		//保存しているデータからstateを求める
		_textIsClearQID.text = "isClear:" + _dataManager.GetSaveClearQuestionIsClearFunc(qID);
		//保存しているデータから初回クリア済み判定を求める
		_textIsFirstClearQID.text = "isFirstClear:" + _dataManager.GetIsFirstClearQuestionFunc(qID);
		// These queries use the full ID string, such as "99001_5" in big mode or "10001"
		// otherwise.
		_textIsTargetTimeClear.text = "isTargetTimeClear:" + _dataManager.GetIsAcquiredTargetTimeClearBonusQuestionFunc(qID);
		_textIsClearTimeQID.text = "clearTime:" + _dataManager.GetSaveClearQuestionBestTimeFunc(qID);
	}

	// ボタンのlv数字からqIdにセットする
	void SetQIDFromLvFunc(int lvNum)
	{
		// The level is set before the ID is built, so SetShowStateFunc parses it in the matching
		// format.
		_selectLv = lvNum;

		//qId作成
		string qID = string.Empty;
		if (lvNum == 1)
		{
			qID = "10001";
		}
		else if (lvNum == 2)
		{
			qID = "20001";
		}
		else if (lvNum == 3)
		{
			qID = "30001";
		}
		else if (lvNum == 4)
		{
			qID = "40001";
		}
		else if (lvNum == 5)
		{
			qID = "99001_1";
		}

		//表示と保存
		SetShowStateFunc(qID);
	}

	// ビッグ判定
	int GetLvMinQNumFunc(int qNum)
	{
		// Returns the first ID of the band containing qNum: 35000 gives 30001 and 99002 gives
		// 99001. Anything at or below 10000 gives 0, so stepping has no floor there.
		if (qNum > 99000)
		{
			return 99001;
		}
		if (qNum > 40000)
		{
			return 40001;
		}
		if (qNum > 30000)
		{
			return 30001;
		}
		if (qNum > 20000)
		{
			return 20001;
		}
		if (qNum > 10000)
		{
			return 10001;
		}
		return 0;
	}

	// bigmodeの地庫がどうなっているか
	string[] GetBigmodePathStrArr(string[] strArr)
	{
		//strArr[] 0:bigmodeのとき 1:何番目の0->63
		string tmpQNumPath = strArr[0] + "_" + strArr[1];
		string qBase = strArr[0];
		// For ["99001", "5"] this gives base "99001" and the path
		// "Q99001_5/QuestionState_Q99001_5".
		string qStatePath = "Q" + tmpQNumPath + "/QuestionState_Q" + tmpQNumPath;
		return new string[] { qBase, qStatePath };
	}

	// qNumからlv数字にセットする
	void SetLvNumFromQIDFunc(string qID)
	{
		// Switches to big mode only when the ID contains "_" and splits into exactly two parts.
		// Otherwise the level is left as it was, including for plain numeric IDs.
		if (qID.Contains("_"))
		{
			string[] tmpStrArr = qID.Split('_');
			//文字数チェック
			if (tmpStrArr.Length != 2)
			{
				//エラー
				return;
			}

			_selectLv = 5;
		}

	}
}
