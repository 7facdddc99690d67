/*
 * Builds and runs the play grid. InitFunc creates one cell per column and row, places each cell
 * under its column clue and beside its row clue, restores the saved board and records the first
 * history entry. Drawing goes through SetBlockTypeFunc, which updates the cell, the result monitor
 * pixel, the history and the continuity display together. The selected cell index is shared with
 * the arrow and draw buttons. JudgeClearFunc compares painted cells with the answer, and each
 * question's board is saved to and loaded from a comma-separated status file.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Builds one cell per Col x Row on the clue layout, keeps the selected cell, draws cells, judges
/// the clear and saves the board.
/// </summary>
public class BlockManager : MonoBehaviour {

	public enum BlockType{WHITE,PAINT,CROSS,PAINT_LOCK,CROSS_LOCK};

	public Sprite SpriteBlockErase;
	public Sprite SpriteBlockPaint;
	public Sprite SpriteBlockCross;
	public Sprite SpriteBlockPaintLock;
	public Sprite SpriteBlockCrossLock;

	public Vector2 BlockSize;
	/// <summary>
	/// Index into the cell array (row * Col + column) of the cell under the selection frame.
	/// </summary>
	public int SelectBlockNum;
	/// <summary>
	/// False while InitFunc is building; MoveSelectBlockFunc and JudgeClearFunc do nothing until it
	/// turns true.
	/// </summary>
	public bool IsInited;

	// マスのプレハブ(Image + BlockClass)
	[SerializeField]
	private GameObject _blockPrefab;
	[SerializeField]
	private GameObject _blockRootGO;
	// 選択枠
	[SerializeField]
	private GameObject _selectFrameGO;
	[SerializeField]
	private ResultMonitorManager _resultMonitorManager;
	[SerializeField]
	private GameStatusDspManager _gameStatusDspManager;
	[SerializeField]
	private TapManager _tapManager;

	private BlockClass[] _blockClassArr;
	private QuestionManager _questionManager;
	private BlockHistoryManager _blockHistoryManager;
	private GameStatusManager _gameStatusManager;

	// レベルごとのマスの大きさ(px)
	private int[] _blockSizeArr = new int[]{72,40,26,21,21};

	public int GetBlockSizeFunc(){
		// SelectLevel runs from 1 to 5 here; level 1 gets 72 px cells, and levels 4 and 5 both get
		// 21 px.
		return _blockSizeArr[StatusManager.SelectLevel-1];
	}

	public BlockClass[] GetBlockClassArrFunc(){
		return _blockClassArr;
	}

	/// <summary>
	/// Runs after QuestionManager.InitFunc: a cell's x is its column clue's, its y its row clue's.
	/// </summary>
	public IEnumerator InitFunc(){
		// Cleared first so that input arriving while the coroutine rebuilds the board is ignored.
		IsInited = false;
		_questionManager = GameObject.Find("QuestionManager").GetComponent<QuestionManager>();
		_blockHistoryManager = GameObject.Find("BlockHistoryManager").GetComponent<BlockHistoryManager>();
		_gameStatusManager = GameObject.Find("GameStatusManager").GetComponent<GameStatusManager>();
		// 問題が読めなかった場合(エラーダイアログ表示中)は作らない
		if(_questionManager.QIntArr == null){
			yield break;
		}
		HintNumManager hintNumManager = GameObject.Find("HintNumManager").GetComponent<HintNumManager>();
		GameObject[][] rowHintArr = hintNumManager.GetHintNumBGArrFunc(true);
		GameObject[][] colHintArr = hintNumManager.GetHintNumBGArrFunc(false);
		int col = GameStatusManager.Col;
		int size = GetBlockSizeFunc();
		BlockSize = new Vector2(size,size);

		// The layout is row-major: index i is column i % Col and row i / Col.
		_blockClassArr = new BlockClass[col * GameStatusManager.Row];
		for(int i = 0; i < _blockClassArr.Length; i++){
			GameObject blockGO = Instantiate(_blockPrefab);
			blockGO.name = "block" + i;
			blockGO.transform.SetParent(_blockRootGO.transform);
			blockGO.transform.localScale = Vector3.one;
			blockGO.GetComponent<RectTransform>().sizeDelta = BlockSize;
			// Example with Col 10: cell 23 takes the x of column clue 3 and the y of row clue 2,
			// so the clue layout must already exist.
			blockGO.transform.position = new Vector3(colHintArr[i % col][0].transform.position.x, rowHintArr[i / col][0].transform.position.y, 0);
			BlockClass blockClass = blockGO.GetComponent<BlockClass>();
			blockClass.InitFunc(this);
			blockClass.BlockNum = i;
			blockClass.ResetFunc();
			_blockClassArr[i] = blockClass;
		}
		_selectFrameGO.GetComponent<RectTransform>().sizeDelta = BlockSize;
		// Moved to the end of its parent's children, which in Unity UI draws it after, and so
		// over, earlier siblings.
		_selectFrameGO.transform.SetAsLastSibling();

		_resultMonitorManager.InitFunc();
		_gameStatusDspManager.InitFunc();
		_tapManager.InitFunc();

		// Runs after the result monitor is set up, since loading draws painted cells onto it.
		LoadBlockStateFunc();
		SetBlockSelectPosFunc(0);
		// 最初の履歴
		_blockHistoryManager.SetHistoryFunc();
		IsInited = true;
		_gameStatusDspManager.UpdateDspBlockContinuityStateFunc();
	}

	// GameClearManager がクリア時に消すのと同じパス
	private string GetSaveBlockStatePathFunc(){
		// Example: question 12 gives GameData/QuestionState/Q12/SaveBlockStateArr_Q12.es.
		return "GameData/QuestionState/Q" + StatusManager.SelectQuestion + "/SaveBlockStateArr_Q" + StatusManager.SelectQuestion + ".es";
	}

	// 保存した状態番号(0,1,2,91,92)を盤面とモニターに戻す
	private void LoadBlockStateFunc(){
		string path = GetSaveBlockStatePathFunc();
		// With no save, each cell stays as its ResetFunc left it.
		if(!ES2.Exists(path)){
			return;
		}
		// The file holds one status number per cell in index order, as SetSaveBlockStateInFileFunc
		// writes it, and needs at least as many entries as cells.
		string[] statusStrArr = ES2.Load<string>(path).Split(',');
		for(int i = 0; i < _blockClassArr.Length; i++){
			int status = Convert.ToInt32(statusStrArr[i]);
			// 91 and 92 are the locked forms of 1 and 2; only painted cells are drawn to the
			// monitor, where crosses and blanks both show as white.
			if(status == 1 || status == 91){
				_blockClassArr[i].SetBlockStatusFunc(BlockType.PAINT, status == 91);
				_resultMonitorManager.DrawResultMonitorTextureFunc(i, "paint");
			}else if(status == 2 || status == 92){
				_blockClassArr[i].SetBlockStatusFunc(BlockType.CROSS, status == 92);
			}
		}
	}

	/// <summary>
	/// Writes each cell's status number, joined by commas, to the same path LoadBlockStateFunc
	/// reads.
	/// </summary>
	public void SetSaveBlockStateInFileFunc(){
		string[] statusStrArr = new string[_blockClassArr.Length];
		for(int i = 0; i < _blockClassArr.Length; i++){
			statusStrArr[i] = _blockClassArr[i].GetStatusNumFunc().ToString();
		}
		ES2.Save(string.Join(",", statusStrArr), GetSaveBlockStatePathFunc());
	}

	public void SetPaintBlockFunc(int pos, bool isHint = false){
		SetBlockTypeFunc(pos, BlockType.PAINT, isHint);
	}

	public void SetCrossBlockFunc(int pos, bool isHint = false){
		SetBlockTypeFunc(pos, BlockType.CROSS, isHint);
	}

	/// <summary>
	/// Sets a cell, its monitor pixel and a history entry. Locked cells change only by hints.
	/// </summary>
	private void SetBlockTypeFunc(int pos, BlockType blockType, bool isHint){
		// A status above 90 (91 or 92) marks a locked cell; ordinary drawing skips it, while a
		// hint draw passes and sets the lock through isHint.
		if(!isHint && _blockClassArr[pos].GetStatusNumFunc() > 90){
			return;
		}
		_blockClassArr[pos].SetBlockStatusFunc(blockType, isHint);
		// Cross and erase both show as white on the monitor; only paint fills a pixel.
		_resultMonitorManager.DrawResultMonitorTextureFunc(pos, blockType == BlockType.PAINT ? "paint" : "white");
		// Every draw that passes the lock check adds a history entry, even one that repeats the
		// cell's current kind.
		_blockHistoryManager.SetHistoryFunc();
		_gameStatusDspManager.UpdateDspBlockContinuityStateFunc();
	}

	/// <summary>
	/// Draws a draw button's kind (LOCK_PAINT, LOCK_CROSS, LOCK_WHITE) on the selected cell; NONE draws nothing.
	/// </summary>
	public void DrawSelectBlockFunc(GameStatusManager.ControllerLockStateType drawType){
		if(drawType == GameStatusManager.ControllerLockStateType.LOCK_PAINT){
			SetBlockTypeFunc(SelectBlockNum, BlockType.PAINT, false);
		}else if(drawType == GameStatusManager.ControllerLockStateType.LOCK_CROSS){
			SetBlockTypeFunc(SelectBlockNum, BlockType.CROSS, false);
		}else if(drawType == GameStatusManager.ControllerLockStateType.LOCK_WHITE){
			SetBlockTypeFunc(SelectBlockNum, BlockType.WHITE, false);
		}
	}

	/// <summary>
	/// Moves the selection; while a kind is held (double tap) it is drawn on the new cell.
	/// </summary>
	public void MoveSelectBlockFunc(int num){
		if(!IsInited){
			return;
		}
		SetBlockSelectPosFunc(num);
		// With ControllerLockState NONE this only moves the selection; with a held kind, the new
		// cell is drawn at once.
		DrawSelectBlockFunc(GameStatusManager.ControllerLockState);
	}

	public void SetBlockSelectPosFunc(int num){
		SelectBlockNum = num;
		// Stops any frame tween from TweenMoveSelectPosFunc, so it cannot pull the frame away
		// after this jump.
		_selectFrameGO.transform.DOKill();
		_selectFrameGO.transform.position = _blockClassArr[num].transform.position;
		_gameStatusDspManager.UpdateDspBlockContinuityStateFunc();
	}

	/// <summary>
	/// Moves the selection frame with a tween; returns its seconds.
	/// </summary>
	public float TweenMoveSelectPosFunc(int num){
		float sec = 0.3f;
		// The index changes at once, before the frame finishes moving.
		SelectBlockNum = num;
		_selectFrameGO.transform.DOKill();
		_selectFrameGO.transform.DOMove(_blockClassArr[num].transform.position, sec).SetEase(Ease.OutQuad);
		_gameStatusDspManager.UpdateDspBlockContinuityStateFunc();
		// The caller can wait this many seconds for the frame to arrive.
		return sec;
	}

	/// <summary>
	/// Clear when the painted cells (paint or paint lock) are exactly the 1 cells of the answer.
	/// </summary>
	public void JudgeClearFunc(){
		// Once the game is cleared, further draws do not call GameClearFunc again.
		if(!IsInited || GameStatusManager.IsGameClear){
			return;
		}
		int[] qIntArr = _questionManager.QIntArr;
		for(int i = 0; i < _blockClassArr.Length; i++){
			// Crosses and blanks both count as unpainted.
			bool isPaint = _blockClassArr[i].BlockType == BlockType.PAINT || _blockClassArr[i].BlockType == BlockType.PAINT_LOCK;
			// Returns at the first mismatch; for example, a crossed cell where the answer is 1, or
			// a painted cell where it is 0, ends the check.
			if(isPaint != (qIntArr[i] == 1)){
				return;
			}
		}
		_gameStatusManager.GameClearFunc();
	}

	// 盤面(ロックも)と保存を消す
	public void ResetFunc(){
		// Clears every cell, including locked ones, before deleting the save.
		for(int i = 0; i < _blockClassArr.Length; i++){
			_blockClassArr[i].ResetFunc();
		}
		ES2.Delete(GetSaveBlockStatePathFunc());
		_gameStatusDspManager.UpdateDspBlockContinuityStateFunc();
	}
}
