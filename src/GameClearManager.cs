/*
 * Runs the puzzle-clear sequence: when GameClearFunc is called it records the clear and grants dia
 * rewards, wires the OK button, fills in the result dialog, and animates the dialog and its
 * buttons into view. InitFunc must run first, as Start does, because it looks up the shared
 * manager objects and hooks up the two share buttons. Scene-wide state is read from static members
 * of StatusManager and GameStatusManager, such as the level, question number, question name and
 * grid size. The first-clear and target-time flags set while saving decide whether the bonus
 * dialog appears before the buttons.
 */
#region

using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#endregion

public class GameClearManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _gameClearParticleRootGO;
    [SerializeField]
    private GameObject _gameClearRootGO;
    [SerializeField]
    private Button _btnOK;
    [SerializeField]
    private Button _btnTwitter;
    [SerializeField]
    private Button _btnInsta;
    [SerializeField]
    private Image _gameClearImage;
    [SerializeField]
    private Text _textQName;
    [SerializeField]
    private Text _textClearTime;
    private GameObject _animeRootGO;
    private GameStatusManager _gameStatusManager;
    private DataManager _dataManager;
    private CoinManager _coinManager;
    private StatusManager _statusManager;

    /// <summary>
    /// Guards GameClearFunc so the clear is saved and rewarded at most once per InitFunc; only
    /// InitFunc resets it to false.
    /// </summary>
    private bool _isGameClearEffectEnd;
    /// <summary>
    /// Holds the save data's value from before this clear; SaveGameClearQuestionStateFunc reads it
    /// first and then writes false to storage.
    /// </summary>
    private bool _isFirstClear;
    private DiaManager _diaManager;
    private bool _isClearTargetTime;
    /// <summary>
    /// Like the first-clear flag, this holds the stored value from before this clear, so the bonus
    /// dialog still appears on the run that earns the bonus.
    /// </summary>
    private bool _isAcquiredTargetTimeClearBonus; // 目標クリアボーナス取得済みか

    private SoundManager _soundManager;
    private TwitterManager _twitterManager;

    private void Awake()
    {
        this._gameClearRootGO.SetActive(true);
    }

    /// <summary>
    /// InitFunc runs while the root is still active from Awake, and both roots are hidden
    /// afterwards until the dialog is shown.
    /// </summary>
    private void Start()
    {
        this.InitFunc();

        this._gameClearParticleRootGO.SetActive(false);
        this._gameClearRootGO.SetActive(false);
    }

    /// <summary>
    /// Assumes the manager objects are active in the scene, because GameObject.Find returns only
    /// active objects and each lookup is used without a null check.
    /// </summary>
    public void InitFunc()
    {
        this._gameStatusManager = GameObject.Find("GameStatusManager").GetComponent<GameStatusManager>();
        this._dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
        this._coinManager = GameObject.Find("CoinManager").GetComponent<CoinManager>();
        this._soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        this._twitterManager = GameObject.Find("TwitterManager").GetComponent<TwitterManager>();
        this._statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();

        this._btnTwitter.onClick.AddListener(() =>
        {
            this._soundManager.PlayClickSEFunc(this.gameObject);

            var tex = Instantiate(this._gameClearImage.sprite.texture);
            tex.filterMode = FilterMode.Point;
            // A copy is rescaled to 640x640 for sharing, so the displayed sprite keeps its size.
            TextureScale.Point(tex, 640, 640);
            tex.Apply();

            var col = GameStatusManager.Col;
            var row = GameStatusManager.Row;
            // The message holds the grid size, the question number, the quoted name, and the play
            // time in minutes plus seconds padded to two digits; for example 125.7 seconds gives 2
            // and 05.
            var shareMsg = col + "ｘ" + row + " No." + this.GetUnderQNumFunc() + " 『" + StatusManager.SelectQuestionName
                           + "』"
                           + Mathf.Floor(this._gameStatusManager.PlayTime / 60) + "分"
                           + ((int)Mathf.Floor(this._gameStatusManager.PlayTime % 60)).ToString().PadLeft(2, '0')
                           + "秒でクリア！";
            this._twitterManager.StartCoroutine(this._twitterManager.TweetFunc(shareMsg,
                "#ロジック2018 https://app.example/download", tex));
        });
        // Builds the same 640x640 point-filtered copy and message as the Twitter button, but
        // passes them to the Instagram share utility.
        this._btnInsta.onClick.AddListener(() =>
        {
            this._soundManager.PlayClickSEFunc(this.gameObject);

            var tex = Instantiate(this._gameClearImage.sprite.texture);
            tex.filterMode = FilterMode.Point;
            TextureScale.Point(tex, 640, 640);
            tex.Apply();

            var col = GameStatusManager.Col;
            var row = GameStatusManager.Row;
            var shareMsg = col + "ｘ" + row + " No." + this.GetUnderQNumFunc() + " 『" + StatusManager.SelectQuestionName
                           + "』"
                           + Mathf.Floor(this._gameStatusManager.PlayTime / 60) + "分"
                           + ((int)Mathf.Floor(this._gameStatusManager.PlayTime % 60)).ToString().PadLeft(2, '0') + "秒でクリア！";

            UM_ShareUtility.InstagramShare(shareMsg, tex);
        });


        this._animeRootGO = this._gameClearRootGO.transform.Find("AnimeRootGO")
            .gameObject;
        // The animation root starts at zero scale so the dialog can grow in with a tween later.
        this._animeRootGO.transform.localScale = Vector3.zero;

        this._isGameClearEffectEnd = false;
        this._btnOK.gameObject.SetActive(false);
        this._btnTwitter.gameObject.SetActive(false);
        this._btnInsta.gameObject.SetActive(false);
    }

    /// <summary>
    /// ゲームクリア
    /// </summary>
    public void GameClearFunc()
    {
        // A second call, for example from a repeated clear event, returns here before anything is
        // saved or any OK listener is added again.
        if (this._isGameClearEffectEnd)
        {
            return;
        }

        this._isGameClearEffectEnd = true;

        this.SetResultBtnFunc(); // 初期値の決定

        // Saving must come before the dialog is shown, because it sets the first-clear and
        // target-time flags that the dialog's tween callback reads.
        this.SaveGameClearQuestionStateFunc();

        // Every level except level 1 raises a flag on StatusManager that is named for showing an
        // ad after the clear.
        if (StatusManager.SelectLevel != 1)
        {
            this._statusManager.IsGameClearShowInsteAd = true;
        }

        // デイリーチャレンジ
        if (GameStatusManager.IsDailyChallenge)
        {
            // In a daily challenge the OK button hands scene loading to the challenge manager's
            // callback and adds that manager's reward coins. If the manager object is missing, the
            // dialog is only hidden.
            this._btnOK.onClick.AddListener(() =>
            {
                this._soundManager.PlayClickSEFunc(this.gameObject);

                if (GameObject.Find("DailyChallengeManager"))
                {
                    var dailyManager = GameObject.Find("DailyChallengeManager")
                        .GetComponent<DailyChallengeManager>();

                    dailyManager.ClearDailyChallengeFunc(() =>
                    {
                        StatusManager.OldSceneName = "Game";
                        StatusManager.NowSceneName = "SelectStage"; // シーン遷移
                        SceneManager.LoadScene("SelectStage");
                    });
                    this._coinManager.AddCoinFunc(dailyManager.GetRewardCoinNumFunc());
                }

                this._gameClearParticleRootGO.SetActive(false);
                this._gameClearRootGO.SetActive(false);
            });
        }
        else
        {
            this._btnOK.onClick.AddListener(() =>
            {
                this._soundManager.PlayClickSEFunc(this.gameObject);
                StatusManager.OldSceneName = "Game";
                StatusManager.NowSceneName = "SelectStage";
                SceneManager.LoadScene("SelectStage");
            });
        }

        // Counts clears on level 3 and above under a stored counter key; the counter stops at 6,
        // so from 5 it becomes 6 and then stays there.
        if (StatusManager.SelectLevel >= 3)
        {
            var cnt = this._dataManager.GetCntNumFunc("clearQcntForReview");
            if (cnt < 6)
            {
                this._dataManager.SetCntNumFunc("clearQcntForReview", ++cnt);
            }
        }


        this._soundManager.PlayGameClearSEFunc();

        this.ShowGameClearDialogFunc();
    }

    /// <summary>
    /// Sets the starting button state before the dialog opens: all buttons are active but at zero
    /// scale, so they are invisible until ShowBtnFunc tweens them in.
    /// </summary>
    private void SetResultBtnFunc()
    {
        this._btnOK.gameObject.SetActive(true);
        this._btnOK.transform.localScale = Vector3.zero;
        this._btnTwitter.gameObject.SetActive(true);
        this._btnTwitter.transform.localScale = Vector3.zero;
        this._btnInsta.gameObject.SetActive(true);
        this._btnInsta.transform.localScale = Vector3.zero;


        this._btnTwitter.gameObject.SetActive(true);
        this._btnInsta.gameObject.SetActive(true);

        // Level 5 hides both share buttons and moves OK to the horizontal center, keeping its
        // height.
        if (StatusManager.SelectLevel == 5)
        {
            this._btnOK.transform.localPosition =
                new Vector3(0, this._btnOK.transform.localPosition.y);
            this._btnTwitter.gameObject.SetActive(false);
            this._btnInsta.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ゲームクリアの結果ボタンを表示
    /// </summary>
    private void ShowBtnFunc()
    {
        // Each button is reset to zero scale and grows to full size over 0.75 s with an
        // overshooting ease.
        this._btnOK.gameObject.SetActive(true);
        this._btnOK.transform.localScale = Vector3.zero;
        this._btnOK.transform.DOScale(1f, 0.75f).SetEase(Ease.OutBack);
        this._btnTwitter.gameObject.SetActive(true);
        this._btnTwitter.transform.localScale = Vector3.zero;
        this._btnTwitter.transform.DOScale(1f, 0.75f).SetEase(Ease.OutBack);
        this._btnInsta.gameObject.SetActive(true);
        this._btnInsta.transform.localScale = Vector3.zero;
        this._btnInsta.transform.DOScale(1f, 0.75f).SetEase(Ease.OutBack);


        if (StatusManager.SelectLevel == 5)
        {
            this._btnTwitter.gameObject.SetActive(false);
            this._btnInsta.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// ゲームクリアクリアのダイアログを表示
    /// </summary>
    private void ShowGameClearDialogFunc()
    {
        this._gameClearParticleRootGO.SetActive(true);
        this._gameClearRootGO.SetActive(true);

        // The name text starts at size 46 and shrinks by 1.5 points for each character past 10; a
        // 20-character text gives 46 - 15 = 31. The size is set from the long text even when level
        // 5 then shortens it.
        this._textQName.fontSize = 46;
        this._textQName.text = "No." + this.GetUnderQNumFunc() + " 『" + StatusManager.SelectQuestionName + "』";
        if (this._textQName.text.Length > 10)
        {
            this._textQName.fontSize = 46 - (int)((this._textQName.text.Length - 10) * 1.5f);
        }

        if (StatusManager.SelectLevel == 5)
        {
            this._textQName.text = "No." + this.GetUnderQNumFunc();
        }

        // Shows the clear time as minutes and two-digit seconds; for example 125.7 seconds shows
        // as 2:05.
        this._textClearTime.text = Mathf.Floor(this._gameStatusManager.PlayTime / 60) + ":"
                                   + ((int)Mathf.Floor(this._gameStatusManager.PlayTime % 60)).ToString().PadLeft(2, '0');

        // After a 1 s delay the dialog grows in over 0.75 s. Only when it finishes does the code
        // decide between the bonus dialog and the plain buttons.
        this._animeRootGO.transform.DOScale(1, 0.75f).SetEase(Ease.OutBack).SetDelay(1f).OnComplete(() =>
        {
            // The bonus dialog appears on a first clear, or when the target time is met and its
            // bonus was not already taken. Level 5 never shows it, because it never grants those
            // dias.
            if (this._isFirstClear || (this._isClearTargetTime &&
                                       !this._isAcquiredTargetTimeClearBonus))
            {
                if (StatusManager.SelectLevel != 5)
                {
                    var dialogGetDia1 =
                        Instantiate(Resources.Load("Common/CanvasDialogGetDia1") as GameObject);
                    dialogGetDia1.transform.localScale = Vector3.one;
                    dialogGetDia1.transform.localPosition = Vector3.zero;
                    dialogGetDia1.SetActive(true);
                    var getDia1 =
                        dialogGetDia1.transform.Find("DialogGetClearBonusDia")
                            .GetComponent<DialogGetClearBonusDia>();

                    getDia1.StartCoroutine(getDia1.InitFunc((int) this._gameStatusManager.PlayTime,
                        this._isFirstClear, this._isClearTargetTime));

                    // This tween is used as a timer: the buttons appear 3.6 s plus a 1 s scale
                    // after the bonus dialog is created, which gives its own coroutine time to
                    // play.
                    dialogGetDia1.transform.DOScale(1, 1)
                        .SetDelay(3.6f)
                        .OnComplete(() =>
                        {
                            dialogGetDia1.SetActive(true);
                            this.ShowBtnFunc();
                        });
                }
                else
                {
                    this.ShowBtnFunc();
                }
            }
            else
            {
                this.ShowBtnFunc();
            }
        });


        // 写真スクショ
        var tex = this._gameStatusManager.ClearImageTexture2D;
        // The clear image is copied into a new RGBA32 texture for display, so the game's texture
        // is left as it is.
        Texture2D newTexture =
            new Texture2D(tex.width, tex.height, TextureFormat.RGBA32, false)
            {
                wrapMode = TextureWrapMode.Clamp,
                filterMode = FilterMode.Point
            };
        // Copies all pixels of mip level 0 into the new texture; Apply uploads them before the
        // sprite is made from it.
        newTexture.SetPixels(tex.GetPixels(0, 0, tex.width, tex.height));
        newTexture.Apply();
        this._gameClearImage.sprite = Sprite.Create(newTexture,
            new Rect(0, 0, newTexture.width, newTexture.height),
            Vector2.one * 0.5f
        );

        // Each effect child gets a random delay between 1.5 and 2.0 s and a duration between 0.5
        // and 1 s, so the effects start around when the dialog finishes growing. Each child must
        // have a DOTweenAnimation component.
        var effectRootTr = this.transform.Find("GameClearRootGO/AnimeRootGO/EffectRootGO");
        for (int i = 0; i < effectRootTr.transform.childCount; i++)
        {
            var dotweenAnime = effectRootTr.GetChild(i).GetComponent<DOTweenAnimation>();
            dotweenAnime.delay = Random.Range(0.25f, 0.75f) + 1.25f;
            dotweenAnime.duration = Random.Range(0.5f, 1f);

            dotweenAnime.CreateTween();
        }
    }

    /// <summary>
    /// Turning both roots off for one frame and then on again restarts them. The StarsBlue particle
    /// is then played with its start delay cleared, so it begins at once.
    /// </summary>
    public IEnumerator ShowGameClearParticleFunc(float startDelaySec = 1.5f)
    {
        this._gameClearParticleRootGO.SetActive(false);
        this._gameClearRootGO.SetActive(false);

        yield return null;

        this._gameClearParticleRootGO.SetActive(true);
        this._gameClearRootGO.SetActive(true);

        var starParticle = GameObject.Find("StarsBlue");
        var particle = starParticle.GetComponent<ParticleSystem>();
        var mainModule = particle.main;
        mainModule.startDelayMultiplier = 0f;
        particle.Play();
    }


    /// <summary>
    /// ゲームクリア時にクリアした問題の情報を保存
    /// </summary>
    private void SaveGameClearQuestionStateFunc()
    {
        var strNum = StatusManager.SelectQuestion.ToString();
        this._isFirstClear = false; // 初回クリアか
        // Reads the first-clear flag before SetIsFirstClearQuestionFunc(false) below overwrites
        // it; reversing the order would make every clear look like a repeat.
        this._isFirstClear = this._dataManager.GetIsFirstClearQuestionFunc(strNum);
        //========================================================================================
        // 目標クリアタイム関連
        var clearTime = (int) Mathf.Floor(this._gameStatusManager.PlayTime);
        // Uses the floored whole seconds, so 60.9 seconds meets a 60-second target.
        this._isClearTargetTime = clearTime <= StatusManager.QuestionTargetClearTime; // 目標クリアタイムを達成したか
        this._isAcquiredTargetTimeClearBonus = false; // 目標クリアタイム取得済みか
        this._isAcquiredTargetTimeClearBonus = this._dataManager.GetIsAcquiredTargetTimeClearBonusQuestionFunc(strNum);
        //========================================================================================
        if (StatusManager.SelectLevel != 5)
        {
            // Off level 5, a first clear gives 1 dia and meeting the target time for the first
            // time gives 3; both can happen on the same clear, giving 4.
            if (this._isFirstClear)
            {
                this._diaManager =
                    GameObject.Find("DiaManager").GetComponent<DiaManager>();

                this._diaManager.AddDiaFunc(1);
            }

            if (this._isClearTargetTime && !this._isAcquiredTargetTimeClearBonus)
            {
                this._diaManager = GameObject.Find("DiaManager").GetComponent<DiaManager>();
                this._diaManager.AddDiaFunc(3);
            }
        }


        // クリアフラグをたてる
        this._dataManager.SetSaveClearQuestionIsClearFunc(true, StatusManager.SelectQuestion.ToString());
        this._dataManager.SetSaveClearQuestionPlayStateFunc("noPlaying", strNum);
        this._dataManager.SetIsFirstClearQuestionFunc(false, strNum);
        // ベストタイム
        var clearbestTime = this._dataManager.GetSaveClearQuestionBestTimeFunc(strNum);
        // A stored best time of 0 is treated as no record, so the first clear always saves its
        // time.
        if (this._gameStatusManager.PlayTime < clearbestTime || clearbestTime == 0)
        {
            this._dataManager.SetSaveClearQuestionBestTimeFunc((int) this._gameStatusManager.PlayTime,
                strNum);
        }

        // 目標タイムクリア分取得
        if (clearTime <= StatusManager.QuestionTargetClearTime)
        {
            this._dataManager.SetIsAcquiredTargetTimeClearBonusQuestionFunc(true, strNum);
        }

        // The play time is reset only after the best time is saved and after the time was read for
        // the flags above.
        this._gameStatusManager.ResetPlayingTimeFunc();


        // 保存してる問題の削除
        var fileName = @"GameData/QuestionState/Q" + StatusManager.SelectQuestion + "/" + "SaveBlockStateArr_" + "Q"
                       + StatusManager.SelectQuestion + ".es";

        this._dataManager.DeleteBlockStateArrFunc(fileName);
    }

    /// <summary>
    /// 問題のアンダーの番号を取得
    /// </summary>
    /// <returns></returns>
    private int GetUnderQNumFunc()
    {
        // Level 5 removes the text 99000 + SelectBigmodeNum + 1 from the question number; with
        // big-mode number 0 and question 990013, removing "99001" leaves 3. Other levels subtract
        // level × 10000, so question 20015 on level 2 gives 15.
        switch (StatusManager.SelectLevel)
        {
            case 5:
                var bigmodePrefix = (99000 + StatusManager.SelectBigmodeNum+1).ToString();
                var startLv5StageNum = StatusManager.SelectQuestion.ToString().Replace(bigmodePrefix, string.Empty);
                return System.Convert.ToInt32(startLv5StageNum);
            default:
                var underStageNum = StatusManager.SelectQuestion -
                                    StatusManager.SelectLevel * 10000;
                return underStageNum; // 問題の番号を自分のレベル番号分引く
        }
    }

    /// <summary>
    /// This stops only coroutines started on this component; the share coroutine runs on
    /// TwitterManager and keeps going.
    /// </summary>
    private void OnDisable()
    {
        this.StopAllCoroutines();
    }
}
