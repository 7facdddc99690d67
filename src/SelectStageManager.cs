/*
 * Runs a Unity stage-select screen. Start finds the shared manager objects by name, and once the
 * JSON data is ready InitFunc restores the last level and big-mode page and wires the share
 * buttons. UpdateQuestionListFunc is the hub. It recolours the header, stops this component's
 * coroutines, and rebuilds one of two views: the normal two-column list of question buttons
 * (UpdateNormalPageFunc starts one SetQBtnFunc per question) or a big-mode page of 8-wide panels
 * over a base picture (UpdateBigmodeFunc). Images come from an ES2 local cache or the server and
 * are copied into ARGB32 point-filtered textures before becoming sprites. _oldSelectLevel and
 * _oldBigmodePage record what is already built, and setting either to -1 forces the next rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

/// <summary>
/// ステージセレクト処理マネージャー
/// </summary>
public class SelectStageManager : MonoBehaviour
{

	// Question GameObject Prefab
	[SerializeField] GameObject _btnQPrefabGO;

	// ボタンを生成するGameObject
	[SerializeField] GameObject _btnRootGO;
	// ビッグモード ボタンを生成するGameObject
	[SerializeField] GameObject _btnRootBigmodeGO;

	// 背景
	[SerializeField] Image _bg = null;
	// ヘッダーの背景
	[SerializeField] Image _headerBG = null;
	// 戻るボタンの背景
	[SerializeField] Image _backBtnBG = null;
	// ビッグモードの絵有り
	[SerializeField] Image _imageBigmodeBW = null;
	// ビッグモードの絵名前
	[SerializeField] Image _imageBigmodeName = null;
	// Ssビックモードコンプリートアイコン
	[SerializeField] BigmodeComplete _bigmodeComplete = null;

	public Sprite SpriteFirstClearBonusWhite;

	/// <summary>
	/// Assigned to the first-clear bonus image of every cleared question button in SetQBtnFunc.
	/// </summary>
	public Sprite SpriteFirstClearBonus;

	public Sprite SpriteTargetTimeClearBonusWhite;

	/// <summary>
	/// Assigned in SetQBtnFunc only when the target-time bonus for that question has been acquired.
	/// </summary>
	public Sprite SpriteTargetTimeClearBonus;

	// ビッグモードの絵有り 初期位置
	Vector3 _imageBigmodeBWDefPosV3;
	// ビッグモードの絵名前 初期位置
	Vector3 _imageBigmodeNameDefPosV3;
	// ビッグモードの絵有り 初期サイズ
	Vector2 _imageBigmodeBWDefScaleV2;
	// ビッグモードの絵名前 初期サイズ
	Vector2 _imageBigmodeNameDefScaleV2;
	// クリア状況
	[SerializeField] Text _textClearState = null;
	// スクロールビュー
	[SerializeField] GameObject _scrollViewContenGO = null;
	// スクロールビューのボタン
	[SerializeField] GameObject _scrollViewBtnContenGO = null;
	// どのブロックも選んでいない時に表示
	[SerializeField] Canvas _nowLoadingCanvas = null;
	// ビッグモード戻るボタン
	[SerializeField] Button _btnBackBigmode = null;
	// ビッグモード進むボタン
	[SerializeField] Button _btnNextBigmode = null;
	// ビッグモードツイートボタン
	[SerializeField] Button _btnTwitter = null;
	// ビッグモードインスタボタン
	[SerializeField] Button _btnInsta = null;
	// パネルNumフォント
	[SerializeField] Font _fontPanelNum = null;
	// QNumフォント
	[SerializeField] Font _fontBtnQNum = null;
	// クリア時間フォント
	[SerializeField] Font _fontBtnQClearTime = null;
	// クリアデバイスフォント
	[SerializeField] Font _fontBtnQDevice = null;

	// ガチャできるパネルがないアナウンス
	[SerializeField] Button _btnGetPanelExplain = null;
	// パネルなしイメージ
	[SerializeField] Image _imageNohasPanel = null;
	// レベル数ボタン配列
	[SerializeField] BtnSelectLevel[] _btnSelectLevelArr = null;
	// 半透明状態にするcanvas
	[SerializeField] Canvas _canvas = null;

	// 問題ボタンをタッチできるかのフラグ
	public bool CanBtnQTouch{
		get;
		set;
	}

	// ゲームの状態を管理するステータスマネージャー
	StatusManager _statusManager;

	// 前回選択していたレベル
	int _oldSelectLevel;
	// データマネージャー
	DataManager _dataManager;
	ColorManager _colorManager;
	SoundManager _soundManager;

	/// <summary>
	/// Distinct base IDs, each being the part of a level-5 QId before the first '_', kept in
	/// first-seen order. _bigmodePageNum indexes this list. InitFunc creates it and
	/// UpdateBigmodeFunc fills it, using Contains to skip IDs already present.
	/// </summary>
	List<string> _bigmodeBaseIDArr;
	// ビッグモードのページ番号
	int _bigmodePageNum;
	// 前回選択していたビッグモードのページ番号
	int _oldBigmodePage;
	// 選択しているビッグモードの絵画の名前
	string _selectBigmodeQName;
	// クリアしている問題数
	int _clearCnt;
	// 広告マネージャー
	AdManager _adManager;

	/// <summary>
	/// 初期処理
	/// </summary>
	private void Start(){
		// An empty previous scene name means the scene was started directly. Debug mode then makes
		// the image loaders swap "release" for "dev" in the server URL.
		if( string.IsNullOrEmpty( StatusManager.OldSceneName ) ){
			StatusManager.IsDebugMode = true;
		}
		// 問題有効切り替え
		CanBtnQTouch = true;
		// The loading canvas covers the screen from the first frame. InitFunc hides it after its
		// 0.21 s wait.
		_nowLoadingCanvas.gameObject.SetActive( true );
		// GameObject.Find returns null when no object has that name, so each of these managers
		// must exist in the scene or the GetComponent call throws.
		_statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		_statusManager.SetCanvasAcceptValFunc(_canvas, null);
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_colorManager = GameObject.Find("ColorManager").GetComponent<ColorManager>();
		_adManager = GameObject.Find("AdManager").GetComponent<AdManager>();

		if( string.IsNullOrEmpty( StatusManager.NowSceneName ) ){
			StatusManager.NowSceneName = "SelectStage";
		}
		_soundManager.ChangeBGMFunc();

		// When the JSON data is not ready, Start skips InitFunc. Because InitFunc is public, the
		// screen stays under the loading canvas until something else starts it.
		if( StatusManager.IsInitedJsonFile ){
			StartCoroutine(InitFunc());
		}
	}

	/// <summary>
	/// 初速処理コルーチン
	/// </summary>
	public IEnumerator InitFunc(){
		// ビッグモードで前回選択したallQ（元絵）のページ番号が格納
		_oldBigmodePage = -1;
		// Holds the painting name used in the share message. UpdateBigmodeFunc sets it from the
		// first question of the page.
		_selectBigmodeQName = string.Empty;
		// This is a one-shot flag. It is cleared before the interstitial is shown, so the ad
		// appears once per game clear.
		if(_statusManager.IsGameClearShowInsteAd){
			_statusManager.IsGameClearShowInsteAd = false;
			_adManager.ShowInsteAdFunc();
		}
		// 端末に入っているまだ購入していない場合のフォントを取得
		_fontBtnQDevice = Font.CreateDynamicFontFromOSFont("Arial",30);

		// ビッグモード元絵のIDのリスト
		_bigmodeBaseIDArr = new List<string>();
		// ビッグモード系を隠しておく
		_btnRootBigmodeGO.gameObject.SetActive( false );
		_bigmodeComplete.gameObject.SetActive( false );

		// ローディング画面
		_nowLoadingCanvas.gameObject.SetActive( true );

		// ビッグモードの絵有り 初期位置設定
		_imageBigmodeBWDefPosV3 = _imageBigmodeBW.transform.localPosition;
		// Captures the layout of the serialized big-mode images before UpdateBigmodeFunc destroys
		// them. Each rebuild creates new Image objects and restores these positions and sizes on
		// them.
		_imageBigmodeBWDefScaleV2 = _imageBigmodeBW.GetComponent< RectTransform >().sizeDelta;
		_imageBigmodeNameDefPosV3 = _imageBigmodeName.transform.localPosition;
		_imageBigmodeNameDefScaleV2 = _imageBigmodeName.GetComponent< RectTransform >().sizeDelta;
		// Both images stay hidden until a big-mode page loads its pictures.
		_imageBigmodeBW.gameObject.SetActive( false );
		_imageBigmodeName.gameObject.SetActive( false );

		_imageNohasPanel.gameObject.SetActive( false );

		_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		// レベル配列番号
		_oldSelectLevel = 0;

		// Coming from the title keeps the level and question already in StatusManager. From any
		// other scene both are restored from saved data.
		if(StatusManager.OldSceneName != "Title"){
			// 最後に選んだレベル番号
			StatusManager.SelectLevel = _dataManager.GetLastSelectStageLevelFunc();
			StatusManager.SelectQuestion = _dataManager.GetLastSelectQuestionEveryLvFunc( StatusManager.SelectLevel );
		}
		// This must run after the level is restored, because the strip offset depends on
		// SelectLevel.
		SetScrollViewBtnPosFunc();

		// Twitterに絵画を投稿
		_btnTwitter.onClick.RemoveAllListeners();
		// Listeners are removed first so that running InitFunc again does not stack duplicate
		// share handlers.
		_btnTwitter.onClick.AddListener(() => {
			ShareBigmodeImageFunc("twitter");
		});

		// Instagramに絵画を投稿
		_btnInsta.onClick.RemoveAllListeners();
		_btnInsta.onClick.AddListener(() => {
			ShareBigmodeImageFunc("insta");
		});

		// The saved page is copied into StatusManager, which UpdateBigmodeFunc compares with
		// _oldBigmodePage to decide whether to rebuild.
		_bigmodePageNum = _dataManager.GetLastSelectBigmodeNumFunc();
		StatusManager.SelectBigmodeNum = _bigmodePageNum;

		yield return new WaitForSeconds(0.21f);
		_nowLoadingCanvas.gameObject.SetActive( false );

		ShowDialogReviewFunc();

		// UpdateQuestionListFunc resets every level button sprite, so the current level is
		// highlighted afterwards.
		UpdateQuestionListFunc();
		InitSetBtnSpriteFunc();
	}


	/// <summary>
	/// ビッグモードイメージシェア
	/// </summary>
	private void ShareBigmodeImageFunc( string shareTypeStr ){

		// A copy is resized to 640x640, so the shown picture keeps its own texture.
		Texture2D shareImageTexture2d = Instantiate(_imageBigmodeBW.sprite.texture);
		// Point filtering keeps pixel edges hard on the 640x640 copy that is shared.
		shareImageTexture2d.filterMode = FilterMode.Point;
		TextureScale.Point(shareImageTexture2d, 640, 640);
		shareImageTexture2d.Apply();

		// Combines a fixed size label with the painting name recorded by UpdateBigmodeFunc.
		string msgStr = "160ｘ160 『" + _selectBigmodeQName + "』";

		// Any share type other than "twitter" goes to Instagram.
		if( shareTypeStr == "twitter" ){
			GameObject twitterManagerGO = GameObject.Find("TwitterManager");
			// Without a TwitterManager object the tweet is skipped silently. The coroutine runs on
			// TwitterManager, so StopAllCoroutines on this component does not cancel it.
			if(twitterManagerGO){
				TwitterManager twitterManager = twitterManagerGO.GetComponent<TwitterManager>();
				twitterManager.StartCoroutine(twitterManager.TweetFunc( msgStr, "#ロジック2018 https://share.example/logic", shareImageTexture2d ));
			}
		}else{
			UM_ShareUtility.InstagramShare( msgStr, shareImageTexture2d );
		}
	}


	/// <summary>
	/// ビッグモードじゃない時はquestionListScrollViewのコンテナの配置を綺麗にする
	/// </summary>
	private void SetScrollViewBtnPosFunc(){
		// コンテナの配置を変更
		RectTransform scrollViewBtnRt = _scrollViewBtnContenGO.GetComponent< RectTransform >();
		// Sets the horizontal offset of the level-button strip: levels 1 and 5 sit at 0, level 2
		// at -135 and every other level at -270. For example, level 4 gives -270. The y value is
		// kept.
		if( StatusManager.SelectLevel == 5 || StatusManager.SelectLevel == 1 ){
			scrollViewBtnRt.localPosition = new Vector2( 0f, scrollViewBtnRt.localPosition.y );
		}else if( StatusManager.SelectLevel == 2 ){
			scrollViewBtnRt.localPosition = new Vector2( -135, scrollViewBtnRt.localPosition.y );
		}else{
			scrollViewBtnRt.localPosition = new Vector2( -270, scrollViewBtnRt.localPosition.y );
		}
	}

	/// <summary>
	/// ビッグモードからの創刊時にquestionListをスクロール
	/// </summary>
	private IEnumerator SetScrollViewQlistPosFunc( int qGOLen ){
		// コンテナの配置を変更
		RectTransform qListContentRt = _scrollViewContenGO.GetComponent< RectTransform >();
		// 作成途中にタッチされたらダメなのでDoKill;
		qListContentRt.DOKill();

		// Re-reads the saved question for the current level so the list can scroll to it.
		StatusManager.SelectQuestion = _dataManager.GetLastSelectQuestionEveryLvFunc( StatusManager.SelectLevel );
		// Converts the 1-based question number to a 0-based index, clamped at 0.
		int underQ = StatusManager.SelectQuestion;
		underQ--;
		if(underQ < 0){
			underQ = 0;
		}

		// There are two buttons per row, and underQ / 2 is already integer division. Example:
		// question 7 gives underQ 6, row 3 and a goal of 172 * 3 = 516.
		float rowNum = Mathf.Floor(underQ / 2);
		float goalPosY = 0;
		goalPosY = 172f * rowNum + 18 - 18;

		// Caps the scroll so the last five rows stay visible. Example: 21 children give 21 / 2 =
		// 10 rows and a cap of 172 * 5 = 860. When the cap is 0 or less (11 or fewer children), no
		// cap applies.
		float maxPosY = 172f * ( Mathf.Floor( qGOLen / 2 ) - 5 );
		if(goalPosY > maxPosY && maxPosY > 0){
			goalPosY = maxPosY;
		}
		if( goalPosY < 0 ){
			goalPosY = 0;
		}

		// 作った個数と問題数が同じになるまで待つ
		while( _scrollViewContenGO.transform.childCount != qGOLen ){
			yield return null;
		}

		// スクロール位置設定
		qListContentRt.DOLocalMoveY( goalPosY, 0.5f ).SetEase( Ease.OutSine )
		.SetDelay(0.05f);
	}

	/// <summary>
	/// クリア問題数をカウントして指定数以上いたらレビューのアプリ起動ダイアログ表示
	/// </summary>
	private void ShowDialogReviewFunc(){
		// Any positive showReviewCnt means the review dialog was already handled, so nothing is
		// shown.
		int showReviewCntInt = _dataManager.GetCntNumFunc( "showReviewCnt" );
		if( showReviewCntInt > 0 ){
			return;
		}

		// クリア問題数
		int clearQcntForReviewInt = _dataManager.GetCntNumFunc( "clearQcntForReview" );
		// The dialog appears once six or more questions are counted. This method reads the
		// counters but never changes them.
		if( clearQcntForReviewInt > 5 ){
			// アプリのレビュー表示
			GameObject canvasReviewGO = Instantiate( Resources.Load<GameObject>("Common/CanvasReview") );
			canvasReviewGO.transform.localScale = Vector3.one;
			canvasReviewGO.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// ガチャ時にビッグモードボタン生成
	/// </summary>
	public void UpdateBigmodeFromGachaManagerFunc( int bigmodePageNum ){
		// Jumps to the page chosen by the gacha and saves it. Setting _oldBigmodePage to -1
		// defeats the same-page check in UpdateBigmodeFunc, so the page is rebuilt.
		_bigmodePageNum = bigmodePageNum;
		StatusManager.SelectBigmodeNum = _bigmodePageNum;
		_dataManager.SetLastSelectBigmodeNumFunc( _bigmodePageNum );
		_oldBigmodePage = -1;
		UpdateQuestionListFunc();
	}

	/// <summary>
	/// ビッグモード画面で「戻る」か「進む」ボタンを押した後の処理
	/// </summary>
	/// <param name="isNext">If set to <c>true</c> 次へ.</param>
	public void UpdateBigmodePageFunc( bool isNext ){

		// The page is clamped to the range of base IDs. Example: with 4 IDs, page 3 plus "next"
		// gives 4, which is clamped back to 3. "Back" stops at 0.
		if( isNext ){
			_bigmodePageNum += 1;
			// 配列数を超えないようにする
			if( _bigmodePageNum > _bigmodeBaseIDArr.Count - 1 ){
				_bigmodePageNum = _bigmodeBaseIDArr.Count - 1;
			}
		}else{
			_bigmodePageNum -= 1;
			if( _bigmodePageNum < 0 ){
				_bigmodePageNum = 0;
			}
		}

		// 選択したビットmドのページ更新
		StatusManager.SelectBigmodeNum = _bigmodePageNum;
		// 選択したビットmドのページ更新
		_dataManager.SetLastSelectBigmodeNumFunc( _bigmodePageNum );
		// Setting this to -1 forces UpdateBigmodeFunc to rebuild even if the number did not
		// change.
		_oldBigmodePage = -1;
		UpdateQuestionListFunc();
	}

	/// <summary>
	/// QuestionListを更新
	/// </summary>
	public void UpdateQuestionListFunc(){

		// Stops every coroutine on this component, including half-built buttons, image loads and
		// the scroll coroutine, so an earlier build cannot keep adding objects.
		StopAllCoroutines();
		// Colour indexes used on this screen: 0 for the header and back button, 1 for the
		// background, 2 for cleared buttons and 3 for in-progress buttons.
		Color[] colorArr = _colorManager.GetStageSelectColorArrFunc();
		_bg.color = colorArr[1];
		_headerBG.color = colorArr[0];
		_backBtnBG.color = colorArr[0];

		// ビックモードならレベル5
		bool isBigmode = StatusManager.SelectLevel == 5;

		// Every level button is reset here. Only the big-mode branch re-highlights, so callers of
		// the normal path highlight afterwards, as InitFunc does.
		ResetBtnSpriteFunc();

		// The share buttons are hidden on every refresh. Only a fully cleared big-mode page shows
		// them again.
		_btnTwitter.gameObject.SetActive(false);
		_btnInsta.gameObject.SetActive(false);

		if( isBigmode ){
			StopAllCoroutines();
			// ビッグモード
			StartCoroutine(UpdateBigmodeFunc());
			InitSetBtnSpriteFunc();
		}else{
			StopAllCoroutines();
			StartCoroutine(UpdateNormalPageFunc());
		}

		// 選択したレベル更新
		_dataManager.SetLastSelectStageLevelFunc( StatusManager.SelectLevel );
	}

	/// <summary>
	/// ボタンスプライトを探して設定する。
	/// </summary>
	private void InitSetBtnSpriteFunc(){
		// SelectLevel is 1-based, so the button array must hold one button per level, in level
		// order.
		_btnSelectLevelArr[ (StatusManager.SelectLevel - 1) ].SetBtnSpriteFunc();
	}


	/// <summary>
	/// 選択状態のレベルボタンの画像を元に戻す
	/// </summary>
	public void ResetBtnSpriteFunc(){
		for( int i = 0; i < _btnSelectLevelArr.Length; i++ ){
			_btnSelectLevelArr[i].ResetBtnSpriteFunc();
		}
	}

	/// <summary>
	/// 通常のレベル選択表示
	/// </summary>
	private IEnumerator UpdateNormalPageFunc(){
		_nowLoadingCanvas.gameObject.SetActive( true );

		// コピーしたビッグモードを削除
		GameObject copyBigmode = GameObject.Find("copyBigmode");
		// Removes the shrinking copy of the big-mode grid if it is still animating when the view
		// switches to the normal list.
		if( copyBigmode ) { DestroyImmediate(copyBigmode); }

		Color[] colorArr = _colorManager.GetStageSelectColorArrFunc();

		// 問題を配置する親
		Transform btnParent = _btnRootGO.transform;

		// Questions are stored per level, with index SelectLevel - 1.
		QuestionLoadManager.QuestionDataList[] qIDArr = _statusManager.QuestionDataListsArr[( StatusManager.SelectLevel - 1 )];
		// ビッグモードで前回選択したallQ（元絵）のページ番号をリセット
		_oldBigmodePage = -1;

		// 通常のページを表示
		_scrollViewContenGO.gameObject.SetActive( true );

		// ビッグモードボタンを隠しておく
		_btnRootBigmodeGO.gameObject.gameObject.SetActive( false );
		// Hides both the big-mode root and its parent, the same parent that receives the
		// copyBigmode clone.
		_btnRootBigmodeGO.gameObject.transform.parent.gameObject.SetActive( false );

		// 前回作成したボタンのステージレベルと同じなら
		if( _oldSelectLevel == StatusManager.SelectLevel ){
			_nowLoadingCanvas.gameObject.SetActive( false );
			yield break;
		}

		// 生成済みのボタンと背景を削除
		for ( int i = (_btnRootGO.transform.childCount - 1); i >= 0; i-- ){
			DestroyImmediate( _btnRootGO.transform.GetChild(i).gameObject );
		}
		_oldSelectLevel = StatusManager.SelectLevel;

		// 生成済みのビッグモードのボタン削除
		for ( int i = (_btnRootBigmodeGO.transform.childCount - 1); i >= 0; i-- ){
			DestroyImmediate( _btnRootBigmodeGO.transform.GetChild(i).gameObject );
		}

		// ブロックの一辺の長さ
		float blockWH = 0;
		yield return null;

		// An odd question count gets two spacers and an even count gets one. The same total goes
		// to the scroll coroutine as its expected child count. Example: 15 questions lead it to
		// wait for 17 children.
		int spacerGOCnt = 1;
		if( qIDArr.Length % 2 != 0 ){
			spacerGOCnt = 2;
		}
		// スクロール位置設定コルーチン
		StartCoroutine(SetScrollViewQlistPosFunc( qIDArr.Length + spacerGOCnt ));

		// フレーム短縮
		float goNextFrameTime = Time.realtimeSinceStartup + 0.02f;
		_clearCnt = 0;

		for(int i = 0; i < qIDArr.Length; i++){
			if (Time.realtimeSinceStartup >= goNextFrameTime){
				yield return null;
				goNextFrameTime = Time.realtimeSinceStartup + 0.02f;
			}

			// ボタン配置
			StartCoroutine(SetQBtnFunc(btnParent, colorArr, qIDArr[i]));

		}

		// Empty objects with only a RectTransform are added after all question buttons.
		for (int i = 0; i < spacerGOCnt; i++){
			GameObject spacerGO = new GameObject("spacerGO");
			spacerGO.transform.SetParent( btnParent );
			spacerGO.transform.localPosition = Vector3.zero;
			spacerGO.transform.localScale = Vector3.one;
			spacerGO.AddComponent<RectTransform>();
		}
		// The count can be low here, because each SetQBtnFunc counts only after its first yield.
		// Each of them rewrites this text when it finishes.
		_textClearState.text = "クリア状況z" + _clearCnt + "/" + (qIDArr.Length) + "z問";

		_nowLoadingCanvas.gameObject.SetActive( false );
	}


	/// <summary>
	/// Qのボタン一個分の生成
	/// </summary>
	private IEnumerator SetQBtnFunc( Transform btnParent, Color[] colorArr, QuestionLoadManager.QuestionDataList qData ){

		GameObject btnGO = null;

		// btnの角丸部分を生成して背景としてセット
		btnGO = Instantiate( _btnQPrefabGO );
		btnGO.transform.SetParent( btnParent );
		btnGO.transform.localScale = Vector3.one;
		BtnQuestion btnQ = btnGO.GetComponent<BtnQuestion>();
		// The button stays inactive for one frame while its texts and images are filled.
		btnGO.SetActive( false );
		yield return null;

		// 白背景の
		Image bgImage = btnQ.ImageBG;

		// 作っている間の隠し
		bgImage.color = Color.black;
		// The save key is the QId with "id" and "_" removed. Example: a QId of "id10005" gives
		// "10005".
		string qNum = qData.QId.Replace("id", string.Empty);
		qNum = qNum.Replace("_", string.Empty);
		btnQ.QNum = Convert.ToInt32( qNum );
		btnQ.QLvNum = Convert.ToInt32( qData.QLv );
		btnQ.QName = qData.QName;

		Text textQNum = btnQ.TextQNum;
		// The display number is relative to a level base of level * 10000, with 99000 for level 5.
		// Example: level 1 and QId "id10005" give 5, shown as "No.005".
		int baseQNum = StatusManager.SelectLevel * ( 10000 );
		if( StatusManager.SelectLevel == 5 ){
			baseQNum = 99000;
		}
		int noQ = Convert.ToInt32(qData.QId.Replace("id", string.Empty)) - baseQNum;
		textQNum.text = "No."+noQ.ToString().PadLeft(3,'0');

		Text textName = btnQ.TextName;
		textName.text = qData.QName;
		// Names longer than six characters lose 2 font points per extra character, plus 1.
		// Example: 9 characters at size 30 become 30 - 6 - 1 = 23.
		if(textName.text.Length > 6){
			int subLen = textName.text.Length - 6;
			textName.fontSize = textName.fontSize - subLen*2 - 1;
		}
		Text textClearTime = btnQ.TextClearTime;
		textClearTime.gameObject.SetActive(false);

		btnQ.TextContinue.text = "スタート";

		// クリアフラグ番号
		bool isClear = false;
		bool isTargetTimeClear = false;
		float clearBestTime = 0f;
		string playState = string.Empty;
		float playtime = 0f;

		string qNumStr = qNum;

		// All save lookups use the underscore-free number from above as the key.
		isClear = _dataManager.GetSaveClearQuestionIsClearFunc( qNumStr );
		isTargetTimeClear = _dataManager.GetIsAcquiredTargetTimeClearBonusQuestionFunc( qNumStr );
		clearBestTime = _dataManager.GetSaveClearQuestionBestTimeFunc( qNumStr );
		playState = _dataManager.GetSaveClearQuestionPlayStateFunc( qNumStr );
		playtime = _dataManager.GetSaveQuestionPlayTimeFunc( qNumStr );

		textClearTime.gameObject.SetActive(true);
		textName.font = _fontBtnQClearTime;
		textClearTime.text = "スタート";

		// An uncleared question hides its name. Its background stays black unless a saved
		// in-progress board image exists, which switches the label to resume and the colour to
		// index 3.
		if( !isClear ){

			// クリアしていない
			textName.text = "???";

			// プレイ途中の盤面画像のパス
			string gameDataPathBlockStateStr = "GameData/QuestionState/Q" + qNum + "/SaveBlockStateImage_Q" + qData.QId.Replace("id", string.Empty) + ".png";
			// クリアしていなくてプレイしている途中がある
			if( ES2.Exists( gameDataPathBlockStateStr ) ){
				// 途中から
				textClearTime.text = "再開";
				bgImage.color = colorArr[3];
			}

			// The loader checks for the image again itself, so it does nothing for never-played
			// questions.
			StartCoroutine(SetQImageSpriteFunc( gameDataPathBlockStateStr, btnGO, bgImage, colorArr ));

		}else{

			// クリアしている
			_clearCnt++;

			textName.font = _fontBtnQDevice;
			textName.text = qData.QName;
			// Best time is shown as mm:ss, formatted by ConvertTimeToStrFunc.
			textClearTime.text = "クリア" + ConvertTimeToStrFunc( clearBestTime );

			btnQ.TextContinue.gameObject.SetActive(false);

			btnQ.ImageFirstClearBonus.sprite = SpriteFirstClearBonus;
			if( isTargetTimeClear ){
				btnQ.ImageTargetTimeClearBonus.sprite = SpriteTargetTimeClearBonus;
			}

			Image clearImage = btnQ.ImageQ;

			bgImage.color = colorArr[2];

			// ローカルにあるものはローカルから取得
			StartCoroutine(SetClearImageFunc(Convert.ToInt32(qData.QId.Replace("id", string.Empty)), clearImage));
		}

		// Maps the raw level to star slots 1 to 5. Exactly one of the five stars is shown, so
		// LevelStarGOArr needs at least five entries.
		int levelNum = GetQLvToLvNumFunc( Convert.ToInt32( qData.QLv ) );
		for( int i = 0; i < 5; i++ )
		{
			btnQ.LevelStarGOArr[ i ].SetActive( false );
		}
		btnQ.LevelStarGOArr[ ( levelNum - 1 ) ].SetActive( true );

		// 生成終了
		btnGO.SetActive( true );

		// Uses the full question count of the level rather than the loop total, and the final
		// count once every button has run.
		_textClearState.text = "クリア状況z" + _clearCnt + "/" + ( _statusManager.QuestionDataListsArr[ ( StatusManager.SelectLevel - 1 ) ].Length )+ "z問";

	}

	/// <summary>
	/// 問題の画像を作成
	/// </summary>
	private IEnumerator SetQImageSpriteFunc( string imagePath, GameObject btnGO, Image bgImage, Color[] colorArr ){
		if( ES2.Exists( imagePath ) ){
			// Depends on the prefab having a child at "rootGO/imageQ".
			Image imageQ = btnGO.transform.Find("rootGO/imageQ").GetComponent<Image>();

			// WWWを使ってロードする場合はfile://から書く
			WWW www = new WWW("file://" + Application.persistentDataPath + "/" + imagePath);
			while (!www.isDone){
				yield return null;
			}

			// On a read error the button keeps its placeholder image.
			if(!string.IsNullOrEmpty(www.error)){
				yield break;
			}

			// ES2でロードすると、
			// All formats except for RGB and ARGB must be a power of two	みたいなエラーが出るので、キャストして再構築する処理
			Texture2D texture = www.texture;
			// The copy is ARGB32 without mipmaps, clamped and point-filtered. It survives the
			// Destroy below because the new sprite holds it.
			Texture2D myTexture = new Texture2D(  texture.width, texture.height, TextureFormat.ARGB32, false );
			myTexture.wrapMode = TextureWrapMode.Clamp;
			myTexture.filterMode = FilterMode.Point;
			myTexture.SetPixels( texture.GetPixels(0, 0, texture.width, texture.height) );
			myTexture.Apply();
			yield return null;

			// Pivot at the centre and 100 pixels per unit.
			imageQ.sprite = Sprite.Create(myTexture, new Rect( 0, 0, myTexture.width, myTexture.height ), Vector2.one * .5f, 100 );

			yield return null;
			Destroy( texture );
		}

	}

	/// <summary>
	/// Qのレベル[1~200]( int 型)のレベルをレベルごとに格納した配列番号に
	/// </summary>
	private int GetQLvToLvNumFunc( int qLv ){
		// Every 40 levels is one step, capped at 5. Examples: 39 gives 1, 40 gives 2, and 200
		// gives 6, capped to 5.
		double result = (Math.Floor( qLv / 40f ) + 1);
		if( result > 5 ){
			result = 5;
		}
		return (int)result;
	}


	/// <summary>
	/// クリアしていないビッグモード1ページで128の絵（1ボタン8*8と縦横１６ブロックのやつ）に変えるよ
	/// </summary>
	public IEnumerator UpdateBigmodeFunc( bool isForceUpdate = false ){
		// Big mode removes every normal-list button and hides the list. Setting _oldSelectLevel to
		// -1 makes the next normal view rebuild.
		_nowLoadingCanvas.gameObject.SetActive( true );

		// 生成済みのボタンと背景を削除
		for ( int i = (_btnRootGO.transform.childCount - 1); i >= 0; i-- ){
			DestroyImmediate( _btnRootGO.transform.GetChild(i).gameObject );
		}
		_scrollViewContenGO.gameObject.SetActive( false );

		// ビッグモード表示
		_btnRootBigmodeGO.gameObject.gameObject.SetActive( true );
		_btnRootBigmodeGO.gameObject.transform.parent.gameObject.SetActive( true );

		// 通常モードの再描画が起こるように値をマイナスに
		_oldSelectLevel = -1;

		// 前回選んでいたリストが同じなら同じリストを作らないようにする
		if( !isForceUpdate && _oldBigmodePage == StatusManager.SelectBigmodeNum ){
			_nowLoadingCanvas.gameObject.SetActive( false );
			yield break;
		}
		_oldBigmodePage = StatusManager.SelectBigmodeNum;

		// 問題を配置する親
		Transform btnParent = _btnRootBigmodeGO.transform;

		// ビッグモードが切り替わった時にコピーを作って終わったら消す
		if( _oldBigmodePage != -1 && !isForceUpdate ){
			_btnBackBigmode.GetComponent<BtnChangeBigmodePage>().CanTap = false;
			_btnNextBigmode.GetComponent<BtnChangeBigmodePage>().CanTap = false;

			GameObject go = Instantiate(btnParent.gameObject);
			go.name = "copyBigmode";
			go.transform.SetParent( btnParent.transform.parent );
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = btnParent.transform.localScale;
			go.transform.SetSiblingIndex(0);
			// スケール変えてスっと消えていくように。
			go.transform.DOScale(0, 0.65f).OnComplete(()=>{
				Destroy(go);
			});
		}else{
			_btnBackBigmode.GetComponent<BtnChangeBigmodePage>().CanTap = true;
			_btnNextBigmode.GetComponent<BtnChangeBigmodePage>().CanTap = true;
		}

		// 生成済みのボタン削除
		List<GameObject> btnList = new List<GameObject>();
		// Children are collected before any is destroyed so removal does not disturb the index
		// loop. The clone was moved to the parent, so it survives.
		for ( int i = 0; i < _btnRootBigmodeGO.transform.childCount; i++ ){
			GameObject go = _btnRootBigmodeGO.transform.GetChild(i).gameObject;
			btnList.Add( go );
		}
		for ( int i = 0; i < btnList.Count; i++ ){
			DestroyImmediate( btnList[i].gameObject );
		}

		Vector3 goalPos = Vector3.zero;
		float tweenSec = 1;
		if(isForceUpdate){
			tweenSec = 0;
		}
		// The new grid starts 1600 units below its goal and slides up at the end. Forced updates
		// use a 0 s tween.
		btnParent.localPosition = new Vector3( goalPos.x, goalPos.y - 1600f, 0f );

		// The previous images are children of the root and are usually already destroyed above.
		// Unity's overloaded bool then skips them. New Images take the saved layout.
		if( _imageBigmodeBW ){ DestroyImmediate(_imageBigmodeBW); }
		if( _imageBigmodeName ){ DestroyImmediate(_imageBigmodeName); }
		_imageBigmodeBW = new GameObject("imageBigmodeBW").AddComponent<Image>();
		_imageBigmodeBW.transform.SetParent( _btnRootBigmodeGO.transform );
		_imageBigmodeBW.transform.localScale = Vector3.one;
		_imageBigmodeBW.transform.localPosition = _imageBigmodeBWDefPosV3;
		_imageBigmodeBW.GetComponent< RectTransform >().sizeDelta = _imageBigmodeBWDefScaleV2;
		_imageBigmodeName = new GameObject("imageBigmodeName").AddComponent<Image>();
		_imageBigmodeName.transform.SetParent( _btnRootBigmodeGO.transform );
		_imageBigmodeName.transform.localScale = Vector3.one;
		_imageBigmodeName.transform.localPosition = _imageBigmodeNameDefPosV3;
		_imageBigmodeName.GetComponent< RectTransform >().sizeDelta = _imageBigmodeNameDefScaleV2;
		_imageBigmodeBW.gameObject.SetActive( true );
		_imageBigmodeName.gameObject.SetActive( true );

		// ビッグモード元絵作成
		QuestionLoadManager.QuestionDataList[] qArr = _statusManager.QuestionDataListsArr[( StatusManager.SelectLevel - 1 )];
		// Base IDs accumulate across calls. Contains keeps each one once, so page numbers stay
		// stable.
		for( int i = 0; i < qArr.Length; i++ ){
			string baseID = qArr[i].QId.Split('_')[ 0 ];
			if( !_bigmodeBaseIDArr.Contains( baseID ) ){
				_bigmodeBaseIDArr.Add( baseID );
			}
		}

		// はじめて or 最後のページなら設定しない
		_btnNextBigmode.gameObject.SetActive( true );
		_btnBackBigmode.gameObject.SetActive( true );
		// The back button is hidden on the first page and the next button on the last.
		if( _bigmodePageNum == 0 ){
			_btnBackBigmode.gameObject.SetActive( false );
		}
		if( _bigmodePageNum >= _bigmodeBaseIDArr.Count -1 ){
			_btnNextBigmode.gameObject.SetActive( false );
		}

		// 表示する絵じゃないものはなし
		QuestionLoadManager.QuestionDataList[] qIDArr = SetBigmodeArrFunc();

		// The page's painting name comes from its first question, so a page needs at least one
		// question.
		_selectBigmodeQName = qIDArr[0].QName;

		// ロック解除状態ロード
		bool[] isUnlockArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc( _bigmodeBaseIDArr[ _bigmodePageNum ] );
		if( isUnlockArr == null ){
			isUnlockArr = new bool[qIDArr.Length];
			_dataManager.SetIsUnlockPanelInBigmodeQFunc( isUnlockArr, _bigmodeBaseIDArr[ _bigmodePageNum ] );
		}

		// getPanelボタンはロック解除しているパネルがあったら使えるようになる
		_btnGetPanelExplain.gameObject.SetActive( !isUnlockArr.Contains( true ) );

		_imageBigmodeBW.sprite = null;
		_imageBigmodeName.sprite = null;

		float blockWH = 66;
		GachaManager gachaManager = GameObject.Find("GachaManager").GetComponent<GachaManager>();
		Sprite spriteNoClear = Resources.Load<Sprite>("StageSelect/imageNoClear");
		Sprite spriteLock = Resources.Load<Sprite>("StageSelect/imageLock");
		_clearCnt = 0;

		// Clears are counted first to choose between the finished picture and the panel grid.
		for(int i = 0; i < qIDArr.Length; i++){
			bool isClear = false;
			string qNumStr = qIDArr[i].QId.Replace("id", string.Empty);
			isClear = _dataManager.GetSaveClearQuestionIsClearFunc( qNumStr );
			if(isClear){
				_clearCnt++;
			}
		}

		// ビッグモードの絵画名
		yield return StartCoroutine(SetBigmodeImageFunc( _bigmodeBaseIDArr[ _bigmodePageNum ], _imageBigmodeName, "_name" ));

		// ビックモード制覇済み
		if(_clearCnt == qIDArr.Length){

			string qNum = _bigmodeBaseIDArr[ _bigmodePageNum ].Replace("id", string.Empty);
			Debug.Log("ビッグモード　clear qNum : " + Convert.ToInt32(qNum));
			
			// ビッグモード制覇エフェクトまだ使われていないなら表示する
			if( !_dataManager.GetIsShowedBigmodeAllClearEffectFunc( Convert.ToInt32(qNum) ) ){
				_bigmodeComplete.gameObject.SetActive(true);
				_bigmodeComplete.StartCoroutine(_bigmodeComplete.InitFunc( _bigmodeBaseIDArr[ _bigmodePageNum ] ));

				// ビッグモード制覇エフェクトが使われたというフラグ
				_dataManager.SetIsShowedBigmodeAllClearEffectFunc( true, Convert.ToInt32(qNum) );
			}

			yield return StartCoroutine(SetBigmodeImageFunc( _bigmodeBaseIDArr[ _bigmodePageNum ], _imageBigmodeBW, "_color" ));

			_btnTwitter.transform.localScale = Vector3.zero;
			_btnTwitter.gameObject.SetActive(true);
			_btnTwitter.transform.DOKill();
			// The share buttons pop in after the slide-in delay, and DOKill first cancels any pop
			// still running.
			_btnTwitter.transform.DOScale( Vector3.one, 0.75f ).SetEase( Ease.OutBack ).SetDelay(1.45f);

			_btnInsta.transform.localScale = Vector3.zero;
			_btnInsta.gameObject.SetActive(true);
			_btnInsta.transform.DOKill();
			_btnInsta.transform.DOScale( Vector3.one, 0.75f ).SetEase( Ease.OutBack ).SetDelay(1.45f);

			_textClearState.text = "クリア状況z" + _clearCnt + "/" + (qIDArr.Length) + "z問";
			
		}else{
		
			// Cleared panels get no object, so the black-and-white picture loaded afterwards shows
			// through the gaps. Each uncleared panel covers one cell.
			for(int i = 0; i < qIDArr.Length; i++){
				// クリアフラグ番号
				bool isClear = false;
				bool isUnlock = true;
				float clearBestTime = 0f;
				string playState = string.Empty;
				string qNumStr = qIDArr[i].QId.Replace("id", string.Empty);

				isClear = _dataManager.GetSaveClearQuestionIsClearFunc( qNumStr );
				isUnlock = isUnlockArr[i];
				// クリアは白で埋まっている
				if( isClear ){
					continue;
				}else{
					GameObject btnGO = new GameObject( "btnGO"+qIDArr[i].QId );
					btnGO.transform.SetParent( btnParent );
					btnGO.transform.localScale = Vector3.one;

					Image panelImage = btnGO.AddComponent<Image>();

					// 問題でブロックが変わるよ
					if( isUnlock ){
						BtnQuestion btnQ = btnGO.AddComponent<BtnQuestion>();
						btnQ.QNum = Convert.ToInt32( qIDArr[i].QId.Replace("id", string.Empty).Replace("_", string.Empty) );
						btnQ.QLvNum = Convert.ToInt32( qIDArr[i].QLv );
						btnQ.QName = qIDArr[i].QName;
						panelImage.sprite = spriteNoClear;

						GameObject numGO = new GameObject("panelNumGO");
						numGO.transform.SetParent( btnQ.transform );
						numGO.transform.localPosition = Vector3.zero;
						numGO.transform.localScale = Vector3.one;
						Text panelNumText = numGO.AddComponent<Text>();
						panelNumText.font = _fontPanelNum;
						panelNumText.fontSize = 30;
						panelNumText.text = (i+1).ToString();
						panelNumText.alignment = TextAnchor.MiddleCenter;

					}else{
						panelImage.sprite = spriteLock;
						if( !_btnGetPanelExplain.gameObject.activeSelf ){
							// A locked panel opens the gacha dialog once the explanation
							// button is hidden (some panel is unlocked).
							panelImage.gameObject.AddComponent<Button>().onClick.AddListener(() => {
								gachaManager.ShowDialogGachaFunc();
							});
						}
					}
					// ボタンの大きさ設定
					RectTransform btnRt = btnGO.GetComponent< RectTransform >();
					btnRt.sizeDelta = new Vector2( blockWH, blockWH );

					// The grid is 8 columns of 66-unit cells. Example: i = 10 is column 2, row 1,
					// giving x = 132 + 60 - 320 + 33 = -95 and y = 470 - 66 - 320 + 100 = 184.
					float xPos = i % 8 * blockWH + 60f - 320 + (blockWH/2f);
					float yPos = 470f - (Mathf.Floor( (i / 8)) * blockWH ) - 320 + 100f;
					btnRt.transform.localPosition = new Vector2(xPos, yPos);

				}
			}

			yield return StartCoroutine(SetBigmodeImageFunc( _bigmodeBaseIDArr[ _bigmodePageNum ], _imageBigmodeBW, "_bw" ));

			_textClearState.text = "クリア状況z" + _clearCnt + "/" + (qIDArr.Length) + "z問";

			// If nothing is unlocked, a copy of the "no panel" image is added as the last child so
			// it draws over the grid.
			if( !isUnlockArr.Contains( true ) ){
				Image copyImage = Instantiate( _imageNohasPanel, _btnRootBigmodeGO.transform );
				copyImage.gameObject.SetActive( true );
				copyImage.transform.SetAsLastSibling();
			}
		}

		yield return new WaitForSeconds( 0.1f );
		// The grid slides to its goal after a 0.5 s delay. Paging buttons are re-enabled only when
		// the slide completes.
		btnParent.DOMoveY(goalPos.y, tweenSec).SetEase( Ease.OutQuint ).SetDelay(0.5f).OnComplete(()=>{
			_btnBackBigmode.GetComponent<BtnChangeBigmodePage>().CanTap = true;
			_btnNextBigmode.GetComponent<BtnChangeBigmodePage>().CanTap = true;
		});

		// 選択したビットmドのページ更新
		_dataManager.SetLastSelectBigmodeNumFunc( _bigmodePageNum );

		_nowLoadingCanvas.gameObject.SetActive( false );
	}

	/// <summary>
	/// クリアした問題の画像を設定する
	/// </summary>
	private IEnumerator SetClearImageFunc( int qNum, Image image ){
		// Looks in the local cache first. A download is used for display only and is not written
		// to the cache.
		string fileName = "GameData/LocalCacheQData/id" + qNum + "/id" + qNum + ".png";
		Texture2D texture;

		if( ES2.Exists( fileName ) ){
			texture = ES2.Load<Texture2D>( fileName );

			// An unreadable cache file is deleted, so the next build downloads the image instead.
			if( texture == null ){
				ES2.Delete( fileName );
				yield break;
			}
		}else{
			// ロードできなかった時用にローカルには保存しない
			string serverURL = StatusManager.ServerBaseURL;
			if(StatusManager.IsDebugMode){
			     // Debug mode swaps "release" for "dev" in the server base URL.
			     serverURL = serverURL.Replace("release", "dev");
			}

			WWW www = new WWW(serverURL + "id" + qNum + "/id" + qNum + ".png" );
			while( !www.isDone ){
				yield return null;
			}
			if(!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError( www.url + " 読み込めませんでした。" );
				yield break;
			}
			texture = www.texture;
		}
		if( texture == null ){
			yield break;
		}

		// ES2でロードすると、
		// All formats except for RGB and ARGB must be a power of two	みたいなエラーが出るので、キャストして再構築する処理
		Texture2D myTexture = new Texture2D(  texture.width, texture.height, TextureFormat.ARGB32, false );
		myTexture.wrapMode = TextureWrapMode.Clamp;
		myTexture.filterMode = FilterMode.Point;
		myTexture.SetPixels( texture.GetPixels(0, 0, texture.width, texture.height) );
		myTexture.Apply();
		yield return null;

		// The button can be destroyed by a rebuild while the load is running, so the target image
		// is checked before use.
		if( image != null && myTexture != null ){
			image.sprite = Sprite.Create(myTexture, new Rect( 0, 0, myTexture.width, myTexture.height ), Vector2.one * .5f );
		}

		yield return null;
		Destroy( texture );

	}

	/// <summary>
	/// ビッグモードの絵元の画像を表示
	/// </summary>
	/// <param name="qID">問題ID</param>
	/// <param name="image">表示先のImage</param>
	/// <param name="fileTypeName">画像の種類（_bw, _color, _name）</param>
	private IEnumerator SetBigmodeImageFunc( string qID, Image image, string fileTypeName ){

		// The path is "<id>/<id><type>.png", relative to both the cache folder and the server
		// base.
		string fileName = qID + "/" + qID + fileTypeName + ".png";
		Texture2D texture;

		if( ES2.Exists( "GameData/LocalCacheQData/"+fileName ) ){
			texture = ES2.Load<Texture2D>( "GameData/LocalCacheQData/"+fileName );
			if( texture == null ){
				ES2.Delete( "GameData/LocalCacheQData/"+fileName );
				yield break;
			}
		}else{
			string serverURL = StatusManager.ServerBaseURL;
			if(StatusManager.IsDebugMode){
			     serverURL = serverURL.Replace("release", "dev");
			}
			WWW www = new WWW(serverURL + fileName );
			while( !www.isDone ){
				yield return null;
			}
			if(!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError( www.url + " 読み込めませんでした。" );
				// On a failed download the target image is hidden rather than left blank.
				image.gameObject.SetActive( false );
				yield break;
			}

			Texture2D wwwTexture = www.texture;
			// The downloaded texture is duplicated, cached through ES2 and then released.
			texture = Instantiate( wwwTexture );
			// WEBでエラー解消するまではローカルに保存してロードする
			ES2.Save(texture, "GameData/LocalCacheQData/"+fileName );
			Destroy( wwwTexture );
		}

		image.gameObject.SetActive( true );

		// ES2でロードすると、
		// All formats except for RGB and ARGB must be a power of two	みたいなエラーが出るので、キャストして再構築する処理
		Texture2D myTexture = new Texture2D(  texture.width, texture.height, TextureFormat.ARGB32, false );
		myTexture.wrapMode = TextureWrapMode.Clamp;
		myTexture.filterMode = FilterMode.Point;
		myTexture.SetPixels( texture.GetPixels(0, 0, texture.width, texture.height) );
		myTexture.Apply();
		yield return null;

		if( image ){
			image.sprite = Sprite.Create(myTexture, new Rect( 0, 0, myTexture.width, myTexture.height ), Vector2.one * .5f );

			// Only the name image is resized to its texture. The picture images keep the size
			// captured in InitFunc.
			if( fileTypeName != "_bw" && fileTypeName != "_color" ){
				image.SetNativeSize();
			}
		}

		yield return null;
		Destroy( texture );

	}

	/// <summary>
	/// １つのビッグモードの絵画に使われる問題群配列をセット
	/// </summary>
	private QuestionLoadManager.QuestionDataList[] SetBigmodeArrFunc(){
		QuestionLoadManager.QuestionDataList[] levelQArr = _statusManager.QuestionDataListsArr[( StatusManager.SelectLevel - 1 )];
		// The array grows by one for each match. It holds the questions of the current page in
		// level order.
		QuestionLoadManager.QuestionDataList[] qIDArr = new QuestionLoadManager.QuestionDataList[ 0 ];
		// 選択した絵画のbase番号（q00_01とかのq00の部分）
		string bigmodeBase = _bigmodeBaseIDArr[ _bigmodePageNum ];

		// 問題の中からベース番号に属するものは作成する
		for( int i = 0; i < levelQArr.Length; i++ ){
			// A question matches when its QId contains the base ID anywhere, not only at the
			// start.
			if( levelQArr[i].QId.IndexOf( bigmodeBase ) != -1 ){
				Array.Resize<QuestionLoadManager.QuestionDataList>( ref qIDArr, qIDArr.Length + 1 );
				qIDArr[qIDArr.Length - 1] = levelQArr[i];
			}
		}

		return qIDArr;
	}



	/// <summary>
	/// クリアタイムを表示用に変換する
	/// </summary>
	private string ConvertTimeToStrFunc( float clearTime ){
		// Example: 125.7 seconds floors to 125, giving "02:05". Minutes above 99 print three
		// digits.
		clearTime = (int)Mathf.Floor( clearTime );

		double minu = Math.Floor( clearTime / 60 );
		double sec = Math.Floor( clearTime % 60 );
		string resultTimeStr = minu.ToString().PadLeft( 2, '0' ) + ":" + sec.ToString().PadLeft( 2, '0' );

		return resultTimeStr;
	}

	/// <summary>
	/// 選択しているビッグモードのページが、オブジェクトを完全に生成済みかどうか
	/// </summary>
	/// <returns><c>true</c>, if select bigmode page was ised, <c>false</c> otherwise.</returns>
	public bool IsSelectBigmodePageFunc(){
		// Returns true as soon as UpdateBigmodeFunc has started, before its images load. It turns
		// false again only after a normal list rebuild.
		return _oldSelectLevel == -1;
	}

	private void OnDisable(){
		// Only coroutines on this component stop. DOTween tweens and coroutines started on
		// TwitterManager or BigmodeComplete keep running.
		StopAllCoroutines();
	}
}
