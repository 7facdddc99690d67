/*
 * Controls a dialog that pops in with a scale animation each time it is enabled and destroys its
 * canvas when the close button under the animated root is clicked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogCacheClear : MonoBehaviour
{
    [SerializeField]
    private Canvas _canvas = default;
    [SerializeField]
    private GameObject _animeRootGO = default;
    [SerializeField]
    private Button _btnClsoe;

    StatusManager _statusManager;

    private void OnEnable()
    {
        // Killing running tweens first keeps an earlier pop-in from fighting the new one when the
        // dialog is re-enabled.
        _animeRootGO.transform.DOKill();
        _animeRootGO.transform.localScale = Vector3.zero;
        _animeRootGO.transform.DOScale( 1.0f, 0.75f ).SetEase( Ease.OutBack ).SetDelay( 0.25f );
    }

    // Start is called before the first frame update
    void Start()
    {
        _btnClsoe = transform.Find(_animeRootGO.name + "/btnClose").GetComponent<Button>();
        _btnClsoe.onClick.AddListener(() =>
        {
            Destroy( _canvas.gameObject );
        } );

        _statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();

        _statusManager.SetCanvasAcceptValFunc( _canvas, null );
    }
}
