/*
 * Opens and closes the hint button area and sells hints. Each of the three hint buttons checks
 * that tapping is allowed, the game is not cleared and the coin total covers its price. It then
 * takes the coins, closes the area and starts the matching HintManager coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The hint bar: its own button opens and closes the hint area, whose three buttons pay coins and
/// start HintManager's hints; with too few coins they do nothing.
/// </summary>
public class BtnHintBarManager : MonoBehaviour {

	[SerializeField]
	private GameObject _hintBtnAreaGO;
	[SerializeField]
	private Button _btnHintMiss1;
	[SerializeField]
	private Button _btnHint9Block;
	[SerializeField]
	private Button _btnHintLine1;
	[SerializeField]
	private Text _textCoinNum;
	[SerializeField]
	private HintManager _hintManager;

	// ヒントの値段(コイン)
	[SerializeField]
	private int _priceHintMiss1 = 10;
	[SerializeField]
	private int _priceHint9Block = 30;
	[SerializeField]
	private int _priceHintLine1 = 50;

	private CoinManager _coinManager;
	private SoundManager _soundManager;

	void Start () {
		_coinManager = GameObject.Find("CoinManager").GetComponent<CoinManager>();
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		// Hidden at start; the bar's own button toggles it.
		_hintBtnAreaGO.SetActive(false);
		UpdateCoinNum();

		GetComponent<Button>().onClick.AddListener(() => {
			_soundManager.PlayClickSEFunc(gameObject);
			_hintBtnAreaGO.SetActive(!_hintBtnAreaGO.activeSelf);
			UpdateCoinNum();
		});
		_btnHintMiss1.onClick.AddListener(() => StartHintFunc(_priceHintMiss1, _hintManager.HintCheckMiss1Func()));
		_btnHint9Block.onClick.AddListener(() => StartHintFunc(_priceHint9Block, _hintManager.Hint9BlockFunc()));
		_btnHintLine1.onClick.AddListener(() => StartHintFunc(_priceHintLine1, _hintManager.HintLine1BlockFunc()));
	}

	private void StartHintFunc(int price, IEnumerator hint){
		_soundManager.PlayClickSEFunc(gameObject);
		// The click sound plays even when the hint is refused.
		if(!GameStatusManager.CanTap || GameStatusManager.IsGameClear || _coinManager.GetTotalCoinNumFunc() < price){
			return;
		}
		// Spends by adding a negative amount; the check above ensures the total is at least the
		// price, so it cannot drop below zero.
		_coinManager.AddCoinFunc(-price);
		_hintBtnAreaGO.SetActive(false);
		// Started on HintManager, so the coroutine runs on that object rather than on the bar.
		_hintManager.StartCoroutine(hint);
		UpdateCoinNum();
	}

	public bool IsShowHintBtnAreaFunc(){
		return _hintBtnAreaGO.activeSelf;
	}

	public void UpdateCoinNum(){
		_textCoinNum.text = _coinManager.GetTotalCoinNumFunc().ToString();
	}
}
