using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A draw button (paint, cross or erase). A tap draws its kind on the selected cell; a double tap
/// also holds the kind, so that cursor moves draw as they go, until ContinuityDrawManager lets go.
/// </summary>
public class BtnDraw : MonoBehaviour {

	// LOCK_PAINT 塗り、LOCK_CROSS ×、LOCK_WHITE 消しゴム
	[SerializeField]
	private GameStatusManager.ControllerLockStateType _drawType;

	private BlockManager _blockManager;
	private ContinuityDrawManager _continuityDrawManager;
	private SoundManager _soundManager;

	// ダブルタップ判定(1回目のタップからの経過時間)
	private bool _isDoubleTap;
	private float _doubleTapDeltaTime;
	private float _doubleTapIntervalTime = 0.3f;

	private Vector3 _defaultPosV3;

	void Start () {
		_blockManager = GameObject.Find("BlockManager").GetComponent<BlockManager>();
		_continuityDrawManager = GameObject.Find("ContinuityDrawManager").GetComponent<ContinuityDrawManager>();
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_defaultPosV3 = transform.localPosition;
		GetComponent<Button>().onClick.AddListener(TapFunc);
	}

	void Update () {
		if(_isDoubleTap){
			_doubleTapDeltaTime += Time.deltaTime;
			if(_doubleTapDeltaTime > _doubleTapIntervalTime){
				_isDoubleTap = false;
			}
		}
	}

	private void TapFunc(){
		if(!GameStatusManager.CanTap || GameStatusManager.IsGameClear || !_blockManager.IsInited){
			return;
		}
		_soundManager.PlayClickSEFunc(gameObject);

		// 保持中の種類はまず離す
		if(GameStatusManager.ControllerLockState != GameStatusManager.ControllerLockStateType.NONE){
			_continuityDrawManager.ResetPosBtnDrawFunc();
		}
		_blockManager.DrawSelectBlockFunc(_drawType);

		if(_isDoubleTap){
			// ダブルタップ: 種類を保持
			_isDoubleTap = false;
			GameStatusManager.ControllerLockState = _drawType;
			SetHoldFunc(true);
			_continuityDrawManager.SetActiveGuidContinuityNumGOFunc(true, true);
		}else{
			_isDoubleTap = true;
			_doubleTapDeltaTime = 0;
		}
	}

	public void ResetIsDoubleTapFunc(){
		_isDoubleTap = false;
	}

	// 保持中はボタンを押し下げた位置にする
	public void SetHoldFunc(bool isHold){
		transform.localPosition = isHold ? _defaultPosV3 + Vector3.down * 8 : _defaultPosV3;
	}
}
