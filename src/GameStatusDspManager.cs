/*
 * Lays out and fills the status texts around the puzzle grid, and refreshes the run-length readout
 * for the selected cell. InitFunc looks up the hint, block and line managers and derives the
 * grid's left, right and bottom edges from the hint backgrounds. It then places the run-length
 * text, target time and play time in that order, each relative to the one before it.
 * UpdateDspBlockContinuityStateFunc reads the selected index and the cell statuses from
 * BlockManager and writes "x:n y:m".
 */
using UnityEngine;
using UnityEngine.UI;
using System;


/// <summary>ゲームの状態に関わるコンポーネント制御管理</summary>
public class GameStatusDspManager : MonoBehaviour
{
    [SerializeField] Text _textQID;
    [SerializeField] Text _textBlockContinuityStatus;
    [SerializeField] Text _textTargetClearTime;
    [SerializeField] Text _textPlayTime;
    private HintNumManager _hintNumManager;
    [SerializeField] private BlockManager _blockManager;
    private BlockLineManager _blockLineManager;


    private void Start()
    {
    }

    /// <summary>
    /// Needs the hint number backgrounds to exist, since it indexes the first entry of both hint
    /// arrays; it also replaces the serialized _blockManager with the one found by name.
    /// </summary>
    public void InitFunc()
    {
        _hintNumManager = GameObject.Find("HintNumManager").GetComponent<HintNumManager>();
        _blockManager = GameObject.Find("BlockManager").GetComponent<BlockManager>();
        _blockLineManager = GameObject.Find("BlockLineManager").GetComponent<BlockLineManager>();


        /** 連続メソッド配置位置 **/
        int _margin = 0;

        // 外枠？格子の外枠座標取得
        GameObject[][] _widthHintNumArr = _hintNumManager.GetHintNumBGArrFunc(true); // ?の位置取得
        GameObject[][] _heightHintNumArr = _hintNumManager.GetHintNumBGArrFunc(false); // ?の位置取得
        // The left and right edges are the outer sides of the first and last width-hint cells,
        // half a block beyond their centres; the bottom edge is half a block below the first
        // height-hint cell.
        float _offsetLeft = _widthHintNumArr[0][0].transform.localPosition.x - _blockManager.BlockSize.x / 2;
        float _offsetRight = _widthHintNumArr[0][_widthHintNumArr[0].Length - 1].transform.localPosition.x + _blockManager.BlockSize.x / 2;
        float _offsetBottom = _heightHintNumArr[0][0].transform.localPosition.y - _blockManager.BlockSize.y / 2;

        // 「連続回数表示」のサイズ
        RectTransform _trtBlockContinuityStatus = _textBlockContinuityStatus.GetComponent<RectTransform>();
        float _sizeW = _offsetRight - _offsetLeft - _margin;
        float _sizeH = _trtBlockContinuityStatus.sizeDelta.y;
        _trtBlockContinuityStatus.sizeDelta = new Vector2(_sizeW, _sizeH);

        // 「連続回数表示」の寄せ位置を決定(右下寄せ)
        _textBlockContinuityStatus.transform.localPosition = new Vector2(_offsetLeft + _sizeW / 2 + _margin / 2 + _blockLineManager.GetLineMaxPxFunc() / 2, _offsetBottom + _sizeH / 2 + _margin / 2);


        // QID表示
        string _strQID = string.Empty;
        int _qNum = StatusManager.SelectQuestion;
        _strQID = _qNum.ToString();
        // Level 5 IDs need at least five digits: the first five minus 99000 give the number and
        // the remaining digits follow, so 99003012 becomes big3_012.
        if (StatusManager.SelectLevel == 5)
        {
            string _strHeadNum = _strQID.Substring(0, 5);
            int _qnSplitNum = Convert.ToInt32(_strHeadNum) - 99000;
            _strQID = "big" + _qnSplitNum + "_" + _strQID.Substring(5);
        }
        else
        {
            // Other levels subtract 10000 per level, so question 20015 at level 2 becomes lv2_15.
            _strQID = "lv" + StatusManager.SelectLevel + "_" + (_qNum - (10000 * StatusManager.SelectLevel));
        }

        _textQID.text = "No." + _strQID;
        _textQID.gameObject.SetActive(StatusManager.IsDebugMode); // IsDebugMode=falseの場合は非表示


        // 目標タイム表示
        _textTargetClearTime.text = "z/z" + ConvertTimeToStrFunc(StatusManager.QuestionTargetClearTime);

        // The size is fixed at 100x30, and the position set below puts its centre 40 px right of
        // the run-length text's centre and 50 px above it.
        RectTransform _trt =
            _textTargetClearTime.GetComponent<RectTransform>();
        _trt.sizeDelta = new Vector2(100, 30);

        // 目標クリアタイムの寄せ位置を決定(右寄せ)
        _textTargetClearTime.transform.localPosition = new Vector2(
            _textBlockContinuityStatus.transform.localPosition.x + _trt.sizeDelta.x / 2 - 10,
            _textBlockContinuityStatus.transform.localPosition.y + 50
        );


        // プレイタイム表示
        RectTransform _trtPT = _textPlayTime.GetComponent<RectTransform>();

        // プレイタイムの寄せ位置を決定(右寄せ)
        _textPlayTime.transform.localPosition = new Vector2(
            _textTargetClearTime.transform.localPosition.x - 73,
            _textTargetClearTime.transform.localPosition.y
        );
    }


    /// <summary>
    /// Drops the fraction and formats the result as mm:ss, so 125.7 gives 02:05; 100 minutes or
    /// more print three minute digits.
    /// </summary>
    private string ConvertTimeToStrFunc(float clearTime)
    {
        clearTime = (int)Mathf.Floor(clearTime);
        float _mins = Mathf.Floor(clearTime / 60);
        float _secs = Mathf.Floor(clearTime % 60);
        string _str = _mins.ToString().PadLeft(2, '0') + ":" + _secs.ToString().PadLeft(2, '0');

        return _str;
    }


    /// <summary>連続数を更新。頻発させるべきではない</summary>
    public void UpdateDspBlockContinuityStateFunc()
    {
        // Returns early until BlockManager is initialised, which leaves the previous text in
        // place.
        if (_blockManager.IsInited == false) return;

        int _selBlockNum = _blockManager.SelectBlockNum;
        int _questionCol = GameStatusManager.Col;
        int _questionRow = GameStatusManager.Row;
        BlockClass[] _blockClassArr = _blockManager.GetBlockClassArrFunc();

        string _selBlockCate = string.Empty;
        int _selBlockNumOffset = 0;
        // Statuses 1 and 91 form one category and 0 and 90 another; any other status keeps the
        // offset at 0, skips counting and shows x:0 y:0.
        if (_blockClassArr[_selBlockNum].GetStatusNumFunc() == 1 || _blockClassArr[_selBlockNum].GetStatusNumFunc() == 91)
        {
            _selBlockNumOffset = 1;
            _selBlockCate = "draw";
        }
        else if (_blockClassArr[_selBlockNum].GetStatusNumFunc() == 0 || _blockClassArr[_selBlockNum].GetStatusNumFunc() == 90)
        {
            _selBlockNumOffset = 1;
            _selBlockCate = "white";
        }

        int[] _continuityCellNum = new int[2];
        if (_selBlockCate == "draw")
        {
            _continuityCellNum[0] = 1;
            _continuityCellNum[1] = 91;
        }
        else if (_selBlockCate == "white")
        {
            _continuityCellNum[0] = 0;
            _continuityCellNum[1] = 90;
        }

        int _cells = _questionCol * _questionRow;

        int _resultUp = 0;
        int _resultDown = 0;
        int _resultLeft = 0;
        int _resultRight = 0;

        // Each loop counts consecutive cells of the selected category stepping away from the
        // selection, and it stops at the first mismatch or at the grid edge.
        if (_selBlockNumOffset != 0)
        {
            // Leftの計算
            for (int _fCnt = 1; _fCnt < _questionCol; _fCnt++)
            {
                // A selection in column 0 has no left neighbours; later steps stop when the index
                // wraps into the previous row's last column.
                if (_selBlockNum % _questionCol == 0) break;

                int _targetNum = _selBlockNum - _fCnt;
                if (_targetNum % _questionCol == _questionCol - 1) break;
                if (_targetNum < 0) break;
                if (_blockClassArr[_targetNum].GetStatusNumFunc() != _continuityCellNum[0] && _blockClassArr[_targetNum].GetStatusNumFunc() != _continuityCellNum[1]) break;
                _resultLeft++;
            }

            // Rightの計算
            for (int _fCnt = 1; _fCnt < _questionCol; _fCnt++)
            {
                int _targetNum = _selBlockNum + _fCnt;
                // Reaching column 0 means the step crossed into the next row; this also stops
                // before reading past the last cell, because Col*Row is a multiple of Col.
                if (_targetNum % _questionCol == 0) break;
                if (_blockClassArr[_targetNum].GetStatusNumFunc() != _continuityCellNum[0] && _blockClassArr[_targetNum].GetStatusNumFunc() != _continuityCellNum[1]) break;
                _resultRight++;
            }

            // Upの計算
            for (int _fCnt = 1; _fCnt < _questionRow; _fCnt++)
            {
                int _targetNum = _selBlockNum - (_questionCol * _fCnt);
                if (_targetNum < 0) break;
                if (_blockClassArr[_targetNum].GetStatusNumFunc() != _continuityCellNum[0] && _blockClassArr[_targetNum].GetStatusNumFunc() != _continuityCellNum[1]) break;
                _resultUp++;
            }

            // Downの計算
            for (int _fCnt = 1; _fCnt < _questionRow; _fCnt++)
            {
                int _targetNum = _selBlockNum + (_questionCol * _fCnt);
                if (_targetNum >= _cells) break;
                if (_blockClassArr[_targetNum].GetStatusNumFunc() != _continuityCellNum[0] && _blockClassArr[_targetNum].GetStatusNumFunc() != _continuityCellNum[1]) break;
                _resultDown++;
            }
        }


        // Each axis also counts the selected cell. Example with Col=5 and selection 7: cells 5 to
        // 8 in status 1 or 91 and cell 9 white give left 2 and right 1, so x:4.
        _textBlockContinuityStatus.text = "x:" + (_resultLeft + _resultRight + _selBlockNumOffset) + " y:" + (_resultUp + _resultDown + _selBlockNumOffset);
    }
}
