/*
 * Level-select button. On click it stores its level number in StatusManager.SelectLevel and, if a
 * "SelectStageManager" object exists, has it rebuild its question list and reset button sprites
 * before this button shows the selected sprite. SetBtnSpriteFunc and ResetBtnSpriteFunc let other
 * code switch this button's highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSelectLevel : MonoBehaviour
{
	[SerializeField] private int _levelNum;

	[SerializeField] private Sprite _spriteNormal;

	[SerializeField] private Sprite _spriteSelect;

	[SerializeField] private Image _imageBtn;

	private SelectStageManager _selectStageManager;
	private SoundManager _soundManager;

	private void Start()
	{
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		this.GetComponent<Button>().onClick.AddListener(() => {

			StatusManager.SelectLevel = _levelNum;

			//選択しているステージ配列を更新する
			if (GameObject.Find("SelectStageManager")) {
				_selectStageManager = GameObject.Find ("SelectStageManager").GetComponent<SelectStageManager> ();
				_selectStageManager.UpdateQuestionListFunc ();
				// The manager's reset runs before this button's sprite is set, so this button's
				// selected sprite is the last write.
				_selectStageManager.ResetBtnSpriteFunc ();
				_imageBtn.sprite = _spriteSelect;
			}
			// The click sound plays whether or not the manager was found.
			_soundManager.PlayClickSEFunc(this.gameObject);
		});
	}

	public void SetBtnSpriteFunc()
	{
		_imageBtn.sprite = _spriteSelect;
	}

	public void ResetBtnSpriteFunc()
	{
		_imageBtn.sprite = _spriteNormal;
	}
}
