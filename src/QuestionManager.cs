/*
 * Loads one puzzle's cell data and its finished picture, each from a local Easy Save cache or else
 * from the server, then turns the cell data into hint numbers. Start builds the server base URL
 * and finds the StatusManager. InitFunc relies on that URL: it runs the question load and then the
 * picture load, and only after both sets IsLoadComplete. The question load also publishes the grid
 * size to GameStatusManager, passes run lengths to HintNumManager and starts BlockLineManager. A
 * failed download shows an error dialog and stops this component's coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;

public class QuestionManager : MonoBehaviour {

/// <summary>
/// Cell states parsed from the question file in row-major order; the hint code groups runs of 1s
/// and ends a run at a 0.
/// </summary>
public int[] QIntArr;
public Sprite CompleteSprite;
/// <summary>
/// Set only when both loads in InitFunc finish; a download error or disabling the component leaves
/// it false.
/// </summary>
public bool IsLoadComplete;

public List<int> _qIntXList;
public List<int> _qIntYList;
private int _col;
private int _row;

private HintNumManager _hintNumManager;
private ErrorDialogManager _errorDialogManager;
private string _baseURL;
private BlockLineManager _blockLineManager;

private StatusManager _statusManager;



	//開始時に1度実行
	void Start () {
	string _serverBaseURL = StatusManager.ServerBaseURL;
		if(StatusManager.IsDebugMode){
			// In debug mode every "release" in the URL becomes "dev", so the same file layout is
			// fetched from the other server path.
			_serverBaseURL = _serverBaseURL.Replace("release", "dev");
		}

	_baseURL = _serverBaseURL;

	GameObject _statusManagerGO = GameObject.Find("StatusManager");
		if(_statusManagerGO){
			_statusManager = _statusManagerGO.GetComponent<StatusManager>();
		}
	}
	

public IEnumerator InitFunc(){
_hintNumManager = GameObject.Find("HintNumManager").GetComponent<HintNumManager>();
_blockLineManager = GameObject.Find("BlockLineManager").GetComponent<BlockLineManager>();
	
	// The picture load starts only after the question load returns, so when the question download
	// fails and stops the coroutines, the picture is never requested.
	yield return LoadQuestionFunc(StatusManager.SelectQuestion);
	yield return LoadCompletePngFileFunc(StatusManager.SelectQuestion);
	
	IsLoadComplete = true;
	yield return true;
}


    IEnumerator LoadQuestionFunc(int qID) {
	yield return null;
	
	string _textQOrigin = string.Empty;
	
	
	//URLとローカルファイル名
	string _localFileName = "GameData/LocalCacheQData/id" + qID + "/id" + qID + ".mlgc";
	string _serverFileName = _baseURL + "id" + qID + "/id" + qID + ".mlgc";

	bool _isBigMode = false;
	// IDs above 99000 are panels of a larger puzzle and sit one folder deeper: the first five
	// digits name the puzzle and the rest the panel, so qID 9900103 gives
	// id99001/id99001_03/id99001_03.mlgc.
	if(99000 < qID){
		_isBigMode = true;
	string bigID = qID.ToString().Substring(0,5);
	string panelID = bigID + "_" + qID.ToString().Substring(5);
		
		_localFileName = "GameData/LocalCacheQData/id" + bigID + "/id" + panelID + "/id" + panelID + ".mlgc";
		_serverFileName = _baseURL + "id" + bigID + "/id" + panelID + "/id" + panelID + ".mlgc";
	}

		//ファイルが、ローカルキャッシュになかったらサーバーから取得
	if( !ES2.Exists( _localFileName ) ){
	WWW www = new WWW(_serverFileName);
		// Polls once per frame until the request ends, whether it succeeded or failed.
		while( !www.isDone ){
		yield return null;
		}
				
		if( !string.IsNullOrEmpty(www.error) ){
		//ダウンロードできなかったらエラーダイアログ出して終わり。
				_errorDialogManager= GameObject.Find ("ErrorDialogManager").GetComponent<ErrorDialogManager>();
				_errorDialogManager.ShowErrorDialogFunc("読み込みエラー　code 404 \r" + www.error, () => {
					if(!_statusManager){
					GameObject _statusManagerGO = GameObject.Find("StatusManager");
						if(_statusManagerGO){
							_statusManager = _statusManagerGO.GetComponent<StatusManager>();
						}
					}
					_statusManager.ShowDialogErrorFunc("ゲームデータを読み込めませんでした。\ncode:q002",null);
				});

				// Removes any cache entry at that path so a later attempt downloads again;
				// StopAllCoroutines then ends every coroutine on this component, including
				// InitFunc when it drives this load, so IsLoadComplete stays false.
				ES2.Delete( _localFileName );
		StopAllCoroutines();
		yield break;
		}

	//取得した.mlgcファイルを、セーブフォルダに保存
		_textQOrigin = www.text;
		// Only a successful download is cached, so later loads of this question read the local
		// copy.
		ES2.Save(_textQOrigin, _localFileName);
	}
	else{
	//ローカルキャッシュが存在していた場合、そこから読み込む
		_textQOrigin = ES2.Load<string>( _localFileName );
	}

	
	// Line breaks and spaces are stripped first so that the single trailing character removed
	// below is the comma, not a newline.
	_textQOrigin = _textQOrigin.Replace( "\n", string.Empty );
	_textQOrigin = _textQOrigin.Replace( "\r", string.Empty );
	_textQOrigin = _textQOrigin.Replace( " ", string.Empty );

	//最後に余分なカンマが入っているので、末尾の文字を消去して、カンマ区切りの文字を、まずは 配列(int)に変える。
	_textQOrigin = _textQOrigin.Substring(0, _textQOrigin.Length-1);
	string[] _tmpQStrArr = _textQOrigin.Split( new char[]{ ',' } );

		//aaa_bbbの構成につき、マスの列数は floor(sqrt(aaa))　→問題の格子の列と行
		_col = (int)Math.Floor( Mathf.Sqrt( _tmpQStrArr.Length ) );
		// The grid is taken as square: 100 values give 10 by 10, while 27 values give 5 by 5, and
		// the last two values are parsed but never read by the hint loops.
		_row = _col;

		// Stored statically; ResultMonitorManager and TapManager read these to size themselves.
		GameStatusManager.Col = _col;
		GameStatusManager.Row = _row;

		//ブロック状態の配列を、文字列配列から、数字配列に置き換えて、保存しておく
		QIntArr = new int[ _tmpQStrArr.Length ];
		for(int _i = 0; _i < _tmpQStrArr.Length; _i++){
			// A non-numeric entry makes Convert.ToInt32 throw, which ends the coroutine.
			QIntArr[_i] = Convert.ToInt32( _tmpQStrArr[_i] );
		}

//ヒント数字を計算する。


	//X軸側(列側　ヒント数字の上側）

		//横は行(5)の数だけ
  		int[][][] _xGroupArr= new int[ _row ][][];
		// Each row is scanned left to right over consecutive flat indices, and every run of 1s
		// becomes one group holding its cell indices; a row 1,1,0,1 gives groups [p0,p1] and [p3],
		// so hints 2 and 1.
		for(int indexRow = 0;indexRow < _row ;indexRow++){

				int _countGroup = 0;	//行ごとに数える。
			_xGroupArr[indexRow] = new int[0][];//jaggedの中のjaggedをリセット
			
			//縦（列）数だけ回る
			for(int indexCol = 0;indexCol < _col ;indexCol++){

			int _indexPos = indexCol + indexRow * _col;
	
				//スペースの輪っかが出来たら、次のリストにする。
				if( QIntArr[ _indexPos ] == 1){
				
				// Appends a slot for the new group; since _countGroup counts the groups already
				// stored, it always equals the new slot's index, so the next lines fill that same
				// slot.
				Array.Resize( ref _xGroupArr[ indexRow], _xGroupArr[ indexRow].Length + 1 );
				_xGroupArr[ indexRow][_xGroupArr[ indexRow].Length-1] = new int[]{ };

				//Int型のデータを入れていくぞー
				_xGroupArr[ indexRow][ _countGroup ] = new int[]{ };
				Array.Resize( ref _xGroupArr[ indexRow][ _countGroup ], _xGroupArr[ indexRow][ _countGroup ].Length+1 );
				_xGroupArr[ indexRow][ _countGroup ][ _xGroupArr[ indexRow][ _countGroup ].Length-1 ] = _indexPos;
				
				int _tmpIndexCol = indexCol + 1;

	    			// Extends the run to the right; on a 0 the outer loop jumps to that cell and
	    			// then steps past it, and if the run reaches the row end the outer loop ends
	    			// after its last cell.
	    			for(int _indexCol2=_tmpIndexCol;_indexCol2 < _col ;_indexCol2++){
		
						int _indexPos2 = _indexCol2 + indexRow * _col;
					
						//スペースじゃなかったら終了
						if( QIntArr[ _indexPos2 ] == 0){
							indexCol = _indexCol2;
							break;
						}
						//マーがかかっていたら、リストにいれて先に進む
						else if( QIntArr[ _indexPos2 ] == 1){
							Array.Resize( ref _xGroupArr[ indexRow][ _countGroup ], _xGroupArr[ indexRow][ _countGroup ].Length+1 );
							_xGroupArr[ indexRow][ _countGroup ][ _xGroupArr[ indexRow][ _countGroup ].Length-1 ] = _indexPos2;	
							indexCol = _indexCol2;
							}

					}//for _countCol

			//1グループ登録し終わったので、グループ数を一個増やす
			_countGroup++;
	
				}//if
			}//indexCol
				//もし列内がブロックだらけだった・枠だらけだった場合は、空の配列を入れる。
				if(_xGroupArr[ indexRow ].Length == 0 ){
					// A row with no 1s still gets one empty group, so it yields a single hint of
					// length 0 rather than none.
					_xGroupArr[ indexRow ] = new int[1][];
					_xGroupArr[ indexRow ][0] = new int[]{ };
				}
			}//for indexRow


	//Y軸側（行側　ヒント数字の左側）	
	
		//Y軸側は、縦（列数）の数用意する。
  		int[][][] _yGroupArr= new int[ _row ][][];

		// Same scan down each column: indexRow here picks the column and indexCol walks the rows
		// with a stride of _col, so _yGroupArr[j] holds the runs of column j. Using _row as the
		// outer bound works because the grid is square.
		for(int indexRow = 0;indexRow < _row ;indexRow++){

				int _countGroup = 0;	//行ごとに数える。
			_yGroupArr[indexRow] = new int[0][];//jaggedの中のjaggedをリセット

			for(int indexCol = 0;indexCol < _col ;indexCol++){

			int _indexPos = indexRow + indexCol * _col;
			
				//スペースの輪っかが出来たら、次のリストにする。
				if( QIntArr[ _indexPos ] == 1){
		
				Array.Resize( ref _yGroupArr[ indexRow], _yGroupArr[ indexRow].Length + 1 );
				_yGroupArr[ indexRow][_yGroupArr[ indexRow].Length-1] = new int[]{ };
				
				//Int型のデータを入れていくぞー
				_yGroupArr[ indexRow][ _countGroup ] = new int[]{ };	
				Array.Resize( ref _yGroupArr[ indexRow][ _countGroup ], _yGroupArr[ indexRow][ _countGroup ].Length+1 );
				_yGroupArr[ indexRow][ _countGroup ][ _yGroupArr[ indexRow][ _countGroup ].Length-1 ] = _indexPos;
				
				int _tmpIndexCol = indexCol + 1;

	    			for(int _indexCol2=_tmpIndexCol;_indexCol2 < _col ;_indexCol2++){
		
						int _indexPos2 = indexRow + _indexCol2 * _col;
						
						if( QIntArr[ _indexPos2 ] == 0){
							indexCol = _indexCol2;
							break;
						}
						else if( QIntArr[ _indexPos2 ] == 1){
							Array.Resize( ref _yGroupArr[ indexRow][ _countGroup ], _yGroupArr[ indexRow][ _countGroup ].Length+1 );
							_yGroupArr[ indexRow][ _countGroup ][ _yGroupArr[ indexRow][ _countGroup ].Length-1 ] = _indexPos2;	
							indexCol = _indexCol2;
							}
					}//for _countCol

			//1グループ登録し終わったので、グループ数を一個増やす
			_countGroup++;
					
				}//if
			}//indexCol

				//もし行内がブロックだらけだった・枠だらけだった場合は、空の配列を入れる。
				if(_yGroupArr[ indexRow ].Length == 0 ){
					_yGroupArr[ indexRow ] = new int[1][];
					_yGroupArr[ indexRow ][0] = new int[]{ };}
		}//for indexRow


	//最後に数字を入れる + 配列をHintNumManagerに渡しちゃう。
	_hintNumManager.InitFunc();

	// HintNumManager.InitFunc has already run before any hint is set. Each call gets the run's
	// length and the number of runs in its line; row hints pass the group index before the row,
	// column hints pass the column before the group index.
	for(int _j = 0;_j < _xGroupArr.Length;_j++){
		for(int _i = 0;_i < _xGroupArr[_j].Length;_i++){
        	_hintNumManager.SetHintNumFunc( true, _i, _j, _xGroupArr[_j][_i].Length, _xGroupArr[_j].Length );
		}
	}
			for(int _j = 0;_j < _yGroupArr.Length;_j++){
		
			for(int _i = 0;_i < _yGroupArr[_j].Length;_i ++){
				_hintNumManager.SetHintNumFunc( false, _j,_i, _yGroupArr[_j][_i].Length, _yGroupArr[_j].Length );
			}
		}

	// Runs only after every hint number has been passed.
	_blockLineManager.InitFunc();

	yield return true;
    }

 /// <summary>
 /// Uses the same cache-or-download scheme and panel ID rule as LoadQuestionFunc, for a .png; the
 /// texture ends up in CompleteSprite.
 /// </summary>
 IEnumerator LoadCompletePngFileFunc(int qID) {
	yield return null;
	
	
	
	Texture2D _loadTexture = null;
	
	//URLとローカルファイル名
	string _localFileName = "GameData/LocalCacheQData/id" + qID + "/id" + qID + ".png";
	string _serverFileName = _baseURL + "id" + qID + "/id" + qID + ".png";

	bool _isBigMode = false;
	if(99000 < qID){
		_isBigMode = true;
	string bigID = qID.ToString().Substring(0,5);
	string panelID = bigID + "_" + qID.ToString().Substring(5);		
		_localFileName = "GameData/LocalCacheQData/id" + bigID + "/id" + panelID + "/id" + panelID + ".png";
		_serverFileName = _baseURL + "id" + bigID + "/id" + panelID + "/id" + panelID + ".png";
	}
	
		//ファイルが、ローカルキャッシュになかったらサーバーから取得
	if( !ES2.Exists( _localFileName ) ){
	WWW www = new WWW(_serverFileName);
		while( !www.isDone ){
		yield return null;
		}
		if( !string.IsNullOrEmpty(www.error) ){
		
		//取得できなの場合は、エラーダイアログ出して、セレクトページへ。
				if(!_statusManager){
					GameObject _statusManagerGO = GameObject.Find("StatusManager");
						if(_statusManagerGO){
							_statusManager = _statusManagerGO.GetComponent<StatusManager>();
						}
					}
				ES2.Delete( _localFileName );
				   // Unlike the question error, this dialog's callback leaves for the SelectStage
				   // scene, recording Game as the previous scene first.
				   _statusManager.ShowDialogErrorFunc("ゲームデータを読み込めませんでした。\ncode:qm001", () => {
					   	StatusManager.OldSceneName = "Game";
						StatusManager.NowSceneName	 = "SelectStage"; 
        				SceneManager.LoadScene("SelectStage");
					   });
			StopAllCoroutines();
			yield break;
		}

		//取得できた場合は、ローカルに保存
		_loadTexture = www.texture;
		// The downloaded texture is cached, so later loads come from ES2.LoadImage.
		ES2.Save( _loadTexture, _localFileName );
		
	}
	else{
	//ローカルキャッシュから取得
	_loadTexture = ES2.LoadImage( _localFileName );
	}
	
	//Sprite化して保存
	CompleteSprite = Sprite.Create(  _loadTexture , new Rect(0, 0, _loadTexture.width, _loadTexture.height), new Vector2(0.5f, 0.5f) );
	yield return true;

}


	/// <summary>
	/// Disabling the component stops any load in progress, leaving IsLoadComplete false.
	/// </summary>
	void OnDisable() { StopAllCoroutines(); }

}
