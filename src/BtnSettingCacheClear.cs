/*
 * On click this plays the click sound, asks DataManager to delete its local cache, then shows a
 * confirmation dialog loaded from Resources at "Common/CanvasDialogCacheClear".
 */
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

			// The name check keeps a second dialog from opening. Renaming the instance below drops
			// Unity's "(Clone)" suffix so this lookup matches it; the cache is still deleted on
			// every click.
			if (!GameObject.Find("CanvasDialogCacheClear"))
			{
				GameObject dialogGO = Instantiate(Resources.Load<GameObject>("Common/CanvasDialogCacheClear"));
				dialogGO.SetActive(true);
				dialogGO.name = "CanvasDialogCacheClear";
				dialogGO.transform.localPosition = Vector3.zero;
				dialogGO.transform.localScale = Vector3.one;
			}
		});
	}
}
