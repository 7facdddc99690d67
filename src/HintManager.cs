/*
 * Gives hints by writing the correct state into blocks whose status number is below 90. A hint
 * covers one random such block, that block and its up to eight neighbours, or the whole row that
 * holds it. Each hint first asks BlockManager to move to the chosen block and waits the time it
 * returns. It then sets a cross for answer values 0 and 2 and paint for 1, shows a particle, plays
 * a sound and refreshes the hint bar's coin count. The managers are found by name at start, and
 * the block array is fetched again before each hint.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;
using System.Linq;
using System.Collections.Generic;

public class HintManager : MonoBehaviour {

	[SerializeField]
	private GameObject _hintParticle;
	[SerializeField]
	private BtnHintBarManager _hintBarManager;

	private BlockManager _blockManager;
	private QuestionManager _questionManager;
	private BlockClass[] _blockClassArr;
	private SoundManager _soundManager;

	private void OnEnable(){
		_hintParticle.SetActive( false );
	}

	void Start () {
		StartCoroutine( InitFunc() );
	}
	
	private IEnumerator InitFunc(){
		// Skips one frame before searching. Only the two managers below are polled until they
		// exist; SoundManager is looked up once.
		yield return null;
		var blockManagerGO = GameObject.Find("BlockManager");
		var questionManagerGO = GameObject.Find("QuestionManager");
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		while(!blockManagerGO){
			yield return null;
			blockManagerGO = GameObject.Find("BlockManager");
		}
		while(!questionManagerGO){
			yield return null;
			questionManagerGO = GameObject.Find("QuestionManager");
		}
		_blockManager = blockManagerGO.GetComponent<BlockManager>();
		_blockClassArr = _blockManager.GetBlockClassArrFunc();
		_questionManager = questionManagerGO.GetComponent<QuestionManager>();
	}

	public IEnumerator HintCheckMiss1Func(){
		// Only this hint turns CanTap off, which blocks input during the move and the set; it is
		// turned back on at the end.
		GameStatusManager.CanTap = false;
		_blockClassArr = _blockManager.GetBlockClassArrFunc();
		List<BlockClass> missBlockList = new List<BlockClass>();
		int[] qIntArr = _questionManager.QIntArr;
		// Iterates over QIntArr's length, so the block array needs at least that many entries. The
		// block's own BlockNum, not i, later picks the answer.
		for (int i = 0; i < qIntArr.Length; i++){
			int status = _blockClassArr[i].GetStatusNumFunc();
			if(status < 90){
				missBlockList.Add (_blockClassArr[i]);
			}
		}
		// Random.Range with int bounds excludes the upper bound, so rndNum is a valid list index.
		int rndNum = UnityEngine.Random.Range(0,missBlockList.Count);
		BlockClass missBlock = missBlockList[rndNum];
		int selectMissPos = missBlock.BlockNum;
		int correctStatus = qIntArr[selectMissPos];
		string correctDrawStr = string.Empty;

		float waitSec = _blockManager.TweenMoveSelectPosFunc(selectMissPos);
		yield return new WaitForSeconds(waitSec);

		// Answer values other than 0, 1 and 2 leave the block unchanged.
		if(correctStatus == 0 || correctStatus == 2){
			_blockManager.SetCrossBlockFunc(selectMissPos,true);
		} else if(correctStatus == 1) {
			_blockManager.SetPaintBlockFunc(selectMissPos,true);
		}

		GameObject particle = Instantiate( _hintParticle );
		particle.transform.SetParent( transform );
		particle.transform.localScale = Vector3.one;
		particle.transform.position = missBlock.transform.position;
		particle.SetActive( true );

		_soundManager.PlayParticleSEFunc();

		Destroy( particle, 2f );

		_hintBarManager.UpdateCoinNum();
		GameStatusManager.CanTap = true;
	}

	/// <summary>
	/// Same candidate rule as HintCheckMiss1Func, but it scans the whole block array and returns
	/// the index rather than the block.
	/// </summary>
	private int GetMissBlockNumFunc(){
		List<int> missBlockList = new List<int>();
		_blockClassArr = _blockManager.GetBlockClassArrFunc();
		int[] statusNumArr = _blockClassArr.Select(blockClass => blockClass.GetStatusNumFunc()).ToArray();
		for (int i = 0; i < statusNumArr.Length; i++){
			if(statusNumArr[i] < 90){
				missBlockList.Add (i);
			}
		}
		int rndNum = UnityEngine.Random.Range(0,missBlockList.Count);
		return missBlockList[rndNum];
	}

	public System.Collections.IEnumerator Hint9BlockFunc(){
		yield return null;

		// Miss または Transparentの座標を取得する
		int selectPosNum = GetMissBlockNumFunc();
		_blockClassArr = _blockManager.GetBlockClassArrFunc();
		List<int> blockList = Get9BlockFunc(selectPosNum);
		// The centre is added after its neighbours, then everything is sorted ascending so cells
		// light in reading order. For example, with Col 5 and position 7 the order is 1, 2, 3, 6,
		// 7, 8, 11, 12, 13.
		blockList.Add(selectPosNum);
		blockList.Sort((a,b) => a - b);

		float waitSec = _blockManager.TweenMoveSelectPosFunc(selectPosNum);
		yield return new WaitForSeconds (waitSec);

		// 正解の取得
		int[] qIntArr = _questionManager.QIntArr;
		for (int i = 0; i < blockList.Count; i++){
			int posNum = blockList[i];
			int correctStatus = qIntArr[posNum];
			// 塗りと均しの場合
			Action action = null;
			if(correctStatus == 0 || correctStatus == 2){
				action = ()=>_blockManager.SetCrossBlockFunc(posNum,true);
			}else if(correctStatus == 1) {
				action = ()=>_blockManager.SetPaintBlockFunc(posNum,true);
			}
			GameObject particle = Instantiate( _hintParticle );
			particle.SetActive( false );
			particle.transform.SetParent( transform );
			particle.transform.localScale = Vector3.one;
			particle.transform.position = _blockClassArr [posNum].transform.position;
			// Scaling to 1 from scale 1 works only as a timer. Cell i is set 0.05 s after cell
			// i-1, so the ninth cell waits 0.4 s, while the sound and coin update below run at
			// once.
			particle.transform.DOScale(1,0.05f * i ).OnComplete(()=>{
				action();
				particle.SetActive (true);
				Destroy( particle, 2f );
			});
		}

		_soundManager.PlayParticleSEFunc();
		_hintBarManager.UpdateCoinNum();
	}

	public IEnumerator HintLine1BlockFunc(){
		yield return null;

		int col = GameStatusManager.Col;

		int selectPosNum = GetMissBlockNumFunc();
		_blockClassArr = _blockManager.GetBlockClassArrFunc();

		float waitSec = _blockManager.TweenMoveSelectPosFunc(selectPosNum);
		yield return new WaitForSeconds (waitSec);

		// Integer division already gives the row. For example, with Col 5 and position 13 the row
		// is 2, covering cells 10 to 14.
		int targetRow = (int)Mathf.Floor(selectPosNum / GameStatusManager.Col);
		int startPosNum = targetRow * col;
		int endPosNum = targetRow * col + col - 1;
		List<int> lineBlockArr = new List<int>();
		for(int i = startPosNum; i <= endPosNum; i++){
			lineBlockArr.Add(i);
		}

		// 正解の取得
		int[] qIntArr = _questionManager.QIntArr;
		for (int i = 0; i < lineBlockArr.Count; i++){
			int posNum = lineBlockArr[i];
			int correctStatus = qIntArr[posNum];
			// 塗りと均しの場合
			Action action = null;
			if(correctStatus == 0 || correctStatus == 2){
				action = ()=>_blockManager.SetCrossBlockFunc(posNum,true);
			}else if(correctStatus == 1) {
				action = ()=>_blockManager.SetPaintBlockFunc(posNum,true);
			}
			GameObject particle = Instantiate( _hintParticle );
			particle.SetActive( false );
			particle.transform.SetParent( transform );
			particle.transform.localScale = Vector3.one;
			particle.transform.position = _blockClassArr [posNum].transform.position;
			// Same staggered timer as in Hint9BlockFunc, so a row of 10 finishes 0.45 s after it
			// starts.
			particle.transform.DOScale(1,0.05f * i ).OnComplete(()=>{
				action();
				particle.SetActive (true);
				Destroy( particle, 2f );
			});
		}

		_soundManager.PlayParticleSE2Func();
		_hintBarManager.UpdateCoinNum();
	}

	/// <summary>
	/// Collects neighbours in a fixed order: up, down, left, right, then the diagonals, skipping
	/// any off the grid. A corner yields 3 cells, an edge 5 and an interior cell 8.
	/// </summary>
	private List<int> Get9BlockFunc(int posNum){
		List<int> returnIntArr = new List<int>();
		if(IsSelectUDLRFunc(posNum, "up")){
			returnIntArr.Add( GetUDLRPosNumFunc(posNum,"up") );
		}
		if(IsSelectUDLRFunc(posNum, "down")){
			returnIntArr.Add( GetUDLRPosNumFunc(posNum,"down") );
		}
		if(IsSelectUDLRFunc(posNum, "left")){
			returnIntArr.Add( GetUDLRPosNumFunc(posNum,"left") );
		}
		if(IsSelectUDLRFunc(posNum, "right")){
			returnIntArr.Add( GetUDLRPosNumFunc(posNum,"right") );
		}
		if(IsSelectUDLRFunc(posNum, "upLeft")){
			returnIntArr.Add( GetUDLRPosNumFunc(posNum,"upLeft") );
		}
		if(IsSelectUDLRFunc(posNum, "upRight")){
			returnIntArr.Add( GetUDLRPosNumFunc(posNum,"upRight") );
		}
		if(IsSelectUDLRFunc(posNum, "downLeft")){
			returnIntArr.Add( GetUDLRPosNumFunc(posNum,"downLeft") );
		}
		if(IsSelectUDLRFunc(posNum, "downRight")){
			returnIntArr.Add( GetUDLRPosNumFunc(posNum,"downRight") );
		}
		return returnIntArr;
	}

	/// <summary>
	/// Indices are row-major. An unknown direction returns -1.
	/// </summary>
	private int GetUDLRPosNumFunc( int posNum, string checkPosStr ){
		int col = GameStatusManager.Col;
		if( checkPosStr == "up" ){
			return posNum - col;
		}else if(checkPosStr == "down"){
			return posNum + col;
		}else if( checkPosStr == "left" ){
			return posNum - 1;
		}else if( checkPosStr == "right" ){
			return posNum + 1;
		}else if( checkPosStr == "upLeft" ){
			return posNum - col - 1;
		}else if( checkPosStr == "upRight" ){
			return posNum - col + 1;
		}else if( checkPosStr == "downLeft" ){
			return posNum + col - 1;
		}else if( checkPosStr == "downRight" ){
			return posNum + col + 1;
		}
		return -1;
	}

	/// <summary>
	/// With Col 5 and Row 4, cells 0 to 4 have no up, cells 15 and above have no down, cells where
	/// pos % 5 is 0 have no left and cells where it is 4 have no right. A diagonal needs both of
	/// its straight directions.
	/// </summary>
	private bool IsSelectUDLRFunc( int posNum, string checkPosStr ){
		int col = GameStatusManager.Col;
		int row = GameStatusManager.Row;

		if( checkPosStr == "up" ){
			if( posNum < col ){
				return false;
			}
		}else if(checkPosStr == "down"){
			if( posNum >= col * (row-1) ){
				return false;
			}
		}else if( checkPosStr == "left" ){
			if(posNum % col == 0){
				return false;
			}
		}else if( checkPosStr == "right" ){
			if( posNum % col == col - 1 ){
				return false;
			}
		}else if( checkPosStr == "upLeft" ){
			if(!(IsSelectUDLRFunc( posNum, "up" )	&& IsSelectUDLRFunc( posNum, "left" ))){
				return false;
			}
		}else if( checkPosStr == "upRight" ){
			if(!(IsSelectUDLRFunc( posNum, "up" )	&& IsSelectUDLRFunc( posNum, "right" ))){
				return false;
			}
		}else if( checkPosStr == "downLeft" ){
			if(!(IsSelectUDLRFunc( posNum, "down" )	&& IsSelectUDLRFunc( posNum, "left" ))){
				return false;
			}
		}else if( checkPosStr == "downRight" ){
			if(!(IsSelectUDLRFunc( posNum, "down" )	&& IsSelectUDLRFunc( posNum, "right" ))){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Stops any hint still waiting on the move to the block.
	/// </summary>
	void OnDisable () {
		StopAllCoroutines();
	}
}
