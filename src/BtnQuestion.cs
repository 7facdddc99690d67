/*
 * Turns a question button or panel into an entry to the game. The first InitFunc call adds a click
 * listener, creating a Button if none exists. On click, it checks that SelectStageManager still
 * accepts taps. For levels 3 and 4 it charges one stamina, or opens the stamina purchase dialog
 * when none is left. It then stores the question in StatusManager, records the last selected
 * question in DataManager and loads the Game scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 問題ボタン（問題リストのプレハブ、ビッグモードのパネル）
/// </summary>
public class BtnQuestion : MonoBehaviour
{
	// 問題番号（IDから"id"と"_"を除いたもの）
	public int QNum;
	// 問題のレベル（QLv）
	public int QLvNum;
	// 問題名
	public string QName;

	// 背景
	public Image ImageBG;
	// 問題の画像
	public Image ImageQ;
	// 初回クリアボーナス
	public Image ImageFirstClearBonus;
	// 目標タイムクリアボーナス
	public Image ImageTargetTimeClearBonus;
	public Text TextQNum;
	public Text TextName;
	public Text TextClearTime;
	public Text TextContinue;
	// レベルの星（5個）
	public GameObject[] LevelStarGOArr;

	// タップ設定済み
	bool _isInited;

	void Start(){
		InitFunc();
	}

	/// <summary>
	/// タップを設定する（何度呼ばれても1回だけ）
	/// </summary>
	public void InitFunc(){
		// Start and outside callers may both call this, and the guard keeps the listener from
		// being added twice.
		if( _isInited ){
			return;
		}
		_isInited = true;
		// ビッグモードのパネルはButtonなしで作られる
		Button btn = GetComponent<Button>();
		if( !btn ){
			btn = gameObject.AddComponent<Button>();
		}
		btn.onClick.AddListener( GotoGameFunc );
	}

	/// <summary>
	/// この問題のゲームへ（スタミナはTitleManagerと同じ）
	/// </summary>
	void GotoGameFunc(){
		SelectStageManager selectStageManager = GameObject.Find("SelectStageManager").GetComponent<SelectStageManager>();
		if( !selectStageManager.CanBtnQTouch ){
			return;
		}
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayClickSEFunc( gameObject );

		int lvNum = StatusManager.SelectLevel;
		//スタミナ
		if( lvNum == 3 || lvNum == 4 ){
			// A dialog already open blocks the tap, so repeated taps open only one dialog.
			if( GameObject.Find("CanvasDialogPurchaseStamina") ){
				return;
			}
			StaminaManager staminaManager = GameObject.Find("StaminaManager").GetComponent<StaminaManager>();
			if( staminaManager.GetStaminaNumFunc() >= 1 ){
				staminaManager.ConsumeStaminaFunc();
			}else{
				GameObject dialogGO = Instantiate( Resources.Load<GameObject>("Common/CanvasDialogPurchaseStamina") );
				dialogGO.transform.localPosition = Vector3.zero;
				dialogGO.transform.localScale = Vector3.one;
				dialogGO.SetActive( true );
				dialogGO.name = "CanvasDialogPurchaseStamina";
				return;
			}
		}
		// 遷移中は他の問題を押せないように
		selectStageManager.CanBtnQTouch = false;

		StatusManager.SelectQuestion = QNum;
		StatusManager.SelectQuestionName = QName;
		StatusManager.SelectQuestionLvNum = QLvNum;
		GameObject.Find("StatusManager").GetComponent<StatusManager>().GetTargetTimeFunc( lvNum, QLvNum, QNum );

		// 最後に選んだ問題（レベル内の番号、ビッグモードは"_"の後のパネル番号）
		DataManager dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		if( lvNum == 5 ){
			// Example: QNum 5000112 gives the text "5000112", and Substring(5) keeps "12", so
			// panel 12 is stored.
			int panelNum = Convert.ToInt32( QNum.ToString().Substring( 5 ) );
			dataManager.SetLastSelectQuestionEveryLvFunc( panelNum, lvNum );
			dataManager.SetLastSelectBigmodeQNumFunc( panelNum );
		}else{
			// Example: level 2 with QNum 20015 stores 15, the question's number within its level.
			dataManager.SetLastSelectQuestionEveryLvFunc( QNum - lvNum * 10000, lvNum );
		}

		GameStatusManager.IsDailyChallenge = false;
		StatusManager.OldSceneName = "SelectStage";
		StatusManager.NowSceneName = "Game";
		SceneManager.LoadScene( StatusManager.NowSceneName );
	}
}
