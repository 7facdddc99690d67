/*
 * Debug panel that changes the player's diamond total through the scene's DiaManager and shows the
 * new total after every change. Fixed buttons add ±1, ±10 or ±100. Enter reads a target count from
 * _inputFieldCoinNum and adds the difference from the current total.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugDiaControl : MonoBehaviour {
	[SerializeField] private Button _btnPlus1;
	[SerializeField] private Button _btnPlus10;
	[SerializeField] private Button _btnPlus100;
	[SerializeField] private Button _btnMinus1;
	[SerializeField] private Button _btnMinus10;
	[SerializeField] private Button _btnMinus100;
	[SerializeField] private InputField _inputFieldCoinNum;
	[SerializeField] private Button _btnEnter;
	
	[SerializeField] 
	private Text _textDiaNum;
	
	public DebugDiaControl() {
	}
	
	// Use this for initialization
	void Start () {
		_btnPlus1.onClick.AddListener(()=> {
			AddDiaFunc(1);
		});
		_btnPlus10.onClick.AddListener(()=> {
			AddDiaFunc(10);
		});
		_btnPlus100.onClick.AddListener(()=> {
			AddDiaFunc(100);
		});
		_btnMinus1.onClick.AddListener(()=> {
			AddDiaFunc(-1);
		});
		_btnMinus10.onClick.AddListener(()=> {
			AddDiaFunc(-10);
		});
		_btnMinus100.onClick.AddListener(()=> {
			AddDiaFunc(-100);
		});
		_btnEnter.onClick.AddListener(()=> {
			Debug.Log("_btnEnter _inputFieldCoinNum.text : " + _inputFieldCoinNum.text);
			DiaManager diaManager = GameObject.Find("DiaManager").GetComponent<DiaManager>();
			// 総所持ダイヤ。
			int currTotalDiaNum = diaManager.GetTotalDiaNumFunc();
			// Example: a target of 30 while holding 45 adds -15. Non-integer or empty text makes
			// Convert.ToInt32 throw before anything changes.
			int toAddNum = System.Convert.ToInt32(_inputFieldCoinNum.text) - currTotalDiaNum;
			AddDiaFunc(toAddNum);
		});
	}
	
	/// <summary>
	/// Finds DiaManager by name on each call and applies the signed amount with no range check
	/// here. It then refreshes _textDiaNum from the manager's total.
	/// </summary>
	private void AddDiaFunc(int addNum) {
		Debug.Log("AddCoinFunc addNum : " + addNum);
		DiaManager diaManager = GameObject.Find("DiaManager").GetComponent<DiaManager>();
		diaManager.AddDiaFunc(addNum);
		_textDiaNum.text = diaManager.GetTotalDiaNumFunc().ToString();
	}
}
