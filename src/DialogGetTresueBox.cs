/*
 * Runs a treasure-box reward dialog that scales in and then either grants coins from one stored
 * box or shows a countdown. InitFunc finds the managers by name, wires the close button, hides the
 * reward widgets, reads the box count from DataManager, and opens a box at once if the count is
 * positive. Update ticks about once a second; while the count is zero or below it refreshes the
 * remaining-time text and rereads the count, and it opens a box once one is available and none has
 * been opened yet.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogGetTresueBox : MonoBehaviour
{
    [SerializeField]
    private Canvas _canvas;
    [SerializeField]
    private Button _btnClsoe;

    [SerializeField]
    private CoinManager _coinManager;
    [SerializeField]
    private Text _textGetCoinNum;
    [SerializeField]
    private TreasureBoxManager _treasureBoxManager;
    [SerializeField]
    private DataManager _dataManager;

    [SerializeField]
    private Image _imageCoin_M;
    [SerializeField]
    private GameObject _textRemainExplain;
    [SerializeField]
    private Text _textRemainSec;
    [SerializeField]
    private GameObject _particleGO;
    [SerializeField]
    private GameObject _animeRootGO;

    private int _treasureBoxNum;
    /// <summary>
    /// Bounds for the coin reward; the int overload of Random.Range excludes the maximum, so
    /// rewards run from 3 to 9.
    /// </summary>
    private const int _minGetCoinNum = 3;
    private const int _maxGetCoinNum = 10;
    /// <summary>
    /// Set once a box is opened, which stops Update from opening another until InitFunc runs again.
    /// </summary>
    private bool _isOpenTreasureBox;

    // 1秒待つために使用
    private float _deltaTime;
    private SoundManager _soundManager;
    private StatusManager _statusManager;
    private const float _deltaWaitTime = 1f;

    void Start()
    {
        InitFunc();
    }

    public void InitFunc()
    {
        _isOpenTreasureBox = false;
        _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        _statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
        _statusManager.SetCanvasAcceptValFunc(_canvas);

        transform.localScale = Vector3.zero;
        // Scales in from zero to full size over half a second with an overshoot ease, then plays
        // the particle sound.
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() => {
            _soundManager.PlayParticleSEFunc();
        });
        _treasureBoxManager = GameObject.Find("TreasureBoxManager").GetComponent<TreasureBoxManager>();
        _dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
        _coinManager = GameObject.Find("CoinManager").GetComponent<CoinManager>();
        // Closing plays the click sound and destroys the whole canvas, dialog included.
        _btnClsoe.onClick.AddListener(()=> {
            _soundManager.PlayClickSEFunc(this.gameObject);
            Destroy(_canvas.gameObject);
        });

        // Reward and countdown widgets start hidden; one of the two paths below shows its own set.
        _imageCoin_M.gameObject.SetActive(false);
        _textGetCoinNum.gameObject.SetActive(false);
        _textRemainExplain.gameObject.SetActive(false);
        _textRemainSec.gameObject.SetActive(false);
        _particleGO.SetActive(false);

        // Read here and, while zero or below, once a second in Update; after a box is opened it is
        // not reread.
        _treasureBoxNum = _dataManager.GetCntNumFunc("TreasureBoxNum");

        // With no box left, the countdown texts are shown and opening waits for Update.
        if (_treasureBoxNum <= 0)
        {
            _textRemainExplain.gameObject.SetActive(true);
            _textRemainSec.gameObject.SetActive(true);
            return;
        }

        UpdateDialogFunc();
    }

    private void UpdateDialogFunc()
    {
        // コイン付与
        int getCoinNum = Random.Range(_minGetCoinNum, _maxGetCoinNum);

        // なぜかnullなときがあったので、都度参照するように修正 180808 Bug#4031
        if (!_coinManager)
        {
            _coinManager = GameObject.Find("CoinManager").GetComponent<CoinManager>();
        }
        // Coins are granted before the box is consumed from TreasureBoxManager.
        _coinManager.AddCoinFunc(getCoinNum);
        _textGetCoinNum.text = "x" + getCoinNum;
        // 所持数を減らす
        _treasureBoxManager.ConsumeTreasureBoxFunc(1);

        _imageCoin_M.gameObject.SetActive(true);
        _textGetCoinNum.gameObject.SetActive(true);
        _textRemainExplain.gameObject.SetActive(false);
        _textRemainSec.gameObject.SetActive(false);
        if (_particleGO)
        {
            _particleGO.SetActive(true);
        }

        _isOpenTreasureBox = true;
    }


    // Update is called once per frame
    void Update()
    {
        _deltaTime += Time.deltaTime;

        // Accumulates frame time and acts about once a second; any overshoot past one second is
        // dropped on reset.
        if (_deltaTime < _deltaWaitTime)
        {
            return;
        }

        _deltaTime = 0f;

        if (_treasureBoxNum <= 0)
        {
            // なぜかnullなときがあったので、都度参照するように修正 180808 Bug#4031
            if (!_treasureBoxManager)
            {
                _treasureBoxManager = GameObject.Find("TreasureBoxManager").GetComponent<TreasureBoxManager>();
            }
            // Shows the remaining time from TreasureBoxManager, then rereads the count so a newly
            // available box is opened on a later tick.
            _textRemainSec.text = _treasureBoxManager.GetRemainSecStrFunc();

            // なぜかnullなときがあったので、都度参照するように修正 180808 Bug#4031
            if (!_dataManager)
            {
                _dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
            }
            _treasureBoxNum = _dataManager.GetCntNumFunc("TreasureBoxNum");
            return;
        }
        if (_isOpenTreasureBox)
        {
            return;
        }

        UpdateDialogFunc();
    }
}
