/*
 * Shows an explanation popup that pops in each time it is enabled. Once InitFunc has run, its
 * buttons either close it or pass on to the gacha dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogGetGachaPanelExplain : MonoBehaviour {
    [SerializeField]
    Button _btnClose;
    [SerializeField]
    Button _btnPlay;
    [SerializeField]
    GameObject _rootGO;
    [SerializeField]
    Canvas _targetCanvas;

    // Use this for initialization
    void Start () {
		
	}

    public void InitFunc()
    {
        _btnClose.onClick.AddListener(() => {
            Destroy(gameObject);
        });
        // Play closes the popup and opens the gacha dialog only when a GachaManager object is
        // found; otherwise nothing happens.
        _btnPlay.onClick.AddListener(() => {

            GameObject targetGO = GameObject.Find("GachaManager");
            if (targetGO)
            {
                Destroy(gameObject);
                targetGO.GetComponent<GachaManager>().ShowDialogGachaFunc();
            }
        });
        // The canvas renders through the Main Camera when one exists.
        GameObject objCam = GameObject.Find("Main Camera");
        if (objCam)
        {
            _targetCanvas.worldCamera = objCam.GetComponent<Camera>();
        }

    }

    private void OnEnable()
    {
        _rootGO.transform.localScale = Vector3.zero;
        _rootGO.transform.DOScale(1, 0.75f).SetEase(Ease.OutBack);
    }
}
