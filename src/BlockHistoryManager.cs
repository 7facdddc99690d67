/*
 * Keeps an undo/redo history of whole-board snapshots and runs a throttled autosave.
 * SetHistoryFunc copies every cell's BlockType into a new array and appends it, together with
 * BlockManager's selected cell number, unless it equals the newest snapshot. When undos are
 * pending, it first drops the undone tail. UndoFunc and ReDoFunc use _undoCnt as an offset from
 * the end of the list to pick a snapshot, restore it into the unlocked cells, and redraw the
 * result monitor texture when one exists. On a mouse release more than five seconds after the last
 * save, the play time, board state and result texture are saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockHistoryManager : MonoBehaviour {

	//ブロック
	private BlockManager _blockManager;

	//ブロック状態(白色、色塗り、×)の履歴
	//元に戻すなどのために、過去の履歴状態を配列で保存する
	private List<BlockManager.BlockType[]> _blockHistoryList;

	//ブロック番号の履歴
	[SerializeField]
	private List<int> _blockPosNumHistoryList;

	//元に戻した回数
	//１回、元に戻すボタンを押したら、_undoCntを＋１
    [SerializeField]
	private int _undoCnt;

	//ブロックの状態クラス配列
	private BlockClass[] _blockClassArr;

	//オートセーブの時間管理をするためのDeltaTime管理
	//5秒に1回、自動セーブが起動する。
	private float _autoSaveIntervalDeltaTime;

	//オートセーブのインターバル時間(秒)
	private float _autoSaveIntervalTime = 5;	//5秒

	//ブロック状態(白色、色塗り、×)の状態配列
	//要素数はブロック数(25*25ブロックの場合は、625)
	//この配列がブロック状態の履歴_blockHistoryListに追加される
	private BlockManager.BlockType[] _blockStatusArr;


	//自動保存の「連続塗りボタン連携」で使用
	private ContinuityDrawManager _continuityDrawManager;
    
	//自動保存の「リザルトテクスチャ保存」で使用
	private ResultMonitorManager _resultMonitorManager;
	private GameStatusManager _gameStatusManager;

	// Use this for initialization
	void Start () {
		InitFunc ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void InitFunc()
	{
		ResetFunc ();
		_blockManager = GameObject.Find ("BlockManager").GetComponent<BlockManager> ();
		_continuityDrawManager = GameObject.Find ("ContinuityDrawManager").GetComponent<ContinuityDrawManager>();

		// ResultMonitorManager is optional; every later use checks it first.
		if (GameObject.Find ("ResultMonitorManager"))
		{
			_resultMonitorManager = GameObject.Find ("ResultMonitorManager").GetComponent<ResultMonitorManager>();
		}

		_gameStatusManager = GameObject.Find ("GameStatusManager").GetComponent<GameStatusManager>();

		//ブロック状態クラス配列
		_blockClassArr = _blockManager.GetBlockClassArrFunc();

		//ブロック状態履歴リスト
		_blockHistoryList = new List<BlockManager.BlockType[]>();

		//ブロック番号履歴リスト
		_blockPosNumHistoryList = new List<int>();

		_autoSaveIntervalDeltaTime = 0;

		_undoCnt = 0;
	}

	/// <summary>
	/// 自動保存のインターバル時間計測と自動保存
	/// </summary>
	void Update()
	{
		// The timer grows every frame but is only checked and reset on a left-button release
		// frame; a release 3 seconds after the last save does nothing, and the next release past 5
		// seconds saves.
		_autoSaveIntervalDeltaTime += Time.deltaTime;

		//ドラッグしてくる場合は、SetAutoSaveBlockStatusFunc関数を呼ばれづらくするために、5秒に1回しか保存しない
		if (UnityEngine.Input.GetMouseButtonUp (0)) 
		{
			if (_autoSaveIntervalDeltaTime > _autoSaveIntervalTime) 
			{
				_autoSaveIntervalDeltaTime = 0;
				SetAutoSaveBlockStatusFunc ();
			}
		}
	}



	/// <summary>
	/// 現在のブロック状態を履歴に追加
	/// </summary>
	public void SetHistoryFunc()
	{
		//Undo直後の塗りだった場合は、_undoCntの数分、_blockHistoryListの末尾を削除してから、塗り状態に更新
		//Undo()でReDo出来るので、_undoCntが1以上ならば、UndoReDoの中間状態がある(ReDoでさらにUndoしたブロック状態に戻せるので、Undo分を削除)と判断している。
		if (_undoCnt != 0) 
		{
			// Drops the entries undo stepped back over; e.g. 5 entries with 2 undos keep indices 0
			// to 2 (index 2 matches the board now shown) and remove 4 and 3. The position list is
			// trimmed in step so both lists keep the same length.
			int keepCnt = _blockHistoryList.Count - _undoCnt;

			if (keepCnt > 0) 
			{
				for (int i = _blockHistoryList.Count - 1; i >= keepCnt; i--) 
				{
					_blockHistoryList.RemoveAt (i);
					_blockPosNumHistoryList.RemoveAt (i);
				}
			}
		}

		//ブロック状態を全て取得
		_blockClassArr = _blockManager.GetBlockClassArrFunc();
		// A fresh array each call, so stored snapshots are not changed by later edits.
		_blockStatusArr = new BlockManager.BlockType[_blockClassArr.Length];

		//ブロック状態をリストにコピー
		for(int i = 0; i < _blockStatusArr.Length; i++) {
			_blockStatusArr[i] = _blockClassArr[i].BlockType;
		}

		//すでに塗り履歴が存在していたら
		if (_blockHistoryList.Count > 0) 
		{
			//全てのブロック状態が変わっていない場合は、履歴に保存しない。現在の塗り状態を上書き。
			bool isSame = true;

			for (int j = 0; j < _blockHistoryList [_blockHistoryList.Count - 1].Length; j++) 
			{
				// Compares against the newest snapshot cell by cell; an unchanged board adds
				// nothing, but _undoCnt is still cleared below.
				if (_blockHistoryList [_blockHistoryList.Count - 1] [j] != _blockStatusArr [j]) 
				{
					isSame = false;
					break;
				}
			}

			if (isSame == false)
			{
				//追加
				_blockHistoryList.Add (_blockStatusArr);
				_blockPosNumHistoryList.Add (_blockManager.SelectBlockNum);
			}
		}
		else 
		{
			//塗り履歴が無い状態だったら、最初の塗りとして追加
			_blockHistoryList.Add (_blockStatusArr);
			_blockPosNumHistoryList.Add (_blockManager.SelectBlockNum);
		}

		//_blockHistoryListの末尾を削除する必要がある塗り状態だった為、_undoCntは0に戻す
		_undoCnt = 0;
	}

	/// <summary>
	/// Skipped after clearing; otherwise saves play time and the board file, plus the result
	/// texture when a ResultMonitorManager exists.
	/// </summary>
	private void SetAutoSaveBlockStatusFunc()
	{
		if (GameStatusManager.IsGameClear) {
			return;
		}

		//プレイ時間を保存
		_gameStatusManager.SavePlayingTimeFunc ();
		//ブロック状態もセーブ
		_blockManager.SetSaveBlockStateInFileFunc ();

		//リザルトテクスチャが必要な場合は、同時にセーブ
		if (_resultMonitorManager) 
		{
			_resultMonitorManager.SaveResultTexture2DFunc();
		}
	}


	/// <summary>
	/// 元に戻す
	/// </summary>
	public void UndoFunc()
	{
		if (GameStatusManager.IsGameClear) {
			return;
		}

		//全塗りのリストの数を持つ状態の場合は、return
		if (_blockHistoryList.Count < 1) 
		{
			return;
		}

		//今だけ、ブロック選択インデックス取得処理追加(_blockPosNumHistoryListはブロック番号の履歴で取得)
		//直近2回前のブロック状態に遷移して、過去に戻れなくするために_undoCnt分減算
		int index = (_blockHistoryList.Count - 2) - _undoCnt;

		//1〜1,000連想配列になるように、リストの要素を指定してUndoしようとすると-1になるので、return
		if (index < 0) 
		{
			// The newest entry is the board as shown, so undo targets Count - 2 - _undoCnt; e.g.
			// with 5 entries the first undo loads index 3 and the next loads index 2. With a
			// single entry the index is -1 and nothing happens.
			return;
		}

		//Undo時のブロック状態を色塗り可に更新する為、ブロック番号を上書き
		int num = _blockPosNumHistoryList [index];

		// Moves BlockManager's selected cell to the one recorded with the target snapshot.
		_blockManager.SetBlockSelectPosFunc (num);



		//連続Undoの際に、リザルトモニターテクスチャもブロック状態に合わせて変更出来るようにする
		//リザルトモニターテクスチャをリセット
		if (_resultMonitorManager)
		{
			// The monitor texture is cleared first so the loop can redraw it from the target
			// snapshot.
			_resultMonitorManager.ResetTextureFunc();
		}



		//ブロック状態リスト
		BlockManager.BlockType[] blockTypes  = _blockHistoryList [index];


		//ブロック状態クラス配列
		_blockClassArr = _blockManager.GetBlockClassArrFunc();


		//一つのブロックが色塗り/×/ロック色/ロック×と とる状態を
		//ブロック状態を配列下のindex順で再現
		for (int i = 0; i < blockTypes.Length; i++) 
		{
			//ブロックの状態が塗り可能
			if (_blockClassArr [i].GetStatusNumFunc () < 90)
			{
				//ブロックの状態をBlockManager.BlockTypeで更新(塗り/×/白色)
				_blockClassArr [i].SetBlockStatusFunc (blockTypes [i]);

				//リザルトモニターテクスチャを更新
				if (_resultMonitorManager)
				{
					// Only cells with status below 90 take the snapshot's type, each call also
					// running BlockManager's clear check. Locked cells keep their state: locked
					// paint (91) is redrawn as paint, and locked cross gets no draw call.
					_resultMonitorManager.DrawResultMonitorTextureFunc (i, ConvertBlockTypeToStrFunc(blockTypes [i]));
				}
			}
			//ブロックの状態が塗りロック(塗り)
			else if (_blockClassArr [i].GetStatusNumFunc () == 91 && _resultMonitorManager)
			{
				//リザルトモニターテクスチャを塗りにする
				_resultMonitorManager.DrawResultMonitorTextureFunc (i, "paint");
			}
		}


		//_blockHistoryListの過去に戻れるようにする(戻った分の減算)
		_undoCnt++;

		_continuityDrawManager.ResetPosBtnDrawFunc();

		_continuityDrawManager.SetActiveGuidContinuityNumGOFunc(true, false);
	}

	/// <summary>
	/// やり直し
	/// </summary>
	public void ReDoFunc()
	{
		//全塗りのリストの数を持つ状態の場合は、return
		if (_blockHistoryList.Count < 1) 
		{
			return;
		}

		//今だけ、ブロック選択インデックス取得処理追加(_blockPosNumHistoryListはブロック番号の履歴で取得)
		//直近2のブロック状態に遷移して、_undoCntを取り消すために加算
		int index = ((_blockHistoryList.Count - 2) - _undoCnt) + 2;

		//リストの要素を超えて値を指定したら、return
		if (index > _blockHistoryList.Count - 1) 
		{
			// Redo targets Count - _undoCnt, two past the undo formula; e.g. 5 entries with 1 undo
			// reload index 4, the newest, and with no undo the index is 5, out of range, so
			// nothing happens.
			return;
		}

		//Undo時のブロック状態を選択可に更新する為、ブロック番号を上書き
		int num = _blockPosNumHistoryList [index];

		_blockManager.SetBlockSelectPosFunc (num);




		//ブロック状態リスト
		BlockManager.BlockType[] blockTypes  = _blockHistoryList [index];


		//ブロック状態クラス配列
		_blockClassArr = _blockManager.GetBlockClassArrFunc();


		//一つのブロックが色塗り/×/ロック色/ロック×と とる状態を
		//ブロック状態を配列下のindex順で再現
		for (int i = 0; i < blockTypes.Length; i++) 
		{
			//ブロックの状態が塗り可能
			if (_blockClassArr [i].GetStatusNumFunc () < 90)
			{
				//ブロックの状態をBlockManager.BlockTypeで更新(塗り/×/白色)
				_blockClassArr [i].SetBlockStatusFunc (blockTypes [i]);

				//リザルトモニターテクスチャを更新
				if (_resultMonitorManager)
				{
					_resultMonitorManager.DrawResultMonitorTextureFunc (i, ConvertBlockTypeToStrFunc(blockTypes [i]));
				}
			}
			//ブロックの状態が塗りロック(塗り)
			else if (_blockClassArr [i].GetStatusNumFunc () == 91 && _resultMonitorManager)
			{
				//リザルトモニターテクスチャを塗りにする
				_resultMonitorManager.DrawResultMonitorTextureFunc (i, "paint");
			}
		}


		//_blockHistoryListの過去に戻れるようにする(戻った分の減算)
		_undoCnt--;
	}


	/// <summary>
	/// Only the paint types map to paint; blank and both cross types map to white, so the monitor
	/// shows painted versus not painted.
	/// </summary>
	private string ConvertBlockTypeToStrFunc(BlockManager.BlockType type)
	{
		if (type == BlockManager.BlockType.WHITE) 
		{
			return "white";
		}
		else if (type == BlockManager.BlockType.PAINT) 
		{
			return "paint";
		}
		else if (type == BlockManager.BlockType.PAINT_LOCK) 
		{
			return "paint";
		}
		else if (type == BlockManager.BlockType.CROSS) 
		{
			return "white";
		}
		else if (type == BlockManager.BlockType.CROSS_LOCK) 
		{
			return "white";
		}

		return "white";
	}


	public bool GetIsUndoFunc()
	{
		// True while at least one undo has been neither redone nor cleared by a new history entry.
		return (_undoCnt == 0) ? false : true;
	}
		

	/// <summary>
	/// Empties both history lists and the undo offset; the next SetHistoryFunc call then becomes
	/// the first entry.
	/// </summary>
	public void ResetFunc()
	{
		_blockHistoryList = new List<BlockManager.BlockType[]>();
		_blockPosNumHistoryList = new List<int>();
		_undoCnt = 0;
	}

	public void DebugShowHistoryLogFunc()
	{
        Debug.Log("DebugShowHistoryLogFunc ------------ " + "_blockHistoryList.Count : " + _blockHistoryList.Count);

		for (int i = 0; i < _blockHistoryList.Count; i++) 
		{
            Debug.Log(i + " : " + _blockHistoryList[i] + " ------------");
			for (int j = 0; j < _blockHistoryList [i].Length; j++) 
			{
                Debug.Log(" " + j + " ------------" + _blockHistoryList[i][j]);
			}
		}
	}
}
