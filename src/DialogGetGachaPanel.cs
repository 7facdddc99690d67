/*
 * Runs the result screen after a gacha draw for one big-mode question set. It picks a panel,
 * updates the saved unlock flags and duplicate counts through DataManager, builds the panel grid,
 * then plays a chain of tweens that ends with the Play and Close buttons. InitFunc must be called
 * first: it draws the panel, waits for the grid build, then takes one of two paths. A duplicate
 * draw adds a star on the lock view and, when that draw also unlocked a panel, passes on to the
 * unlock view; a fresh draw goes straight to the unlock view. The unlock steps chain through
 * DOTween completion callbacks, so each step starts only after the previous tween ends, and all of
 * them share _selectUnlockNum, _selectDuplicateNum, _duplicateCnt, _baseID and _btnDummyPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class DialogGetGachaPanel : MonoBehaviour {
    [SerializeField]
    Canvas _targetCanvas;
    [SerializeField]
    Button _btnPlay;
    [SerializeField]
    Button _btnClose;
    [SerializeField]
    Font _fontPanelNum;
    [SerializeField]
    Image _imageNohasPanel;
    [SerializeField]
    GameObject _btnRootBigmodeGO;
    [SerializeField]
    Image _imageBigmodeBW;
    [SerializeField]
    Image _imageBigmodeName;
    [SerializeField]
    Text _textResultPnanelNum;
    [SerializeField]
    GameObject _resultUnlockPanelGO;
    [SerializeField]
    GameObject _resultLockPanelGO;
    [SerializeField]
    DialogGacha _dialogGacha;
    [SerializeField]
    GameObject _unlockRootGO;
    [SerializeField]
    GameObject _lockRootGO;
    [SerializeField]
    GachaManager _gachaManager;

    private DataManager _dataManager;
    private List<string> _bigmodeBaseIDArr;
    private QuestionLoadManager.QuestionDataList[] _qIDArr;
    /// <summary>
    /// Index into _qIDArr of the panel this draw unlocked, or -1 when none was unlocked.
    /// </summary>
    private int _selectUnlockNum;
    /// <summary>
    /// Index of the drawn panel when it was already unlocked, or -1 for a fresh draw.
    /// </summary>
    private int _selectDuplicateNum;
    /// <summary>
    /// Set only at the end of SetBigmodePanelFunc; the animation coroutines wait on it before they
    /// touch the grid.
    /// </summary>
    private bool _isSetBigmodePanel;
    /// <summary>
    /// Lock-sprite cover over the newly unlocked panel. The result panel flies into it, and it is
    /// then shrunk and destroyed.
    /// </summary>
    private Button _btnDummyPanel;
    private string _baseID;
    /// <summary>
    /// Stored duplicate count of the drawn panel from before this draw's increment; it decides how
    /// many stars are already lit.
    /// </summary>
    private int _duplicateCnt;
    private SoundManager _soundManager;

    // Use this for initialization
    void Start ()
    {
        
    }
    public IEnumerator InitFunc(QuestionLoadManager.QuestionDataList[] qIDArr)
    {
        // Stops coroutines from an earlier draw and resets both choices to -1. Every view starts
        // hidden until its own animation shows it.
        StopAllCoroutines();
        _selectUnlockNum = -1;
        _selectDuplicateNum = -1;
        _duplicateCnt = 0;
        _isSetBigmodePanel = false;
        _unlockRootGO.SetActive(false);
        _lockRootGO.transform.localScale = Vector3.zero;
        _lockRootGO.SetActive(false);
        _resultLockPanelGO.gameObject.SetActive(false);
        _resultUnlockPanelGO.gameObject.SetActive(false);
        _btnPlay.gameObject.SetActive(false);
        _btnClose.gameObject.SetActive(false);
        // SetBtnFunc clears and re-adds this listener, and OnDisable clears it.
        _btnClose.onClick.AddListener(() => {
            _soundManager.PlayClickSEFunc(gameObject);
            _targetCanvas.gameObject.SetActive(false);
        });

        // Each lookup needs an active object with exactly this name in the scene.
        _dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
        _dialogGacha = GameObject.Find("DialogGacha").GetComponent<DialogGacha>();
        _gachaManager = GameObject.Find("GachaManager").GetComponent<GachaManager>();
        _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        _qIDArr = qIDArr;

        // The draw must run before the grid build, because the build tints the panel at
        // _selectUnlockNum and covers it.
        GetRandomSelectPanelNumFunc();
        yield return StartCoroutine(SetBigmodePanelFunc());
        _gachaManager.EffectBGRootGO.gameObject.SetActive(true);
        _soundManager.PlayGachaJingleFunc();
        // Example: drawing panel 2 when it is already unlocked and its count was 2 sets
        // _selectDuplicateNum to 2. If a locked panel remains, it also sets a new
        // _selectUnlockNum, so the lock view runs first and then the unlock view.
        if(_selectDuplicateNum != -1)
        {
            if(_selectUnlockNum != -1)
            {
                //ロックパネル出現→初期化演出→ロック演出
                _dialogGacha.ScaleZeroAnimationFunc();
                yield return StartCoroutine(SetResultSelectLockPanelFunc(true));
            }
            else
            {
                //初期化演出→ロック拡大演出
                _dialogGacha.ScaleZeroAnimationFunc();
                yield return StartCoroutine(SetResultSelectLockPanelFunc(false));
            }
        }
        else
        {
            //ノーマル演出
            _lockRootGO.SetActive(false);
            _unlockRootGO.SetActive(true);
            _dialogGacha.ScaleZeroAnimationFunc();
            yield return StartCoroutine(SetResultUnlockGOFunc());
        }
        // This runs once the chosen path's coroutine body returns, while its tweens are still
        // playing. The grid stays hidden until InsertBigmodePanelAnimationFunc scales it back to
        // one.
        _btnRootBigmodeGO.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Shows the lock view for a duplicate draw and flies one star into the next slot. With
    /// isAfterUnlockPanel the view closes itself into the unlock view instead of offering its close
    /// button.
    /// </summary>
    IEnumerator SetResultSelectLockPanelFunc(bool isAfterUnlockPanel)
    {
        // InitFunc has already waited for the grid, so this normally passes at once.
        while (!_isSetBigmodePanel)
        {
            yield return null;
        }

        _lockRootGO.SetActive(true);
        _lockRootGO.transform.localScale = Vector3.zero;
        _lockRootGO.transform.DOScale(1, 0.75f).SetEase(Ease.OutBack);
        _resultLockPanelGO.gameObject.SetActive(true);
        _resultLockPanelGO.transform.localScale = Vector3.zero;
        // Centres the background effect on the lock result panel.
        _gachaManager.EffectBGRootGO.transform.localPosition = _resultLockPanelGO.transform.localPosition;

        Text textLockPanelNum = _resultLockPanelGO.transform.Find("textResultLockPanelNum").GetComponent<Text>();
        textLockPanelNum.text = (_selectDuplicateNum + 1).ToString();
        Image imageStar1 = _lockRootGO.transform.Find("imageStar1").GetComponent<Image>();
        Image imageStar2 = _lockRootGO.transform.Find("imageStar2").GetComponent<Image>();
        Image imageStar3 = _lockRootGO.transform.Find("imageStar3").GetComponent<Image>();

        // Removes a star copy left by an earlier draw, so only one exists.
        GameObject imageGetStarGO = GameObject.Find("imageGetStarGO");
        if (imageGetStarGO)
        {
            DestroyImmediate(imageGetStarGO.gameObject, true);
        }

        yield return null;

        // The new star is a clone of the third slot, so it matches the slots' look. It starts at
        // scale zero and grows in later.
        imageGetStarGO = Instantiate(imageStar3.gameObject);
        Image imageGetStar = imageGetStarGO.GetComponent<Image>();

        imageGetStar.name = "imageGetStarGO";
        imageGetStar.transform.SetParent(imageStar3.transform.parent);
        imageGetStar.transform.localScale = Vector3.zero;

        // くすみ 黄色
        Color colorDull = new Color(144 / 255f, 144 / 255f, 144 / 255f, 1);
        Color colorYellow = new Color(1, 196f / 255f, 56f / 255f, 1);

        imageStar1.color = colorDull;
        imageStar2.color = colorDull;
        imageStar3.color = colorDull;

        // Stars before the target are lit. A count of 0 lights none and targets star 1; 1 lights
        // star 1 and targets star 2; 2 lights stars 1 and 2 and targets star 3. Any other value
        // leaves all three dull and targets star 1.
        GameObject targetStarGO = imageStar1.gameObject;
        if (_duplicateCnt == 2)
        {
            imageStar1.color = colorYellow;
            imageStar2.color = colorYellow;

            targetStarGO = imageStar3.gameObject;
        }
        else if (_duplicateCnt == 1)
        {
            imageStar1.color = colorYellow;

            targetStarGO = imageStar2.gameObject;
        }
        else if (_duplicateCnt == 0)
        {
            targetStarGO = imageStar1.gameObject;
        }

        imageGetStar.color = colorYellow;
        Button btnClose = _lockRootGO.transform.Find("btnClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(() => {
            _soundManager.PlayClickSEFunc(gameObject);
            _targetCanvas.gameObject.SetActive(false);
        });
        btnClose.gameObject.SetActive(false);

        // Timeline: after 0.75s the panel grows to half size over 1s. After 1.25s more, the
        // particle travels 1s to the target star. After 1.5s more, the star grows in.
        yield return new WaitForSeconds(0.75f);

        _resultLockPanelGO.transform.localScale = Vector3.zero;
        _resultLockPanelGO.transform.DOScale(1 / 2f, 1f).SetEase(Ease.InOutBack);

        yield return new WaitForSeconds(1.25f);
        // The flag stays on while the particle travels and is cleared in the move's callback.
        _gachaManager.IsShowCorectParticle = true;
        // 正解演出
        // 星が行く→星が獲得

        Transform particleTargetGO = _targetCanvas.transform.Find("particleTargetGO");
        particleTargetGO.transform.localPosition = _resultLockPanelGO.transform.localPosition;
        // The close button appears only when no unlock view follows.
        particleTargetGO.transform.DOLocalMove(targetStarGO.transform.localPosition, 1, false).OnComplete(() => {
            _gachaManager.IsShowCorectParticle = false;
            // btnClose 表示
            if (!isAfterUnlockPanel)
            {
                btnClose.gameObject.SetActive(true);
                btnClose.transform.localScale = Vector3.zero;
                btnClose.transform.DOScale(1, 0.75f).SetEase(Ease.OutBack);
            }
        });

        yield return new WaitForSeconds(1.5f);

        imageGetStarGO.transform.localPosition = targetStarGO.transform.localPosition;
        imageGetStarGO.transform.DOScale(1, 0.75f).SetEase(Ease.InOutBack);


        GameObject getParticleCopyGO = Instantiate(_gachaManager.GetPrticleGO);
        getParticleCopyGO.name = "getParticleCopy";
        getParticleCopyGO.transform.SetParent(_gachaManager.GetPrticleGO.transform.parent);
        getParticleCopyGO.transform.localScale = _gachaManager.GetPrticleGO.transform.localScale;
        getParticleCopyGO.transform.position = targetStarGO.transform.position;
        getParticleCopyGO.gameObject.SetActive(true);

        // The particle copy removes itself after 2 seconds.
        Destroy(getParticleCopyGO, 2f);

        yield return null;

        // After a 1.5s delay the lock view shrinks, and its callback starts the unlock view. The
        // background is tweened to y 69, the unlock panel's height, so isForceSetPos is false and
        // it does not snap there.
        if (isAfterUnlockPanel)
        {
            btnClose.gameObject.SetActive(false);
            _lockRootGO.transform.DOScale(0, 0.75f).SetEase(Ease.InOutBack).SetDelay(1.5f).OnComplete(() => {
                _lockRootGO.SetActive(false);

                // 以下を呼ぶので初期化演出

                _unlockRootGO.SetActive(true);
                _dialogGacha.ScaleZeroAnimationFunc();
                _gachaManager.EffectBGRootGO.transform.DOLocalMoveY(69, 2, false);
                StartCoroutine(SetResultUnlockGOFunc(false));
            });
        }
    }

    /// <summary>
    /// Shows the unlock result panel with its one-based number, grows it and shrinks it back, then
    /// starts InsertBigmodePanelAnimationFunc. isForceSetPos snaps the background effect onto the
    /// panel.
    /// </summary>
    IEnumerator SetResultUnlockGOFunc(bool isForceSetPos = true)
    {
        while (!_isSetBigmodePanel)
        {
            yield return null;
        }
        _resultUnlockPanelGO.gameObject.SetActive(true);

        _resultUnlockPanelGO.transform.localPosition = new Vector3(0, 69, 0);
        Text textResultNum = _resultUnlockPanelGO.transform.Find("textResultPanelNum").GetComponent<Text>();
        textResultNum.text = (_selectUnlockNum + 1).ToString();
        if (isForceSetPos)
        {
            _gachaManager.EffectBGRootGO.transform.localPosition = _resultUnlockPanelGO.transform.localPosition;
        }


        // かなり拡大して、もとに戻す。
        Transform tr = _resultUnlockPanelGO.transform;
        tr.localScale = Vector3.zero;

        // The sequence runs a 0.5s pause, a 1.5s grow to three times size and a 1.5s shrink back
        // to one, about 3.5s in all.
        Sequence sq = DOTween.Sequence();
        sq.AppendInterval(0.5f);
        sq.Append(tr.DOScale(3, 1.5f)).SetEase(Ease.OutBack);
        sq.Append(tr.DOScale(1, 1.5f)).SetEase(Ease.OutBack);

        sq.Play().OnComplete(() => {
            StartCoroutine(InsertBigmodePanelAnimationFunc());
        });
    }

    IEnumerator InsertBigmodePanelAnimationFunc()
    {
        while (!_isSetBigmodePanel)
        {
            yield return null;
        }
        // The grid rises from y -1000 to 52 over 1 second, then ResultPanelAnimationFunc runs.
        Transform rt = _btnRootBigmodeGO.transform;
        rt.transform.localScale = Vector3.one;

        // 下から出てきて、back縮小でパネル空白解消
        rt.localPosition = new Vector3(0, -1000, 0);
        rt.DOLocalMoveY(65 - 13, 1).SetEase(Ease.OutBack).OnComplete(() => {
            StartCoroutine(ResultPanelAnimationFunc());
        });
    }

    IEnumerator ResultPanelAnimationFunc()
    {
        yield return null;

        Transform rt = _resultUnlockPanelGO.transform;
        Sequence sq = DOTween.Sequence();

        // Join runs the move and the shrink together, so the panel seems to drop into the cover
        // over the new slot.
        sq.Join(rt.DOMove(_btnDummyPanel.transform.position, 1).SetEase(Ease.InBack));
        sq.Join(rt.DOScale(0, 1).SetEase(Ease.InBack));

        // After landing, the cover shrinks following a 0.5s delay, revealing the red-tinted
        // unlocked block beneath it.
        sq.Play().OnComplete(() => {
            StartCoroutine(CanPlayStateFunc());
            _btnDummyPanel.transform.DOScale(0, 1).SetEase(Ease.InOutBack).SetDelay(0.5f);
        });
    }
    /// <summary>
    /// Bursts particles at the new slot, waits 1s, then grows Play and Close. The button listeners
    /// are set only after Play has finished growing.
    /// </summary>
    IEnumerator CanPlayStateFunc()
    {
        _gachaManager.ShowParticleFunc(_btnDummyPanel.transform.position);

        yield return new WaitForSeconds(1f);

        _btnPlay.gameObject.SetActive(true);
        _btnClose.gameObject.SetActive(true);
        _btnPlay.transform.localScale = Vector3.zero;
        _btnClose.transform.localScale = Vector3.zero;
        _btnPlay.transform.DOScale(1f, 1).SetEase(Ease.InOutBack).OnComplete(() => {
            SetBtnFunc();
        });
        _btnClose.transform.DOScale(1f, 1).SetEase(Ease.InOutBack);

        Destroy(_btnDummyPanel.gameObject);
        yield return null;
    }

    void SetBtnFunc()
    {
        // Clears earlier listeners first, so repeated runs do not stack handlers.
        _btnPlay.onClick.RemoveAllListeners();
        _btnClose.onClick.RemoveAllListeners();

        _btnPlay.onClick.AddListener(() => {
            StatusManager.SelectLevel = 5;
            // The question number joins the base ID without its "id" text and the one-based panel
            // number. For example, base "id12" with panel index 3 gives 124, the panel's QId "id12_4".
            StatusManager.SelectQuestion = System.Convert.ToInt32(_baseID.Replace("id", string.Empty) + (_selectUnlockNum + 1));
            StatusManager.OldSceneName = "SelectStage";
            StatusManager.NowSceneName = "Game";
            _soundManager.PlayClickSEFunc(gameObject);
            SceneManager.LoadScene("Game");
        });

        _btnClose.onClick.AddListener(() => {
            _soundManager.PlayClickSEFunc(gameObject);
            _targetCanvas.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Draws one index at random across all panels, locked or not. A locked draw does not unlock
    /// that exact panel but a random locked one. Example: with flags [T,F,F], a draw of 1 may
    /// unlock 1 or 2.
    /// </summary>
    void GetRandomSelectPanelNumFunc()
    {
        // The base ID is the part of the first QId before '_'. The unlock flags are saved under
        // it.
        _baseID = _qIDArr[0].QId.Split('_')[0];

        bool[] isUnlockArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc(_baseID);

        // No saved flags means every panel is locked. The new all-false array is saved so later
        // reads find it.
        if (isUnlockArr == null)
        {
            isUnlockArr = new bool[_qIDArr.Length];

            _dataManager.SetIsUnlockPanelInBigmodeQFunc(isUnlockArr, _baseID);


        }

        int selectNum = Random.Range(0, _qIDArr.Length);
        // Duplicate counts are keyed by the base ID and the zero-based index. For example, base
        // id12 and index 3 give id12_3.
        string qIDStr = _baseID + "_" + selectNum;

        _duplicateCnt = _dataManager.GetGachaDuplicatePanelNumFunc(qIDStr);
        // Drawing an already unlocked panel counts as a duplicate.
        if (isUnlockArr[selectNum])
        {
            _selectDuplicateNum = selectNum;
            _dataManager.SetGachaDuplicatePanelNumFunc(_duplicateCnt + 1, qIDStr);
            // The count is read back after saving, so the check sees the incremented value. For
            // example, 2 stored becomes 3, which triggers an unlock and starts the stars again.
            if (_dataManager.GetGachaDuplicatePanelNumFunc(qIDStr) >= 3)
            {
                _dataManager.SetGachaDuplicatePanelNumFunc(0, qIDStr);
                GetSelectPanelNumFromLockStateFunc();
            }
        }
        else
        {
            GetSelectPanelNumFromLockStateFunc();
        }
    }

    /// <summary>
    /// Picks a random locked panel, marks it unlocked and saves the flags. When none is locked it
    /// returns early, and _selectUnlockNum keeps -1 from InitFunc.
    /// </summary>
    void GetSelectPanelNumFromLockStateFunc()
    {
        // Reads the flags again, so this works whether or not the caller already loaded them.
        _baseID = _qIDArr[0].QId.Split('_')[0];

        bool[] isUnlockArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc(_baseID);

        if (isUnlockArr == null)
        {
            isUnlockArr = new bool[_qIDArr.Length];

            _dataManager.SetIsUnlockPanelInBigmodeQFunc(isUnlockArr, _baseID);
        }

        List<int> lockPanelNumArr = new List<int>();
        for (int i = 0; i < isUnlockArr.Length; i++)
        {
            if (!isUnlockArr[i])
            {
                lockPanelNumArr.Add(i);
            }
        }

        // 全て解放済みなら解放なし
        if (lockPanelNumArr.Count == 0)
        {
            return;
        }

        // 未解放パネルから抽選
        _selectUnlockNum = lockPanelNumArr[Random.Range(0, lockPanelNumArr.Count)];

        // 解放
        isUnlockArr[_selectUnlockNum] = true;
        _dataManager.SetIsUnlockPanelInBigmodeQFunc(isUnlockArr, _baseID);
    }

    /// <summary>
    /// Runs when a close button hides the canvas. It clears the grid blocks, the listeners and the
    /// running coroutines, so the next InitFunc starts clean.
    /// </summary>
    void OnDisable()
    {
        DestroyBigmodePanelGOFunc();
        _btnPlay.onClick.RemoveAllListeners();
        _btnClose.onClick.RemoveAllListeners();
        StopAllCoroutines();
    }

    /// <summary>
    /// Removes the generated grid blocks and keeps the picture and name images, matched by name.
    /// </summary>
    void DestroyBigmodePanelGOFunc()
    {
        // Children are collected first, because destroying them inside the loop would shift the
        // indices and childCount.
        List<GameObject> targetGOArr = new List<GameObject>();
        for (int i = 0; i < _btnRootBigmodeGO.transform.childCount; i++)
        {
            GameObject temp = _btnRootBigmodeGO.transform.GetChild(i).gameObject;

            if ((temp.name.IndexOf("imageBigmodeBW") == -1) && (temp.name.IndexOf("imageName") == -1))
            {
                targetGOArr.Add(temp);
            }
        }

        for (int i = 0; i < targetGOArr.Count; i++)
        {
            DestroyImmediate(targetGOArr[i]);
        }
    }

    IEnumerator SetBigmodePanelFunc()
    {
        _isSetBigmodePanel = false;

        DestroyBigmodePanelGOFunc();

        yield return null;

        Transform btnParent = _btnRootBigmodeGO.transform;

        _baseID = _qIDArr[0].QId.Split('_')[0];

        // The sprites are cleared first, so a failed load leaves them empty rather than showing an
        // earlier set.
        _imageBigmodeBW.sprite = null;
        _imageBigmodeName.sprite = null;
        yield return StartCoroutine(SetBigmodeImageFunc(_baseID, _imageBigmodeBW, "_bw"));
        yield return StartCoroutine(SetBigmodeImageFunc(_baseID, _imageBigmodeName, "_name"));

        float blockWH = 66;
        Sprite spriteNoClear = Resources.Load<Sprite>("StageSelect/imageNoClear");
        Sprite spriteLock = Resources.Load<Sprite>("StageSelect/imageLock");

        bool[] isUnlockArr = _dataManager.GetIsUnlockPanelInBigmodeQFunc(_baseID);

        if (isUnlockArr == null)
        {
            isUnlockArr = new bool[_qIDArr.Length];

            _dataManager.SetIsUnlockPanelInBigmodeQFunc(isUnlockArr, _baseID);


        }
        for (int i = 0; i < _qIDArr.Length; i++)
        {
            bool isClear = false;
            string id = _qIDArr[i].QId;

            id = id.Replace("id", string.Empty);

            isClear = _dataManager.GetSaveClearQuestionIsClearFunc(id);

            // Cleared questions get no block, so their cell is left empty.
            if(isClear)
            {
                continue;
            }
            GameObject go = new GameObject("btnGO" + _qIDArr[i].QId);
            go.transform.SetParent(btnParent);
            go.transform.localScale = Vector3.one;

            Image image = go.AddComponent<Image>();
            if(isUnlockArr[i])
            {
                BtnQuestion btnQuestion = go.AddComponent<BtnQuestion>();
                // The question number drops "id" and "_" from the QId; for example, "id12_4" gives
                // 124.
                btnQuestion.QNum = System.Convert.ToInt32(_qIDArr[i].QId.Replace("id", string.Empty).Replace("_", string.Empty));
                btnQuestion.InitFunc();


                image.sprite = spriteNoClear;

                GameObject txtPanelNumGO = new GameObject("panelNumGO");
                txtPanelNumGO.transform.SetParent(btnQuestion.transform);
                txtPanelNumGO.transform.localPosition = Vector3.zero;
                txtPanelNumGO.transform.localScale = Vector3.one;

                Text textPanelNum = txtPanelNumGO.AddComponent<Text>();
                textPanelNum.font = _fontPanelNum;
                textPanelNum.fontSize = 30;
                textPanelNum.text = (i + 1).ToString();
                textPanelNum.alignment = TextAnchor.MiddleCenter;
                if (_selectUnlockNum == i)
                {
                    // The red tint marks the panel unlocked by this draw.
                    go.GetComponent<Image>().color = Color.red;
                }
            }
            else
            {
                image.sprite = spriteLock;
            }

            RectTransform rt = go.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(blockWH, blockWH);
            // Eight columns of 66 px: posX = (i%8)*66 - 227 and posY = 250 - (i/8)*66. For
            // example, i = 9 sits at column 1, row 1, giving (-161, 184).
            float posX = i % 8 * blockWH + 60 - 320 + blockWH / 2;
            float posY = 470 - (Mathf.Floor((i / 8)) * blockWH) - 320 + 100;
            rt.transform.localPosition = new Vector2(posX, posY);

            if (_selectUnlockNum == i)
            {
                // The newly unlocked block gets a lock-sprite cover at the same spot, which
                // ResultPanelAnimationFunc removes later.
                GameObject target = new GameObject("btnDummy" + _qIDArr[i].QId);
                _btnDummyPanel = target.AddComponent<Button>();
                _btnDummyPanel.transform.SetParent(btnParent);
                _btnDummyPanel.transform.localPosition = Vector3.zero;
                _btnDummyPanel.transform.localScale = Vector3.one;
                // Placed last among the grid's children so far, so it draws over the block at the
                // same spot.
                _btnDummyPanel.transform.SetAsLastSibling();

                Image imgDummy = _btnDummyPanel.gameObject.AddComponent<Image>();
                imgDummy.sprite = spriteLock;

                _btnDummyPanel.transform.localPosition = new Vector2(posX, posY);
                _btnDummyPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(blockWH, blockWH);
            }
        }
        _isSetBigmodePanel = true;
    }

    /// <summary>
    /// fileTypeName
    /// 通常画像は ""
    /// モノクロ画像 は "_bw"
    /// </summary>
    IEnumerator SetBigmodeImageFunc(string qID, Image image, string fileTypeName)
    {
        // Example: qID id12 with suffix _bw gives id12/id12_bw.png. The same path is the cache key
        // under GameData/LocalCacheQData/ and the suffix of the server URL.
        string fileName = qID + "/" + qID + fileTypeName + ".png";

        Texture2D texture2d;
        if (ES2.Exists("GameData/LocalCacheQData/" + fileName))
        {
            texture2d = ES2.Load<Texture2D>("GameData/LocalCacheQData/" + fileName);
            // A cached entry that loads as null is deleted and the image keeps no sprite; the next
            // call downloads it again.
            if (texture2d == null)
            {
                ES2.Delete("GameData/LocalCacheQData/" + fileName);
                yield break;
            }
        }
        else
        {

            string serverURL = StatusManager.ServerBaseURL;
            if (StatusManager.IsDebugMode)
            {
                serverURL = serverURL.Replace("release", "dev");
            }
            WWW www = new WWW(serverURL + fileName);
            // Polls once per frame until the download ends.
            while (!www.isDone)
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.url + " 読み込めませんでした。");
                image.gameObject.SetActive(false);
                yield break;
            }
            Texture2D wwwTexture = www.texture;
            // The texture is copied before the WWW texture is destroyed. The copy is cached and
            // used below.
            texture2d = Instantiate(wwwTexture);
            ES2.Save(texture2d, "GameData/LocalCacheQData/" + fileName);

            Destroy(wwwTexture);
        }
        image.gameObject.SetActive(true);

        // Makes an RGBA32 copy with clamp wrapping and point filtering, so the pixels draw sharp
        // with no edge wrap.
        Texture2D myTexture = new Texture2D(texture2d.width, texture2d.height, TextureFormat.RGBA32, false);
        myTexture.wrapMode = TextureWrapMode.Clamp;
        myTexture.filterMode = FilterMode.Point;

        myTexture.SetPixels(texture2d.GetPixels(0, 0, texture2d.width, texture2d.height));
        myTexture.Apply();

        yield return null;
        // The image may have been destroyed during the frame yield, so it is checked first.
        if (image)
        {
            image.sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), Vector2.one * 0.5f);
            // Only non-_bw images take their native size; the _bw image keeps its layout size.
            if (fileTypeName != "_bw")
            {
                image.SetNativeSize();
            }
        }

        // Frees the loaded or downloaded texture; the sprite uses myTexture.
        Destroy(texture2d);
    }
}
