/*
 * Debug toggle for a reviewed flag stored in DataManager as the counter "showReviewCnt", with 1
 * for true and 0 for false.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class DebugReviewControl : MonoBehaviour
{

	[SerializeField]
	Button _btnTrue;
	[SerializeField]
	Button _btnFalse;
	[SerializeField]
	Text _textIsClear;
	DataManager _dataManager;

	// Use this for initialization
	void Start()
	{
		_btnTrue.onClick.AddListener(() => { SetIsReviewedFunc(true); });
		_btnFalse.onClick.AddListener(() => { SetIsReviewedFunc(false); });
		StartCoroutine(InitFunc());
	}

	IEnumerator InitFunc()
	{
		GameObject dataManagerGO = GameObject.Find("DataManager");

		// Polls once per frame until an object named DataManager exists; a click before then finds
		// _dataManager null.
		while (!dataManagerGO)
		{
			yield return null;
			dataManagerGO = GameObject.Find("DataManager");
		}
		_dataManager = dataManagerGO.GetComponent<DataManager>();

		_textIsClear.text = "is reviewed : " + (_dataManager.GetCntNumFunc("showReviewCnt") == 1); //int型で

	}

	// Reviesed
	void SetIsReviewedFunc(bool isReviewed){
		//状態を保存
		_dataManager.SetCntNumFunc("showReviewCnt",isReviewed == true ? 1 : 0); //int型で

		_textIsClear.text = "is reviewed : " + (_dataManager.GetCntNumFunc("showReviewCnt") == 1); //int型で
	}
}
