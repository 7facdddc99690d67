/*
 * Page-turn button for the big-mode stage list: on a tap while CanTap is true it asks
 * SelectStageManager to move to the next or previous page, chosen by _isNext, and each time it is
 * enabled it grows from zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ビックモードページを操作するボタン
/// </summary>
public class BtnChangeBigmodePage : MonoBehaviour
{
    [SerializeField]
    private bool _isNext;

    private SelectStageManager _selectStageManager;

    /// <summary>
    /// While false, taps are ignored.
    /// </summary>
    public bool CanTap;

    void Start ()
    {
        _selectStageManager = GameObject.Find("SelectStageManager").GetComponent<SelectStageManager>();

        GetComponent<Button>().onClick.AddListener(() => {
            if (CanTap)
            {
                _selectStageManager.UpdateBigmodePageFunc(_isNext);
            }
        });
    }

    void OnEnable()
    {
        //開いた時にアニメーションするように
        transform.localScale = Vector3.zero;
        transform.DOScale(1.0f, 0.65f).SetEase(Ease.InOutCirc);
    }
}
