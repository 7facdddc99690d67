/*
 * A Unity dialog that shows a target clear time beside the player's time and pops in gem bonus
 * images. Awake hides every bonus image and the particle template, and Start wires the close
 * button and finds StatusManager and SoundManager by object name. InitFunc must be run as a
 * coroutine with the play time and two flags; it chains into ShowClearBonusFunc and
 * ShowClearTimeBonusFunc, which clone the particle template at marker positions and scale images
 * up with DOTween. OnEnable and OnDisable reset the root's scale, and disabling stops the running
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogGetClearBonusDia : MonoBehaviour {

    [SerializeField]
    private Canvas _canvas;

    [SerializeField]
    private Button _btnClose;

    [SerializeField]
    private GameObject _animeRootGO;

    [SerializeField]
    private GameObject _particleGO;

    [SerializeField]
    private Text _textTargetClearTime;

    [SerializeField]
    private Text _textPlayTime;

    [SerializeField]
    private GameObject _imageFirstClearBonusDia1;

    [SerializeField]
    private GameObject[] _imageClearTimeBonustDiaArr;

    [SerializeField]
    private GameObject _imageGetTextDia3;

    [SerializeField]
    private GameObject _particleTargetGO1;

    [SerializeField]
    private GameObject _particleTargetGO2;

    /// <summary>
    /// The time-bonus flag is read again in ShowClearBonusFunc after its wait, to decide whether
    /// the time bonus follows.
    /// </summary>
    private bool _isClearBonusDia1;
    private bool _isClearTimeBonusDia3;

    private StatusManager _statusManager;
    private SoundManager _soundManager;

    private void Awake() {

        _imageFirstClearBonusDia1.SetActive(false);
        for(int i = 0; i < _imageClearTimeBonustDiaArr.Length; i++) {
            _imageClearTimeBonustDiaArr[i].SetActive(false);
        }
        _imageGetTextDia3.SetActive(false);
        // The particle object stays inactive as a template; each bonus activates its own clone.
        _particleGO.SetActive(false);
    }


    // Use this for initialization
    private void Start () {
		
        _btnClose.onClick.AddListener(delegate () {
            _soundManager.PlayClickSEFunc(this.gameObject);
            // Destroying the dialog also disables it, so OnDisable halts any bonus sequence still
            // running.
            Destroy(gameObject);
        });

        _statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
        _statusManager.SetCanvasAcceptValFunc(_canvas, null);

        _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }
	
    public IEnumerator InitFunc(int playTime, bool isClearBonusDia1, bool isClearTimeBonusDia3) {
        _isClearBonusDia1 = isClearBonusDia1;
        _isClearTimeBonusDia3 = isClearTimeBonusDia3;

        _textTargetClearTime.text = ConvertTimeToStrFunc(StatusManager.QuestionTargetClearTime);
        _textPlayTime.text = ConvertTimeToStrFunc(playTime);

        // Only when the first-clear bonus is newly earned does the first gem animate; otherwise it
        // is shown at once and an earned time bonus runs directly after one second.
        if (isClearBonusDia1) {
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(ShowClearBonusFunc());
        }
        else {
            _imageFirstClearBonusDia1.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            if (isClearTimeBonusDia3) {
                ShowClearTimeBonusFunc();
            }
        }
    }

    private IEnumerator ShowClearBonusFunc() {
        // Waits one frame before spawning, so the particle and gem appear on the next update.
        yield return null;

        GameObject particleGO = GameObject.Instantiate<GameObject>(_particleGO);
        particleGO.transform.SetParent(_animeRootGO.transform);
        particleGO.transform.localPosition = _particleTargetGO1.transform.localPosition;
        particleGO.transform.localScale = Vector3.one;
        particleGO.SetActive(true);
        particleGO.name = "particleGO";

        _imageFirstClearBonusDia1.SetActive(true);

        // Cancels any tween still running on this transform before the scale is reset, so two
        // scale tweens never overlap.
        _imageFirstClearBonusDia1.transform
            .DOKill();
        _imageFirstClearBonusDia1.transform.localScale = Vector3.zero;
        _imageFirstClearBonusDia1.transform
            .DOScale(1.0f, 0.75f)
            .SetEase(Ease.OutBack)
            .SetDelay(0.25f);

        // 1.5 s covers the 0.25 s delay and the 0.75 s pop, plus a short pause before the time
        // bonus starts.
        yield return new WaitForSeconds(1.5f);

        if (_isClearTimeBonusDia3) {
            ShowClearTimeBonusFunc();
        }        
    }

    private void ShowClearTimeBonusFunc() {

        GameObject particleGO = GameObject.Instantiate<GameObject>(_particleGO);
        particleGO.transform.SetParent(_animeRootGO.transform);
        particleGO.transform.localPosition = _particleTargetGO2.transform.localPosition;
        particleGO.transform.localScale = Vector3.one;
        particleGO.SetActive(true);

        for (int i = 0; i < _imageClearTimeBonustDiaArr.Length; i++) {
            _imageClearTimeBonustDiaArr[i].SetActive(true);

            _imageClearTimeBonustDiaArr[i].transform
                .DOKill();
            _imageClearTimeBonustDiaArr[i].transform.localScale = Vector3.zero;
            _imageClearTimeBonustDiaArr[i].transform
                .DOScale(1.0f, 0.75f)
                .SetEase(Ease.OutBack)
                .SetDelay(0.25f * i);
        }

        _imageGetTextDia3.SetActive(true);
        _imageGetTextDia3.transform.localScale = Vector3.zero;
        _imageGetTextDia3.transform
            .DOScale(1.0f, 0.75f)
            .SetEase(Ease.OutBack)
            .SetDelay(0.25f);
    }

    private void OnEnable() {
        // Starts the root at zero scale and grows it to full size each time the dialog is enabled.
        _animeRootGO.transform.localScale = Vector3.zero;
        _animeRootGO.transform
            .DOScale(1.0f, 0.75f)
            .SetEase(Ease.OutBack)
            .SetDelay(0.25f);
    }

    private void OnDisable() {
        _animeRootGO.transform.localScale = Vector3.zero;
        // Coroutines stop here, but DOTween tweens that have already started are not touched by
        // this call.
        StopAllCoroutines();
    }

    private string ConvertTimeToStrFunc(float clearTime) {
        // Drops fractional seconds before splitting. For example, 125.7 becomes 125, which gives 2
        // minutes and 5 seconds and the text "02:05". PadLeft only adds digits, so 6000 shows as
        // "100:00".
        clearTime = (int)Mathf.Floor(clearTime);

        float clearTimeMin = Mathf.Floor(clearTime / 60);
        float clearTimeSec = Mathf.Floor(clearTime % 60);

        string clearTimeStr = clearTimeMin.ToString().PadLeft(2, '0') + ":" + clearTimeSec.ToString().PadLeft(2, '0');


        return clearTimeStr;
    }
}
