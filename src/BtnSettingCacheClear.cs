using UnityEngine;
using UnityEngine.UI;

public class BtnSettingCacheClear : MonoBehaviour
{
	private SoundManager _soundManager;

	private void Start()
	{
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		this.GetComponent<Button>().onClick.AddListener(() =>
		{
			_soundManager.PlayClickSEFunc(this.gameObject);
			DataManager dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
			dataManager.DeleteLocalCacheFunc();

			// Finding the dialog by name keeps repeated taps from stacking copies. This works
			// because the new instance is renamed below, since Instantiate adds "(Clone)". The
			// cache is still deleted on every tap.
			if (!GameObject.Find("CanvasDialogCacheClear"))
			{
				GameObject sortDialogGO = Instantiate(Resources.Load<GameObject>("Common/CanvasDialogCacheClear")) as GameObject;
				sortDialogGO.SetActive(true);
				sortDialogGO.name = "CanvasDialogCacheClear";
				sortDialogGO.transform.localPosition = Vector3.zero;
				sortDialogGO.transform.localScale = Vector3.one;
			}
		});
	}
}
