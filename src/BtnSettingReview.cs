/*
 * Plays the click sound and opens the review dialog prefab "Common/CanvasReview", with at most one
 * open at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSettingReview : MonoBehaviour
{
	private SoundManager _soundManager;

	private void Start()
	{
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		this.GetComponent<Button>().onClick.AddListener(() =>
		{
			_soundManager.PlayClickSEFunc(this.gameObject);
			ShowDialogReviewFunc();
		});
	}

	private void ShowDialogReviewFunc()
	{
		// The lookup is by name. The new instance is renamed to match this name, which drops the
		// "(Clone)" suffix; without that a second dialog could open.
		if (GameObject.Find("CanvasReview"))
		{
			return;
		}
		GameObject dialogGO = Instantiate(Resources.Load<GameObject>("Common/CanvasReview"));
		dialogGO.name = "CanvasReview";
		dialogGO.transform.localScale = Vector3.one;
		dialogGO.transform.localPosition = Vector3.zero;
		dialogGO.SetActive(true);
	}
}
