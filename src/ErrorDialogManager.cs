/*
 * Shows error messages by cloning an inactive dialog canvas under this persistent object, one
 * clone per call. Each clone is destroyed by its own OK button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エラーダイアログ
/// </summary>
public class ErrorDialogManager : MonoBehaviour
{
	// ダイアログの元（非表示で置いておく）
	[SerializeField] private Canvas _canvasDialog;
	// メッセージ（ダイアログ直下）
	[SerializeField] private Text _textMessage;
	// OKボタン（ダイアログ直下）
	[SerializeField] private Button _btnOK;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_canvasDialog.gameObject.SetActive(false);
	}

	/// <summary>
	/// エラーダイアログ表示、OKで閉じて closeAction（続けて出すと新しいものが上に重なる）
	/// </summary>
	public void ShowErrorDialogFunc(string msg, Action closeAction)
	{
		Canvas dialog = Instantiate(_canvasDialog, transform);
		dialog.name = _canvasDialog.name;
		dialog.transform.Find(_textMessage.name).GetComponent<Text>().text = msg;
		dialog.transform.Find(_btnOK.name).GetComponent<Button>().onClick.AddListener(() =>
		{
			// The clone is destroyed before closeAction runs, so a callback that opens another
			// dialog gets a fresh clone on top.
			Destroy(dialog.gameObject);
			if (closeAction != null)
			{
				closeAction();
			}
		});
		dialog.gameObject.SetActive(true);
	}
}
