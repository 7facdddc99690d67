/*
 * Debug panel that moves the daily bonus stamp count stored in DataManager up or down by one and
 * shows the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugDailyBonusControl : MonoBehaviour {
    [SerializeField] private Button _btnPlus1;
    [SerializeField] private Button _btnMinus1;
	[SerializeField] private Text _textStampNum;
	
	private DataManager _dataManager;
	
    public DebugDailyBonusControl() {
    }
    
	// Use this for initialization
	void Start () {
		_btnPlus1.onClick.AddListener(()=> {
			AddStampFunc(1);
		});
		_btnMinus1.onClick.AddListener(()=> {
			AddStampFunc(-1);
		});
		// AddStampFunc relies on _dataManager being assigned here.
		_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		_textStampNum.text = _dataManager.GetDailyBonusStampNumFunc().ToString();
	}
    
	private void AddStampFunc(int addNum) {
		int currStampNum = _dataManager.GetDailyBonusStampNumFunc();
		currStampNum += addNum;
		// The count is clamped to 0–7: 7 + 1 stays 7, and 0 − 1 stays 0.
		if(currStampNum > 7) {
			currStampNum = 7;
		}
		if(currStampNum < 0) {
			currStampNum = 0;
		}
		_dataManager.SetDailyBonusStampNumFunc(currStampNum);
		// The label is re-read from DataManager rather than taken from currStampNum, so it shows
		// what was actually stored.
		_textStampNum.text = _dataManager.GetDailyBonusStampNumFunc().ToString();
	}
}
