/*
 * Debug panel that changes the player's coin total through the scene's CoinManager. Six buttons
 * add fixed steps of ±1, ±10 or ±100. Enter sets the total to the typed number by adding the
 * difference. Every path ends in AddCoinFunc.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCoinControl : MonoBehaviour {
	[SerializeField] private Button _btnPlus1;
	[SerializeField] private Button _btnPlus10;
	[SerializeField] private Button _btnPlus100;
	[SerializeField] private Button _btnMinus1;
	[SerializeField] private Button _btnMinus10;
	[SerializeField] private Button _btnMinus100;
	[SerializeField] private InputField _inputFieldCoinNum;
	[SerializeField] private Button _btnEnter;

	public DebugCoinControl() {
	}
	
	// Use this for initialization
	void Start () {
		_btnPlus1.onClick.AddListener(()=> {
			AddCoinFunc(1);
		});
		_btnPlus10.onClick.AddListener(()=> {
			AddCoinFunc(10);
		});
		_btnPlus100.onClick.AddListener(()=> {
			AddCoinFunc(100);
		});
		_btnMinus1.onClick.AddListener(()=> {
			AddCoinFunc(-1);
		});
		_btnMinus10.onClick.AddListener(()=> {
			AddCoinFunc(-10);
		});
		_btnMinus100.onClick.AddListener(()=> {
			AddCoinFunc(-100);
		});
		_btnEnter.onClick.AddListener(()=> {
			Debug.Log("_btnEnter _inputFieldCoinNum.text : " + _inputFieldCoinNum.text);
			// CoinManager is found by name on each click.
			CoinManager coinManager = GameObject.Find("CoinManager").GetComponent<CoinManager>();
			int currTotalCoinNum = coinManager.GetTotalCoinNumFunc();
			// Example: typing 250 while holding 200 adds 50, and holding 300 adds -50. Text that
			// isn't an integer, including an empty field, makes Convert.ToInt32 throw before any
			// coins change.
			int toAddNum = System.Convert.ToInt32(_inputFieldCoinNum.text) - currTotalCoinNum;
			AddCoinFunc(toAddNum);
		});
	}
	
	/// <summary>
	/// Looks up CoinManager by name on each call and forwards the signed amount unchanged; no range
	/// check is made here.
	/// </summary>
	private void AddCoinFunc(int addNum) {
		Debug.Log("AddCoinFunc addNum : " + addNum);
		CoinManager coinManager = GameObject.Find("CoinManager").GetComponent<CoinManager>();
		coinManager.AddCoinFunc(addNum);
	}
}
