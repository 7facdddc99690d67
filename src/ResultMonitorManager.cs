/*
 * Shows a small picture of the player's grid, one texture pixel per cell, placed beside the hint
 * numbers. Start shrinks both images to zero scale. InitFunc needs GameStatusManager's Col and Row
 * and the hint numbers already placed: it builds a white texture, sizes and positions the monitor
 * from the hint backgrounds, and scales it up with a DOTween OutBack ease.
 * DrawResultMonitorTextureFunc then paints single cells, ResetTextureFunc clears them to white,
 * and SaveResultTexture2DFunc hands the texture to DataManager with a per-question path.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResultMonitorManager : MonoBehaviour {


[SerializeField] private Image _imageBG;
[SerializeField] private Image _imageResult;
/// <summary>
/// Replaced by a new grid-sized texture in InitDrawFunc, so any texture assigned in the Inspector
/// is not what gets shown.
/// </summary>
[SerializeField] private Texture2D _resultTexture2D;
private Material _resultMaterial;

public int[] BlockStateArr;

//ブロックの数
private int _totalBlockLen;

private BlockManager _blockManager;
private DataManager _dataManager;

private int _wakuSpacePx;
private HintNumManager _hintNumManager;
private BlockLineManager _blockLineManager;
private GameStatusManager _gameStatusManager;


void Start () {
InitZeroScaleFunc();
}


public void InitFunc(){
	_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();	
	_hintNumManager = GameObject.Find("HintNumManager").GetComponent<HintNumManager>();
	_blockManager = GameObject.Find("BlockManager").GetComponent<BlockManager>();
	_blockLineManager = GameObject.Find("BlockLineManager").GetComponent<BlockLineManager>();	
	_gameStatusManager = GameObject.Find("GameStatusManager").GetComponent<GameStatusManager>();

	_totalBlockLen = GameStatusManager.Col * GameStatusManager.Row;
	

	// Twice the value from GetLineMaxPxFunc; the result image is this much narrower and shorter
	// than the background, leaving half of it as a border on each side.
	_wakuSpacePx = _blockLineManager.GetLineMaxPxFunc() * 2;

	InitDrawFunc();
	
	//リザルト画像のSprite初期化
		_imageResult.sprite = Sprite.Create( _resultTexture2D,  new Rect(0f, 0f, _resultTexture2D.width, _resultTexture2D.height), new Vector2(0.5F, 0.5f)); 
	
	//モニターのサイズをヒント数字の状態に依拠して調整。
		//この時点で、ヒント数字は配置済み。 X軸（列数字）、Y軸（行数字）のX,Yでそれぞれ最高座標、最低座標とってくる。（サイズ確定するの大事）
		//Xが小さく、Yが上。Y軸が大きい。
        int _monitorMargin = 15;
		GameObject[][] _xHintNumBGArr = _hintNumManager.GetHintNumBGArrFunc(true);
		GameObject[][] _yHintNumBGArr = _hintNumManager.GetHintNumBGArrFunc(false);

			// The span comes from the first list of X hint backgrounds: the left edge of its first
			// entry to the right edge of its last, each widened by half a block.
			float _tmpMinX = _xHintNumBGArr[0][0].transform.localPosition.x - _blockManager.BlockSize.x/2f;
			float _tmpMaxX = _xHintNumBGArr[0][ _xHintNumBGArr[0].Length-1].transform.localPosition.x + _blockManager.BlockSize.x/2f;
			float _tmpMinY = _yHintNumBGArr[0][0].transform.localPosition.y - _blockManager.BlockSize.y/2f;
			
			float _tmpSizeXWidth = _tmpMaxX - _tmpMinX - _monitorMargin;
			// The monitor is square, taking its height from the width, and both are then cut to
			// 75%; a span of 300 gives 285 after the margin and then 213.75.
			float _tmpSizeYHeight = _tmpSizeXWidth;

				_tmpSizeXWidth *= 0.75f;
				_tmpSizeYHeight *= 0.75f;
			
		//ポジション　MinXの左の位置から、マージン分を足して、Monitorのサイズを足して、余分に（さらに左から足していく）マージンの分だけ増やす
		//ポジション　Y = MinPos　【高い：Y>>】
		_imageBG.transform.localPosition = new Vector2( _tmpMinX + (_tmpSizeXWidth/2f) + (_monitorMargin/2) + (_blockLineManager.GetLineMaxPxFunc()/2), _tmpMinY + _tmpSizeYHeight/2f + _monitorMargin/2);
		_imageResult.transform.localPosition = _imageBG.transform.localPosition;
		_imageBG.GetComponent<RectTransform>().sizeDelta = new Vector2( _tmpSizeXWidth, _tmpSizeYHeight);
		_imageResult.GetComponent<RectTransform>().sizeDelta = new Vector2( _tmpSizeXWidth - _wakuSpacePx, _tmpSizeYHeight - _wakuSpacePx);

		// Runs only once sizes are set, growing both images from the zero scale set in Start.
		StartScaleTweenFunc();
}


void InitZeroScaleFunc(){
	_imageBG.transform.localScale = Vector2.zero;
	_imageResult.transform.localScale = Vector2.zero;
}

void StartScaleTweenFunc(){
	_imageBG.transform.DOScale( 1f, 0.5f).SetEase(Ease.OutBack);
	_imageResult.transform.DOScale( 1f, 0.5f).SetEase(Ease.OutBack);
}


/// <summary>
/// Builds a Col by Row texture filled with white, so it must run after the question load has set
/// Col and Row.
/// </summary>
void InitDrawFunc(){

//結果テクスチャ
    _resultTexture2D = new Texture2D( GameStatusManager.Col, GameStatusManager.Row, TextureFormat.ARGB32, false);

//塗りをリセットしておくー　まずは白で
	Color _tmpDefColor = Color.white;
	for(int _j = 0;_j < GameStatusManager.Row;_j++){
		for(int _i = 0;_i < GameStatusManager.Col;_i++ ){
			_resultTexture2D.SetPixel( _i, _j, _tmpDefColor);	
	}}

    // Point filtering keeps each cell a hard-edged square when the tiny texture is stretched, and
    // Clamp keeps edge pixels from wrapping across.
    _resultTexture2D.filterMode= FilterMode.Point;
    _resultTexture2D.wrapMode = TextureWrapMode.Clamp;
    // SetPixel changes appear only after Apply uploads them.
    _resultTexture2D.Apply();
}

/// <summary>
/// Clears the existing texture to white without recreating it, so InitFunc must have run first.
/// </summary>
public void ResetTextureFunc(){
	//塗りをリセットしておくー　まずは白で
	Color _tmpDefColor = Color.white;
	for(int _j = 0;_j < GameStatusManager.Row;_j++){
		for(int _i = 0;_i < GameStatusManager.Col;_i++ ){
			_resultTexture2D.SetPixel( _i, _j, _tmpDefColor);	
	}}

    _resultTexture2D.filterMode= FilterMode.Point;
    _resultTexture2D.wrapMode = TextureWrapMode.Clamp;
    _resultTexture2D.Apply();	
}

//塗りを変化させる関数！！！！
public void DrawResultMonitorTextureFunc(int posNum, string typeDraw){

	//XとYと色を探して変える
	int _locX = posNum % GameStatusManager.Col;

	// Cells count from the top, but texture y counts from the bottom. For example, with 10x10,
	// posNum 23 gives x 3 and y 7.
	int _locY = GameStatusManager.Row - (int)Mathf.Floor(posNum/GameStatusManager.Col) - 1;

	// Any typeDraw other than "white" paints blue.
	Color _drawColor = Color.blue;
		if(typeDraw == "white"){
		_drawColor = Color.white;
		}

		
	_resultTexture2D.SetPixel( _locX, _locY, _drawColor);

	   // Apply runs on every call, uploading the whole texture for one changed pixel.
	   _resultTexture2D.Apply();
}

public Texture2D GetResultMonitorTexture2DFunc(){
	return _resultTexture2D;
}

//テクスチャを保存する関数。
		public void SaveResultTexture2DFunc(){

			string _savePath = "GameData/QuestionState/Q" + StatusManager.SelectQuestion + "/SaveBlockStateImage_Q" + StatusManager.SelectQuestion + ".png";
					
			// Panel IDs above 99000 use the same nested layout as QuestionManager, so 9900103
			// saves under Q99001/Q99001_03.
			if(99000 < StatusManager.SelectQuestion){
				string bigID = StatusManager.SelectQuestion.ToString().Substring(0,5);
				string panelID = bigID + "_" + StatusManager.SelectQuestion.ToString().Substring(5);		
				_savePath = "GameData/QuestionState/Q" + bigID + "/Q" + panelID + "/SaveBlockStateImage_Q" + panelID + ".png";
			}
			
			// _dataManager is set only in InitFunc, so nothing is saved before it has run.
			if(_dataManager){
			_dataManager.SetSaveBlockStateImageQFunc( _resultTexture2D, _savePath);
			}

		}



}
