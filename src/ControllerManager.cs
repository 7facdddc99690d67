using UnityEngine;

/// <summary>
/// Arrow keys: a tap moves the selected cell one cell, wrapping at the edges; holding repeats the
/// move until MouseUpFunc. A held draw kind is drawn by BlockManager.MoveSelectBlockFunc.
/// </summary>
public class ControllerManager : MonoBehaviour {

	private BlockManager _blockManager;

	// 押し続けた時の繰り返し
	private string _pressAimStr;
	private float _pressDeltaTime;
	private float _repeatWaitTime = 0.75f;
	private float _repeatIntervalTime = 0.15f;

	void Start () {
		_blockManager = GameObject.Find("BlockManager").GetComponent<BlockManager>();
	}

	void Update () {
		if(string.IsNullOrEmpty(_pressAimStr)){
			return;
		}
		_pressDeltaTime += Time.deltaTime;
		if(_pressDeltaTime > _repeatWaitTime + _repeatIntervalTime){
			_pressDeltaTime = _repeatWaitTime;
			MoveFunc(_pressAimStr);
		}
	}

	public void TapArrowControllFunc(string aimStr){
		_pressAimStr = aimStr;
		_pressDeltaTime = 0;
		MoveFunc(aimStr);
	}

	public void MouseUpFunc(){
		_pressAimStr = null;
	}

	private void MoveFunc(string aimStr){
		if(!GameStatusManager.CanTap || GameStatusManager.IsGameClear || !_blockManager.IsInited){
			return;
		}
		int col = GameStatusManager.Col;
		int row = GameStatusManager.Row;
		int num = _blockManager.SelectBlockNum;
		if(aimStr == "Up"){
			num = num >= col ? num - col : num + col * (row - 1);
		}else if(aimStr == "Down"){
			num = num < col * (row - 1) ? num + col : num % col;
		}else if(aimStr == "Left"){
			num = num % col == 0 ? num + col - 1 : num - 1;
		}else if(aimStr == "Right"){
			num = num % col == col - 1 ? num - (col - 1) : num + 1;
		}
		_blockManager.MoveSelectBlockFunc(num);
	}
}
