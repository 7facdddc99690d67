/*
 * Holds one puzzle cell's state and shows it: a BlockManager type (blank, paint, cross or their
 * locked hint forms), a matching status number, and a sprite on the cell's Image.
 * SetBlockStatusFunc is the entry point for changes. It maps the requested type to a sprite and
 * status number, promotes paint or cross to their locked forms when called as a hint, and then
 * asks BlockManager to judge whether the puzzle is cleared. InitFunc must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockClass : MonoBehaviour
{
    public BlockManager.BlockType BlockType;
    public BlockManager.BlockType OldBlockType;
    public int BlockNum;

    // BlockManager
    private BlockManager _blockManager;
    /// <summary>
    /// 0 blank, 1 paint, 2 cross, 91 locked paint, 92 locked cross; BlockHistoryManager treats 90
    /// or more as locked and leaves those cells alone.
    /// </summary>
    private int _statusNum;

    private Image _image;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must run before any state change, since changes read sprites from this BlockManager and
    /// write to this Image.
    /// </summary>
    public void InitFunc(BlockManager blockManager)
    {
        _blockManager = blockManager;
        _image = GetComponent<Image>();
    }

    /// <summary>
    /// ブロックを色塗り、×、空白のいずれか
    /// </summary>
    /// <param name="blockType"></param>
    /// <param name="isHint"></param>
    public void SetBlockStatusFunc(BlockManager.BlockType blockType, bool isHint = false)
    {
        // blockTypeがPAINT_LOCK、CROSS_LOCKならば処理終了
        if (blockType == BlockManager.BlockType.PAINT_LOCK)
        {
            return;
        }
        if (blockType == BlockManager.BlockType.CROSS_LOCK)
        {
            return;
        }

        // Set before the branches; the hint branches below overwrite it with the locked type.
        BlockType = blockType;

        if (blockType == BlockManager.BlockType.WHITE)
        {
            //未塗り
            _image.sprite = _blockManager.SpriteBlockErase;

            _statusNum = 0;
        }
        else if (blockType == BlockManager.BlockType.PAINT)
        {
            if (isHint)
            {
                //！ヒントの場合は塗りロック状態
                _image.sprite = _blockManager.SpriteBlockPaintLock;
                BlockType = BlockManager.BlockType.PAINT_LOCK;
                _statusNum = 91;
            }
            else
            {
                //通常、塗り状態
                _image.sprite = _blockManager.SpriteBlockPaint;

                _statusNum = 1;
            }
        }
        else if (blockType == BlockManager.BlockType.CROSS)
        {
            if (isHint)
            {
                //！ヒントの場合は✕ロック状態
                _image.sprite = _blockManager.SpriteBlockCrossLock;
                BlockType = BlockManager.BlockType.CROSS_LOCK;
                _statusNum = 92;
            }
            else
            {
                //通常、×状態
                _image.sprite = _blockManager.SpriteBlockCross;

                _statusNum = 2;
            }
        }

        // Runs after every accepted change, an erase to WHITE included, so clear detection sees
        // each update; locked arguments returned earlier and skip it.
        _blockManager.JudgeClearFunc();
    }

    public int GetStatusNumFunc()
    {
        return _statusNum;
    }

    /// <summary>
    /// Unlike SetBlockStatusFunc with WHITE, this blanks the cell without asking BlockManager to
    /// judge clearing.
    /// </summary>
    public void ResetFunc()
    {
        _statusNum = 0;
        BlockType = BlockManager.BlockType.WHITE;
        _image.sprite = _blockManager.SpriteBlockErase;
    }
}
