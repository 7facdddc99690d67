/*
 * Plays the celebration shown when a big-mode puzzle is completed, then awards a clear bonus and
 * offers sharing. InitFunc hides everything, starts the spinning background and loads three images
 * one after another (colour, black-and-white, name) through SetBigmodeImageFunc, which reads each
 * from the ES2 local cache or downloads and caches it. StartAnimationFunc then chains tweens: the
 * root scales in, the colour image fades in, 50 diamonds are added, the bonus dialog opens, and
 * finally the close and share buttons pop in. Disabling the object stops its coroutines and hides
 * the animated parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ES2Internal;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ビックモード踏破時の演出と、ギフト表示制御
/// </summary>
public class BigmodeComplete : MonoBehaviour
{
    [SerializeField]
    private GameObject _animeRootGO;
    [SerializeField]
    private GameObject _effectBGRootGO;
    [SerializeField]
    private GameObject _effectStarRootGO;
    [SerializeField]
    private GameObject _getParticleGO;
    [SerializeField]
    private GameObject _dialogClearBonusGO;
    [SerializeField]
    private Button _btnClose;
    [SerializeField]
    private Button _btnClose2;
    [SerializeField]
    private Button _btnTwitter;
    [SerializeField]
    private Button _btnInsta;
    [SerializeField]
    private Image _imageComplete;
    [SerializeField]
    private Image _imageBW;
    [SerializeField]
    private Image _imageName;

    private StatusManager _statusManager;
    private TwitterManager _twitterManager;

    /// <summary>
    /// Diamonds granted once, when the colour image finishes fading in.
    /// </summary>
    private const int ClearBonusDiaNum = 50;

    private void Start()
    {
        // A GameObject named "TwitterManager" must exist in the scene when Start runs, because the
        // lookup result is used without a check.
        _twitterManager = GameObject.Find("TwitterManager").GetComponent<TwitterManager>();

        _btnClose.onClick.AddListener(
            () =>
            {
                // Deactivating the whole object runs OnDisable, which hides the animation parts
                // and stops running loads.
                this.gameObject.SetActive(false);
            });

        _btnClose2.onClick.AddListener(
            () =>
            {
                _dialogClearBonusGO.SetActive(false);
            });

        _btnTwitter.onClick.AddListener(
            () =>
            {
                //320だと解像度が荒れるので
                //640ｘ640ピクセルにする
                Texture2D imgTxr = Instantiate(_imageComplete.sprite.texture);
                // A copy of the texture on screen is resized to 640×640. Point filtering keeps
                // the pixel edges sharp.
                imgTxr.filterMode = FilterMode.Point;

                TextureScale.Point(imgTxr, 640, 640);
                imgTxr.Apply();

                //コメント文生成
                string tweet = "160ｘ160 『"+StatusManager.SelectQuestionName+"』";
                // The coroutine runs on the TwitterManager, so StopAllCoroutines in OnDisable here
                // does not stop a tweet already in progress.
                _twitterManager.StartCoroutine(_twitterManager.TweetFunc(tweet, "#ロジック2018 https://app.example/download", imgTxr));
            });
        
        _btnInsta.onClick.AddListener(
            () =>
            {
                //320だと解像度が荒れるので
                //640ｘ640ピクセルにする
                Texture2D imgTxr = Instantiate(_imageComplete.sprite.texture);
                imgTxr.filterMode = FilterMode.Point;

                TextureScale.Point(imgTxr, 640, 640);
                imgTxr.Apply();

                //コメント文生成
                string shareMsg = " 『" + (StatusManager.SelectBigmodeNum + 1) + " " + StatusManager.SelectQuestionName + "』";

                UM_ShareUtility.InstagramShare(shareMsg, imgTxr);
            });

        // The StatusManager is fetched here only if not already set; SetBigmodeImageFunc repeats
        // this lookup before showing a load error.
        if(!_statusManager)
        {
            //ステータスマネージャー取得
            GameObject statusObj = GameObject.Find("StatusManager");
            if(statusObj)
            {
                _statusManager = statusObj.GetComponent<StatusManager>();
            }
        }
    }


    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="qID">Question ID.</param>
    public IEnumerator InitFunc(string qID)
    {
        //非表示に
        DeactiveFunc();

        _effectBGRootGO.SetActive(true);
        // SetLoops(-1) repeats forever, and with linear ease each five-second pass turns to -179
        // degrees and restarts from the start angle.
        _effectBGRootGO.transform.DORotate(new Vector3(0, 0, -179), 5.0f, RotateMode.Fast).SetLoops(-1).SetEase(Ease.Linear); //背景のエフェクト

        //BigmodeComplete用の画像を読み込み
        yield return SetBigmodeImageFunc(qID, _imageComplete, "_color");

        //BigmodeComplete用の白黒画像を読み込み
        yield return SetBigmodeImageFunc(qID, _imageBW, "_bw");

        //説明文を表示
        yield return SetBigmodeImageFunc(qID, _imageName, "_name");

        //演出の再生を開始
        StartAnimationFunc();

        // The caller resumes three seconds after the animation starts, while the fade, bonus and
        // dialog keep running through their own tweens.
        yield return new WaitForSeconds(3.0f);
    }

    /// <summary>
    /// ゲームオブジェクトを非表示
    /// </summary>
    private void DeactiveFunc()
    {
        // Resets every piece to hidden so a repeated InitFunc starts from the same state; the
        // background root is left to InitFunc.
        _animeRootGO.SetActive(false);
        _imageComplete.gameObject.SetActive(false);
        _getParticleGO.gameObject.SetActive(false);
        _dialogClearBonusGO.SetActive(false);

        _btnClose.gameObject.SetActive(false);
        _btnTwitter.gameObject.SetActive(false);
        _btnInsta.gameObject.SetActive(false);
    }


    /// <summary>
    /// ボタンを表示
    /// </summary>
    private void ActiveBtnFunc()
    {
        _btnClose.gameObject.SetActive(true);
        _btnClose.transform.localScale = Vector3.zero;
        // Each button starts at zero scale and grows to full size over 0.75 seconds after a 0.25
        // second delay, overshooting slightly with OutBack.
        _btnClose.transform.DOScale(1.0f, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f);

        _btnTwitter.gameObject.SetActive(true);
        _btnTwitter.transform.localScale = Vector3.zero;
        _btnTwitter.transform.DOScale(1.0f, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f);

        _btnInsta.gameObject.SetActive(true);
        _btnInsta.transform.localScale = Vector3.zero;
        _btnInsta.transform.DOScale(1.0f, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f);
    }

    /// <summary>
    /// アニメーションを再生
    /// </summary>
    private void StartAnimationFunc()
    {
        //アニメーションだけ描画
        _animeRootGO.SetActive(true);
        _imageComplete.gameObject.SetActive(true);

        _animeRootGO.transform.localScale = Vector3.zero;
        // The particles appear once the scale-in ends, 0.25 + 0.75 = 1 second after start.
        _animeRootGO.transform.DOScale(1.0f, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f).OnComplete(() => {
            //もぐもぐするエフェクト表示
            _getParticleGO.gameObject.SetActive(true);

        });

        //色だけ透明度マイナスで描画
        Color col = _imageComplete.color;
        // Alpha is forced to zero so the tween below can fade from fully transparent up to 1 over
        // four seconds after a one-second delay, ending about five seconds after start.
        _imageComplete.color = new Color(col.r, col.g, col.b, 0);
        DOTween.ToAlpha(() => _imageComplete.color, color =>  _imageComplete.color = color, 1, 4.0f).SetDelay(1).OnComplete(() =>
        {
            //クリアボーナスリザルト表示
            GameObject diaManagerObj = GameObject.Find("DiaManager");
            // Without a DiaManager in the scene the diamonds are skipped, but the bonus dialog
            // still opens.
            if(diaManagerObj)
            {
                DiaManager diaManager = diaManagerObj.GetComponent<DiaManager>();
                diaManager.AddDiaFunc(ClearBonusDiaNum);
            }
            ShowDialogClearBonusFunc();
        }).SetEase(Ease.InBounce); //色を透明度が高い状態から
    }

    /// <summary>
    /// クリアボーナスダイアログを開く
    /// </summary>
    private void ShowDialogClearBonusFunc()
    {
        _dialogClearBonusGO.SetActive(true);
        _dialogClearBonusGO.transform.localScale = Vector3.zero;
        // The buttons appear only after the dialog finishes scaling, about one second after it
        // opens, so roughly seven seconds after the animation starts.
        _dialogClearBonusGO.transform.DOScale(1.0f, 0.75f).SetEase(Ease.OutBack).SetDelay(0.25f).OnComplete(() => {
            ActiveBtnFunc();
        });
    }

    private void OnDisable()
    {
        _animeRootGO.SetActive(false);
        _effectBGRootGO.SetActive(false);
        _imageComplete.gameObject.SetActive(false);
        _getParticleGO.gameObject.SetActive(false);

        // Stops the image-loading coroutines started on this component.
        StopAllCoroutines();
    }

    /// <summary>
    /// Loads the big mode image and sets it as the sprite of the given image.
    /// </summary>
    private IEnumerator SetBigmodeImageFunc(string qID, Image image, string fileTypeName)
    {
        Debug.Log("SetBigmodeImageFunc qID : " + qID);

        // For qID "12" and "_color" this gives "12/12_color.png", used both as the key under the
        // local cache folder and as the path appended to the server URL.
        string fileName = qID + "/" + qID + fileTypeName + ".png";

        Texture2D texture2d;

        if (ES2.Exists("GameData/LocalCacheQData/" + fileName))
        {         
            texture2d = ES2.Load<Texture2D>("GameData/LocalCacheQData/" + fileName);

            //エラーの場合はファイルを削除して再ダウンロードするようにする
            if (texture2d == null)
            {
                // A cache entry that loads as null is removed so the next call downloads it again;
                // this call ends without setting the sprite.
                ES2.Delete("GameData/LocalCacheQData/" + fileName);
                yield break;
            }
        }
        else
        {
            string serverURL = StatusManager.ServerBaseURL;
            if (StatusManager.IsDebugMode)
            {
                // In debug mode the first "release" in the base URL, and any later one, is
                // replaced by "dev".
                serverURL = serverURL.Replace("release","dev");
            }

            WWW www = new WWW(serverURL + fileName);
            Debug.Log("www.url : " + www.url);
            // Waits one frame at a time until the request finishes.
            while (!www.isDone)
            {
                yield return null;
            }
          
            //ローディングエラー
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError( www.url + " 読み込めませんでした。");
                // On a download error the image stays hidden, an error dialog with code bmc001 is
                // shown and any cached file of that name is removed.
                image.gameObject.SetActive(false);

                if(!_statusManager)
                {
                    //ステータスマネージャー取得
                    GameObject statusObj = GameObject.Find("StatusManager");
                    if(statusObj)
                    {
                        _statusManager = statusObj.GetComponent<StatusManager>();
                    }
                }
                _statusManager.ShowDialogErrorFunc("ゲームデータを読み込めませんでした。\ncode:bmc001", null);

                ES2.Delete("GameData/LocalCacheQData/" + fileName);
                yield break;
            }

#region　インスタンスでないとERROR読み込みになるっぽい
            Texture2D wwwTexture = www.texture;
            // The copy is what gets cached and used; the downloaded texture is destroyed right
            // after saving.
            texture2d = Instantiate(wwwTexture);
#endregion

            ES2.Save(texture2d,"GameData/LocalCacheQData/" + fileName); //ES2テキストデータスクリプトに保存

            //画像データの削除
            Destroy(wwwTexture);
        }

        //特定のイメージにバインド 
        image.gameObject.SetActive(true);

        #region 2020/08/02　アトラスを作るとpng化ができないので対策
        //２　SetPixelsをアレンジする
        //テクスチャ作成
        Texture2D myTexture = new Texture2D(texture2d.width, texture2d.height, TextureFormat.RGBA32, false);
        //拡大の際のフィルタリングを"Point (no filter)"に設定する
        myTexture.wrapMode = TextureWrapMode.Clamp;
        myTexture.filterMode = FilterMode.Point;

        // Pixels are copied into a fresh RGBA32 texture without mipmaps, clamped and
        // point-filtered, so the sprite no longer depends on the loaded texture, which is
        // destroyed at the end.
        myTexture.SetPixels(texture2d.GetPixels(0, 0, texture2d.width, texture2d.height));
        myTexture.Apply();
        #endregion

        yield return null;

        if(image)
        {
            // The sprite covers the whole texture with its pivot at the centre.
            image.sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), Vector2.one * 0.5f);
            if (fileTypeName == "_name")
            {
                // Only the name image is resized to its texture size; the colour and
                // black-and-white images keep their layout size.
                image.SetNativeSize();  //テクスチャ縮小対策　プレハブの方でuse native size ONだと 見た目の画像サイズ拡大しなくなる
            }
        }
        yield return null;

        //この画像はもう使わないため削除する
        Destroy(texture2d);
    }
}
