/*
 * Clicking the Button on this object activates the assigned _targetGO.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugBtnShowSaveDataEdit : MonoBehaviour {
	[SerializeField] GameObject _targetGO;

	public DebugBtnShowSaveDataEdit() {
	}

	void Start() {
		this.GetComponent<Button>().onClick.AddListener(() => {
			_targetGO.SetActive(true);
		});
	}
}
