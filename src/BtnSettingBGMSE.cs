/*
 * Toggle for the BGM or SE setting, chosen by _soundType and stored under the key "bgm" or "se".
 * Start reads the saved state from DataManager and shows either the On or the Off object. Each
 * click flips the state, swaps the objects and saves the new value. For BGM it also sets
 * SoundManager.IsBGM and calls ChangeBGMFunc.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSettingBGMSE : MonoBehaviour
{
	[SerializeField] private GameObject _OnGO;

	[SerializeField] private GameObject _OffGO;

	[SerializeField] private SettingSoundType _soundType;
	private string _soundTypeStr;
	private DataManager _dataManager;
	private bool _isOn;
	private SoundManager _soundManager;

	private void Start()
	{
		if (!_dataManager)
		{
			_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}
		// Any value other than BGM maps to the "se" key.
		_soundTypeStr = _soundType == SettingSoundType.BGM ? "bgm" : "se";
		_isOn = _dataManager.GetSettingStateFunc(_soundTypeStr);

		// Both are deactivated first and then set from the saved state, so exactly one of the pair
		// ends up active.
		_OnGO.SetActive(false);
		_OffGO.SetActive(false);

		_OnGO.SetActive(_isOn);
		_OffGO.SetActive(!_isOn);

		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		this.GetComponent<Button>().onClick.AddListener(() =>
		{
			_isOn = !_isOn;

			// Only the BGM toggle writes a static SoundManager flag; the SE state is only saved
			// through DataManager.
			if (_soundTypeStr == "bgm") SoundManager.IsBGM = _isOn;

			_OnGO.SetActive(_isOn);
			_OffGO.SetActive(!_isOn);

			_dataManager.SetSettingStateFunc(_isOn, _soundTypeStr);

			//BGMなら原曲が流れるように
			if (_soundTypeStr == "bgm")
			{
				_soundManager.ChangeBGMFunc();
			}
			_soundManager.PlayClickSEFunc(this.gameObject);
		});
	}

	public enum SettingSoundType
	{
		BGM,
		SE,
	}
}
