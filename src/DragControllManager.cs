/*
 * Turns a press-and-drag inside a screen area into one-cell moves of the block selection, with
 * wraparound at the grid edges. Update tracks the press and measures the pointer offset from the
 * press point. Past a 20 px dead zone it picks the dominant direction. GetMovedBlockNumFunc turns
 * that direction into a neighbouring index from GameStatusManager.Col and Row, and
 * BlockManager.MoveSelectBlockFunc applies it. A drag moves once; if the button is still held
 * after 0.75 s, the move repeats every 0.15 s until release.
 */
using UnityEngine;

public class DragControllManager : MonoBehaviour
{
    /// <summary>
    /// Only presses whose screen point falls inside this area's RectTransform, tested with _camera,
    /// start drag handling; other presses leave _isDragArea false, so no moves happen.
    /// </summary>
    [SerializeField] private GameObject _dragControllArea;
    [SerializeField] private Camera _camera;
    private BlockManager _blockManager;

    private bool _isDrag;
    private bool _isDragArea;
    /// <summary>
    /// When true, the next offset check past the dead zone moves the selection; it is cleared after
    /// the first move and set again once the hold exceeds _tapContinuousProcessWaitTime.
    /// </summary>
    private bool _isTapContinuousProcess;
    private float _tapContinuousProcessWaitTime;
    private float _tapContinuousProcessDeltaTime;

    private float _moveIntervalTime;
    private float _moveDeltaTime;

    /// <summary>
    /// Set only on press and not advanced after a move, so the offset is always measured from where
    /// the drag began.
    /// </summary>
    private Vector2 _tapStartV2;
    private Vector2 _tapOldV2;


    private void Start()
    {
        _blockManager = GameObject.Find("BlockManager").GetComponent<BlockManager>();

        _moveIntervalTime = 0.0f;
        _tapContinuousProcessWaitTime = 0.75f;

        _tapStartV2 = Vector2.zero;
    }


    private void Update()
    {
        if (Input.GetMouseButtonDown(0)) //?입력 처리
        {
            _isDragArea = false;
            if (RectTransformUtility.RectangleContainsScreenPoint(_dragControllArea.GetComponent<RectTransform>(), Input.mousePosition, _camera))
            {
                _tapStartV2 = Input.mousePosition;
                _isTapContinuousProcess = true;
                _tapContinuousProcessDeltaTime = 0.0f;
                // Both counters start at zero, so the first offset check runs in the same frame,
                // because any positive Time.deltaTime exceeds the zero interval.
                _moveIntervalTime = 0.0f;
                _moveDeltaTime = _moveIntervalTime;
                _isDragArea = true;
            }

            _isDrag = true;
        }

        if (Input.GetMouseButtonUp(0)) //?입력 처리
        {
            _isDrag = false;
            _isDragArea = false;
        }

        if (_isDrag && _isDragArea)
        {
            _moveDeltaTime += Time.deltaTime;
            _tapContinuousProcessDeltaTime += Time.deltaTime;


            if (_moveDeltaTime > _moveIntervalTime)
            {
                float chgX = Input.mousePosition.x - _tapStartV2.x;
                float chgY = Input.mousePosition.y - _tapStartV2.y;
                _moveDeltaTime = 0.0f;
                // Offsets of 20 px or less on both axes are ignored and leave the repeat state
                // untouched.
                if (Mathf.Abs(chgX) > 20 || Mathf.Abs(chgY) > 20)
                {
                    if (_isTapContinuousProcess)
                    {
                        // The larger axis wins, and equal magnitudes go to the vertical branch;
                        // screen y grows upward, so a positive chgY means Up.
                        if (Mathf.Abs(chgX) > Mathf.Abs(chgY))
                        {
                            if (chgX > 0)
                            {
                                int _chgNum = GetMovedBlockNumFunc("Right");
                                _blockManager.MoveSelectBlockFunc(_chgNum);
                            }
                            else
                            {
                                int _chgNum = GetMovedBlockNumFunc("Left");
                                _blockManager.MoveSelectBlockFunc(_chgNum);
                            }
                        }
                        else
                        {
                            if (chgY > 0)
                            {
                                int _chgNum = GetMovedBlockNumFunc("Up");
                                _blockManager.MoveSelectBlockFunc(_chgNum);
                            }
                            else
                            {
                                int _chgNum = GetMovedBlockNumFunc("Down");
                                _blockManager.MoveSelectBlockFunc(_chgNum);
                            }
                        }
                    }
                    // Example: press, then drag 30 px right by 0.1 s, and one Right move happens
                    // before the flag clears. No further moves follow while the hold is under 0.75
                    // s. The first check after 0.75 s does not move, but it sets the flag and a
                    // 0.15 s interval, so moves then repeat every 0.15 s while the pointer stays
                    // beyond the dead zone.
                    if (_tapContinuousProcessDeltaTime > _tapContinuousProcessWaitTime)
                    {
                        _isTapContinuousProcess = true;
                        _moveIntervalTime = 0.15f;
                    }
                    else
                    {
                        _isTapContinuousProcess = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the index next to the selection in a row-major grid of Col columns and Row rows,
    /// wrapping at the edges. With Col=5 and Row=4, Up from 2 gives 17, Down from 17 gives 2, Left
    /// from 10 gives 14 and Right from 14 gives 10. Any other aimStr returns the current index.
    /// </summary>
    private int GetMovedBlockNumFunc(string aimStr)
    {
        int _blockNum = _blockManager.SelectBlockNum;

        if (aimStr == "Up")
        {
            if (_blockManager.SelectBlockNum >= GameStatusManager.Col)
            {
                _blockNum -= GameStatusManager.Col;
            }
            else
            {
                _blockNum += GameStatusManager.Col * (GameStatusManager.Row - 1);
            }
        }
        else if (aimStr == "Down")
        {
            if (_blockManager.SelectBlockNum < GameStatusManager.Col * GameStatusManager.Row - GameStatusManager.Col)
            {
                _blockNum += GameStatusManager.Col;
            }
            else
            {
                _blockNum = _blockNum % GameStatusManager.Col;
            }
        }
        else if (aimStr == "Left")
        {
            if (_blockManager.SelectBlockNum % GameStatusManager.Col == 0)
            {
                _blockNum += GameStatusManager.Col - 1;
            }
            else
            {
                _blockNum--;
            }
        }
        else if (aimStr == "Right")
        {
            if (_blockManager.SelectBlockNum % GameStatusManager.Col == GameStatusManager.Col - 1)
            {
                _blockNum -= GameStatusManager.Col - 1;
            }
            else
            {
                _blockNum++;
            }
        }

        return _blockNum;
    }
}
