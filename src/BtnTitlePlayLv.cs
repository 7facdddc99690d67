/*
 * Title-screen level button. On click it plays the click sound and stores its level in
 * StatusManager.SelectLevel. It refreshes the question list of a "SelectStageManager" if one
 * exists, records the old and new scene names from its serialized fields, then loads the new
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BtnTitlePlayLv : MonoBehaviour
{
	[SerializeField] private int _levelNum;
	private SelectStageManager _selectStageManager;
	[SerializeField] private string _oldSceneName;
	[SerializeField] private string _newSceneName;
	private SoundManager _soundManager;
	// Use this for initialization
	private void Start()
	{
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		this.GetComponent<Button>().onClick.AddListener(() => {
			_soundManager.PlayClickSEFunc(this.gameObject);

			StatusManager.SelectLevel = _levelNum;

			//選択しているステージ配列を更新する
			if (GameObject.Find("SelectStageManager")) {
				_selectStageManager = GameObject.Find("SelectStageManager").GetComponent<SelectStageManager>();
				_selectStageManager.UpdateQuestionListFunc();
			}

			// The scene names are written before LoadScene, so the scene being loaded can read
			// where it came from.
			StatusManager.OldSceneName = _oldSceneName;
			StatusManager.NowSceneName = _newSceneName;
			SceneManager.LoadScene(_newSceneName);
		});
	}
}
