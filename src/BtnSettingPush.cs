/*
 * Toggle for the push setting, stored in DataManager under "push". Start shows the On or Off
 * object from the saved state. Each click flips it, mirrors it into StatusManager.IsPush, swaps
 * the objects and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSettingPush : MonoBehaviour
{
	[SerializeField] private GameObject _OnGO;

	[SerializeField] private GameObject _OffGO;
	private string _soundTypeStr;
	private DataManager _dataManager;
	private bool _isPush;

	private void Start()
	{
		if (!_dataManager)
		{
			_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}
		_isPush = _dataManager.GetSettingStateFunc("push");

		// Both are hidden first, then one is reactivated, so exactly one of the pair is visible.
		_OnGO.SetActive(false);
		_OffGO.SetActive(false);

		_OnGO.SetActive(_isPush);
		_OffGO.SetActive(!_isPush);

		this.GetComponent<Button>().onClick.AddListener(() => {

			_isPush = !_isPush;

			StatusManager.IsPush = _isPush;

			_OnGO.SetActive(_isPush);
			_OffGO.SetActive(!_isPush);

			_dataManager.SetSettingStateFunc(_isPush, "push");
		});
	}
}
