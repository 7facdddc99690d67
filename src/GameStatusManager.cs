/*
 * Runs one puzzle session. On start it shows a loading canvas and registers each canvas with its
 * camera on the StatusManager. It then waits until a DataManager object exists, loads the picture
 * for the selected question, and lets QuestionManager and then BlockManager build the question and
 * the grid. Finally it restores the saved play time. Update adds frame time to PlayTime only after
 * initialization has finished and until the game is cleared. Static fields such as Col, Row,
 * CanTap, IsGameClear and the controller lock state are read by other scripts without a reference
 * to this component.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameStatusManager : MonoBehaviour {

	// 暗号化のパスワード
	public static string ES2Pass = "ES2_PASSWORD_PLACEHOLDER";

	// フィールド横縦数
	public static int Col;
	public static int Row;

	// Control
	public enum ControllerLockStateType{LOCK_WHITE,LOCK_CROSS,LOCK_PAINT,NONE};
	/// <summary>
	/// Both lock states are set back to NONE in Start, because static values keep their state from
	/// the previous scene.
	/// </summary>
	public static ControllerLockStateType ControllerLockState;
	public static ControllerLockStateType OldControllerLockState;

	public enum ControllerTapDownStateType{TAP_DOWN_WHITE,TAP_DOWN_CROSS,TAP_DOWN_PAINT,NONE};
	/// <summary>
	/// The field initializer copies the static value once, when the component is created, so later
	/// changes to ControllerTapDownState do not show here.
	/// </summary>
	public ControllerTapDownStateType ControllerTapDownStateA = ControllerTapDownState;
	public static ControllerTapDownStateType ControllerTapDownState = ControllerTapDownStateType.NONE;

	[SerializeField]
	private BlockManager _blockManager;
	[SerializeField]
	private QuestionManager _questionManager;
	[SerializeField]
	private Text _debugText;
	[SerializeField]
	private Canvas _nowLoadingCanvas;
	[SerializeField]
	private GameClearManager _gameClearManager;
	[SerializeField]
	private ResultMonitorManager _resultMonitorManager;
	[SerializeField]
	private BlockHistoryManager _blockHistoryManager;
	[SerializeField]
	private Canvas[] _canvasArr;
	[SerializeField]
	private Camera[] _cameraArr;

	public static bool IsGameClear;
	public static bool IsDailyChallenge;
	public float PlayTime;
	public Texture2D ClearImageTexture2D;
	public static bool CanTap;
	private bool _isInited;
	private DataManager _dataManager;

	private string _saveQuestionFileStr;
	private StatusManager _statueManager;

	private StatusManager _statusManager;
	private SoundManager _soundManager;

	void Awake(){
		if(string.IsNullOrEmpty(StatusManager.NowSceneName)){
			StatusManager.NowSceneName = "Game";
		}
	}

	void Start () {
		if(_debugText){
			_debugText.text = string.Empty;
		}

		ControllerLockState = ControllerLockStateType.NONE;
		OldControllerLockState = ControllerLockStateType.NONE;

		StartCoroutine( InitFunc() );
	}

	private IEnumerator InitFunc(){
		CanTap = true;
		_isInited = false;
		IsGameClear = false;

		_nowLoadingCanvas = Instantiate( Resources.Load<Canvas>( "Common/CanvasNowLoading" ) );
		_nowLoadingCanvas.gameObject.SetActive( true );

		_statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		// Canvases and cameras are paired by index, so _cameraArr needs at least as many entries
		// as _canvasArr.
		for (int a = 0; a < _canvasArr.Length; a++){
			_statusManager.SetCanvasAcceptValFunc(_canvasArr[a],_cameraArr[a]);
		}

		// データの検索
		while( !_dataManager )
		{
			// The yield comes before each search, so the loop looks for DataManager once per frame
			// until the object exists.
			yield return null;
			GameObject dataManagerGO = GameObject.Find( "DataManager" );
			if( dataManagerGO ) _dataManager = dataManagerGO.GetComponent<DataManager>();
		}

		// データの読み込み
		yield return StartCoroutine( LoadClearImageFunc() );

		// 問題の作成
		yield return StartCoroutine( _questionManager.InitFunc() );

		// マスの作成
		yield return StartCoroutine( _blockManager.InitFunc() );

		// For level 5 this path is replaced by the split-id layout. For example, question 990013
		// gives GameData/QuestionState/Q99001/99001_3/QuestionState_Q99001_3.es.
		_saveQuestionFileStr = "GameData/QuestionState/Q" + StatusManager.SelectQuestion + "/QuestionState_Q" + StatusManager.SelectQuestion + ".es";
		if(StatusManager.SelectLevel == 5){
			_saveQuestionFileStr = GetBigmodePathQStateStrFunc();
		}

		// プレイ時間の取得
		GetPlayTimeFunc();

		// The loading canvas is removed only after the image, the question and the grid have all
		// finished loading.
		Destroy( _nowLoadingCanvas.gameObject );

		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_soundManager.ChangeBGMFunc();
		// This is set last, so Update starts adding to PlayTime only after the restored value is
		// in place.
		_isInited = true;
	}

	/// <summary>
	/// Splits the id's decimal text into its first five digits and the rest, joined by an
	/// underscore. The id needs at least five digits, or Substring throws.
	/// </summary>
	private string GetBigmodePathQStateStrFunc(){
		int id = StatusManager.SelectQuestion;
		string bigID = id.ToString().Substring(0, 5);
		string panelID = bigID + "_" + id.ToString().Substring(5);
		return "GameData/QuestionState/Q" + bigID + "/" + panelID + "/QuestionState_Q" + panelID + ".es";
	}

	void Update () {
		if(_isInited && !IsGameClear){
			PlayTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Uses the cached PNG when it exists; otherwise it downloads the picture. On a download error
	/// it returns without setting ClearImageTexture2D.
	/// </summary>
	private IEnumerator LoadClearImageFunc(){
		bool isBigmode = false;
		Texture2D texture = null;

		string fileName = "GameData/LocalCacheQData/id" + StatusManager.SelectQuestion + "/id" + StatusManager.SelectQuestion + ".png";
		// ローカルに保存済みの場合
		if ( ES2.Exists( fileName ) )
		{
			texture = ES2.Load<Texture2D>( fileName );
			// A cached file that fails to load is deleted and the load restarts, which then takes
			// the server branch. The caller waits for the restarted load.
			if (texture == null)
			{
				ES2.Delete( fileName );
				yield return StartCoroutine( LoadClearImageFunc());
				yield break;
			}
		}
		// 取得できていない場合
		else
		{
			string serverURL = StatusManager.ServerBaseURL;
			if(StatusManager.IsDebugMode){
				serverURL = serverURL.Replace("release", "dev");
			}
			string serverFileName = serverURL + "id" + StatusManager.SelectQuestion + "/id" + StatusManager.SelectQuestion + ".png";
			int qID = StatusManager.SelectQuestion;
			// Ids above 99000 use the split layout. For example, 990013 gives
			// .../id99001/id99001_3/id99001_3.png.
			if(qID > 99000){
				isBigmode = true;
				string bigID = qID.ToString().Substring(0, 5);
				string panelID = bigID + "_" + qID.ToString().Substring(5);
				serverFileName = serverURL + "id" + bigID + "/id" + panelID + "/id" + panelID + ".png";
			}
			var www = new WWW( serverFileName );

			while(!www.isDone)
			{
				yield return null;
			}

			if(!string.IsNullOrEmpty(www.error)){
				_statueManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
				// オフラインの場合はページ遷移を待つ
				if(!_statueManager.IsNetworkConnectFunc(false)){
					yield break;
				}
				// Online, QuestionManager's load of the same picture shows the error (qm001).
				yield break;
			}

			texture = www.texture;
		}
		// Clamp and point filtering keep the edges sharp and each pixel a hard square when scaled.
		// Apply uploads the settings to the GPU.
		ClearImageTexture2D = texture;
		ClearImageTexture2D.wrapMode = TextureWrapMode.Clamp;
		ClearImageTexture2D.filterMode = FilterMode.Point;
		ClearImageTexture2D.Apply();
	}

	public void GameClearFunc(){
		// Set before the clear manager runs, so Update stops the timer at once.
		IsGameClear = true;
		if(_debugText){
			_debugText.text = "GameClear";
		}
		_gameClearManager.GameClearFunc();
	}

	/// <summary>
	/// Returns the five-digit prefix and the relative state path. For example, 990013 gives
	/// {"99001", "Q99001_3/QuestionState_Q99001_3"}.
	/// </summary>
	private string[] GetBigmodePathStrArr(){
		int id = StatusManager.SelectQuestion;
		string bigID = id.ToString().Substring(0, 5);
		string panelID = bigID + "_" + id.ToString().Substring(5);
		string panelPathStr = "Q" + panelID + "/QuestionState_Q" + panelID;
		return new string[]{bigID,panelPathStr};
	}

	public void SavePlayingTimeFunc(){
		// The cast truncates to whole seconds, so 65.7 is saved as 65.
		_dataManager.SetSaveQuestionPlayTimeFunc((int)PlayTime,StatusManager.SelectQuestion.ToString());
	}

	public void ResetPlayingTimeFunc(){
		_dataManager.SetSaveQuestionPlayTimeFunc(0,StatusManager.SelectQuestion.ToString());
	}

	private void GetPlayTimeFunc(){
		PlayTime = _dataManager.GetSaveQuestionPlayTimeFunc(StatusManager.SelectQuestion.ToString());
	}

	/// <summary>
	/// Clears the board, the running timer and its saved value, the result texture and the move
	/// history.
	/// </summary>
	public void GameResetFunc(){
		_blockManager.ResetFunc();
		PlayTime = 0;
		ResetPlayingTimeFunc();
		_resultMonitorManager.ResetTextureFunc();
		_blockHistoryManager.ResetFunc();
	}

	/// <summary>
	/// Stops InitFunc and the image load if the component is disabled while they are still running.
	/// </summary>
	void OnDisable () {
		StopAllCoroutines();
	}
}
