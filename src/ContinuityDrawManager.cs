using UnityEngine;

/// <summary>
/// Continuity drawing (a draw kind held by a double tap): lets go of it and shows or hides the
/// continuity counter and the held-kind guide.
/// </summary>
public class ContinuityDrawManager : MonoBehaviour {

	[SerializeField]
	private BtnDraw[] _btnDrawArr;
	// 連続数("x:N y:M")の表示
	[SerializeField]
	private GameObject _continuityNumGO;
	// 連続塗り中のガイド
	[SerializeField]
	private GameObject _guidGO;
	[SerializeField]
	private GameStatusDspManager _gameStatusDspManager;

	void Start () {
		_guidGO.SetActive(false);
	}

	public void ResetPosBtnDrawFunc(){
		GameStatusManager.ControllerLockState = GameStatusManager.ControllerLockStateType.NONE;
		for(int i = 0; i < _btnDrawArr.Length; i++){
			_btnDrawArr[i].SetHoldFunc(false);
		}
		_guidGO.SetActive(false);
	}

	public void SetActiveGuidContinuityNumGOFunc(bool isContinuityNum, bool isGuid){
		_continuityNumGO.SetActive(isContinuityNum);
		_guidGO.SetActive(isGuid);
		if(isContinuityNum){
			_gameStatusDspManager.UpdateDspBlockContinuityStateFunc();
		}
	}
}
