/*
 * Builds the grid lines over the hint areas and the puzzle board as UI Image objects. Awake picks
 * a thin and a thick line width from the selected level. InitFunc reads the hint background cell
 * positions to place separators between hint slots, one horizontal line per row and one vertical
 * line per column, with every fifth line thick. It also stores the combined hint-and-board width
 * and height, which GetHintAndBlockAreaV2Func returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockLineManager : MonoBehaviour {

    [SerializeField]
    private Sprite _spriteLine2px;
    [SerializeField]
    private Sprite _spriteLine4px;
    [SerializeField]
    private GameObject _parentLineRootGO;
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private RectTransform _canvasRT;

	private int _lineXCnt;
	private int _lineYCnt;

    private int _col;
    private int _row;
    private BlockManager _blockManager;
    private int _blockW;
    private int _blockH;
    private HintNumManager _hintNumManager;
    private BlockLineManager _blockLineManager;

    //線の太さ(細線、5ブロックごとの太線)
    private int _lineMinPx;
    private int _lineMaxPx;

    //ヒントとブロックを合わせたエリアのサイズ
    private float _hintAndBlockAreaTotalW;
    private float _hintAndBlockAreaTotalH;

    /// <summary>
    /// Defaults of 2 and 4 px apply to any level other than 1 to 4; level 1 uses 7 for both, so its
    /// every-fifth lines match the rest.
    /// </summary>
    void Awake()
    {
        _lineMinPx = 2;
        _lineMaxPx = 4;

        //レベルごとに線の太さを変更
        if (StatusManager.SelectLevel == 1)
        {
            _lineMinPx = 7;
            _lineMaxPx = 7;
        }
        else if (StatusManager.SelectLevel == 2)
        {
            _lineMinPx = 4;
            _lineMaxPx = 7;
        }
        else if (StatusManager.SelectLevel == 3)
        {
            _lineMinPx = 2;
            _lineMaxPx = 5;
        }
        else if (StatusManager.SelectLevel == 4)
        {
            _lineMinPx = 2;
            _lineMaxPx = 4;
        }
    }

    public void InitFunc()
    {
        // Needs BlockManager and HintNumManager to exist and the hint background cells to be laid
        // out, since every line position is read from them.
        _col = GameStatusManager.Col;
        _row = GameStatusManager.Row;
        _lineXCnt = 0;
        _lineYCnt = 0;
        _blockManager = GameObject.Find("BlockManager").GetComponent<BlockManager>();
        _hintNumManager = GameObject.Find("HintNumManager").GetComponent<HintNumManager>();

        // Blocks are square, so the width serves as the height.
        _blockW = _blockManager.GetBlockSizeFunc();
        _blockH = _blockW;

        // The row-hint array is indexed by row first and the column-hint array by column first,
        // the second index being the hint slot, as the loops below read them.
        GameObject[][] hintRowBGArr = _hintNumManager.GetHintNumBGArrFunc(true);
        GameObject[][] hintColBGArr = _hintNumManager.GetHintNumBGArrFunc(false);
        int hintColNum = _hintNumManager.GetHintColNumFunc();

        //行ヒントエリアの上端、下端
        float hintRowTop = hintRowBGArr[0][0].transform.localPosition.y + _blockH / 2f;
        // Edges are the first and last row's hint cell centers plus or minus half a block; e.g.
        // centers at y 300 and -300 with 40 px blocks give edges 320 and -320, height 640 and
        // center 0.
        float hintRowBottom = hintRowBGArr[hintRowBGArr.Length - 1][0].transform.localPosition.y - _blockH / 2f;
        float hintRowH = hintRowTop - hintRowBottom;
        float hintRowCenterY = (hintRowTop - hintRowBottom) / 2f + hintRowBottom;

        //行ヒントの区切り線
        for (int i = 0; i < hintColNum - 1; i++)
        {
            // Sits at the right edge of slot i in the first row's hints and spans the whole
            // row-hint height.
            int linePx = _lineMinPx;
            GameObject lineGO = GenLineFunc("HintBlockRow" + i);
            Vector3 hintPosV3 = _hintNumManager.GetHintNumBGArrFunc(true)[0][i].transform.localPosition;
            float posX = hintPosV3.x + _blockW / 2f;
            float posY = hintRowCenterY;
            lineGO.transform.SetParent(_parentLineRootGO.transform);
            lineGO.transform.localScale = Vector3.one;
            lineGO.transform.localPosition = new Vector2(posX, posY);
            lineGO.GetComponent<RectTransform>().sizeDelta = new Vector2(linePx, hintRowH);
        }

        //列ヒントの区切り線
        float hintColW = hintColBGArr[hintColBGArr.Length - 1][0].transform.localPosition.x - hintColBGArr[0][0].transform.localPosition.x + _blockW + _lineMinPx;
        for (int i = 0; i < hintColNum - 1; i++)
        {
            int linePx = _lineMinPx;
            GameObject lineGO = GenLineFunc("HintBlockCol" + i);
            Vector3 hintPosV3 = _hintNumManager.GetHintNumBGArrFunc(false)[0][i].transform.localPosition;
            // Centers the separator over the column-hint width, measured from the first column's
            // left edge; the thin width is halved by integer division, so 7 gives 3.
            float posX = hintPosV3.x - _blockW / 2f + hintColW / 2f - _lineMinPx / 2;
            // Vertically it sits on the top edge of slot i in the first column's hints.
            float posY = hintPosV3.y + _blockW / 2f + linePx - _lineMinPx;
            lineGO.transform.SetParent(_parentLineRootGO.transform);
            lineGO.transform.localScale = Vector3.one;
            lineGO.transform.localPosition = new Vector2(posX, posY);
            lineGO.GetComponent<RectTransform>().sizeDelta = new Vector2(hintColW, linePx);
        }

        //ブロックの横線
        _hintAndBlockAreaTotalW = hintColBGArr[hintColBGArr.Length - 1][0].transform.localPosition.x - hintRowBGArr[0][0].transform.localPosition.x + _blockW + _lineMinPx / 2;
        for (int i = 0; i < _row; i++)
        {
            int linePx = _lineMinPx;
            // Rows 0, 5, 10 and so on get the thick width, marking five-cell groups; the column
            // loop below does the same.
            if (i % 5 == 0)
            {
                linePx = _lineMaxPx;
            }
            GameObject lineGO = GenLineFunc("Row" + i);
            Vector3 hintPosV3 = _hintNumManager.GetHintNumBGArrFunc(true)[i][0].transform.localPosition;
            float posX = hintPosV3.x - _blockW / 2f + _hintAndBlockAreaTotalW / 2f;
            // Each line sits on the top edge of row i; e.g. a hint cell at y 100 with 40 px blocks
            // and a 4 px line gives y 122.
            float posY = hintPosV3.y + _blockH / 2f + linePx / 2f;
            lineGO.transform.SetParent(_parentLineRootGO.transform);
            lineGO.transform.localScale = Vector3.one;
            lineGO.transform.localPosition = new Vector2(posX, posY);
            lineGO.GetComponent<RectTransform>().sizeDelta = new Vector2(_hintAndBlockAreaTotalW, linePx);
        }

        //ブロックの縦線
        _hintAndBlockAreaTotalH = hintColBGArr[0][hintColBGArr[0].Length - 1].transform.localPosition.y - hintRowBGArr[hintRowBGArr.Length - 1][0].transform.localPosition.y + _blockH;
        for (int i = 0; i < _col; i++)
        {
            int linePx = _lineMinPx;
            if (i % 5 == 0)
            {
                linePx = _lineMaxPx;
            }
            GameObject lineGO = GenLineFunc("Col" + i);
            Vector3 hintPosV3 = _hintNumManager.GetHintNumBGArrFunc(false)[i][0].transform.localPosition;
            // Lines sit on the left edge of column i, and the thin half-width is added back, so
            // thin lines center on the edge while thick ones reach further left; e.g. center x
            // 200, 40 px block, 7 and 4 px widths give 200 - 20 - 3.5 + 2 = 178.5.
            float posX = hintPosV3.x - _blockW / 2f - linePx / 2f + _lineMinPx / 2f;
            // Every vertical line shares the midpoint of the combined hint-and-board height.
            float posY = GetHintAndBlockCenterFunc();
            lineGO.transform.SetParent(_parentLineRootGO.transform);
            lineGO.transform.localScale = Vector3.one;
            lineGO.transform.localPosition = new Vector2(posX, posY);
            lineGO.GetComponent<RectTransform>().sizeDelta = new Vector2(linePx, _hintAndBlockAreaTotalH);
        }
    }

    /// <summary>
    /// Makes an empty named object under the line root with an Image using the 2 px sprite and a
    /// fixed opaque color; callers set its position and size.
    /// </summary>
    private GameObject GenLineFunc(string str)
    {
        GameObject lineGO = new GameObject("line" + str);
        lineGO.transform.SetParent(_parentLineRootGO.transform);
        lineGO.transform.localScale = Vector2.one;
        Image image = lineGO.AddComponent<Image>();
        image.sprite = _spriteLine2px;
        image.color = new Color(0.5803922f, 0.62352943f, 0.7764706f, 1f);
        return lineGO;
    }

    public int GetLineMinPxFunc()
    {
        return _lineMinPx;
    }

    public int GetLineMaxPxFunc()
    {
        return _lineMaxPx;
    }

    public Vector2 GetHintAndBlockAreaV2Func()
    {
        return new Vector2(_hintAndBlockAreaTotalW, _hintAndBlockAreaTotalH);
    }

    /// <summary>
    /// Midpoint between the topmost column-hint edge and the last row's bottom edge, each half a
    /// block beyond the cell centers; needs InitFunc to have set _hintNumManager and _blockH.
    /// </summary>
    public float GetHintAndBlockCenterFunc()
    {
        GameObject[][] hintRowBGArr = _hintNumManager.GetHintNumBGArrFunc(true);
        GameObject[][] hintColBGArr = _hintNumManager.GetHintNumBGArrFunc(false);
        Vector3 topPosV3 = hintColBGArr[0][hintColBGArr[0].Length - 1].transform.localPosition;
        Vector3 bottomPosV3 = hintRowBGArr[hintRowBGArr.Length - 1][0].transform.localPosition;
        float top = topPosV3.y + _blockH / 2f;
        float bottom = bottomPosV3.y - _blockH / 2f;
        return (top - bottom) / 2f + bottom;
    }
}
