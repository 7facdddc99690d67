/*
 * Link that opens the explanation dialog for collected panels: on a tap it instantiates the dialog
 * prefab from Resources, shows it and calls its InitFunc, unless an object with that exact name is
 * already in the scene; each enable pops the link in from zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 回収パネル説明画面を表示するリンク
/// </summary>
public class BtnGetPanelExplain : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => {

            //解説パネルが存在しない場合
            if (!GameObject.Find("DialogGetGachaPanelExplain"))
            {
                GameObject dialogGO = Instantiate(Resources.Load<GameObject>("Common/DialogGetGachaPanelExplain").gameObject);
                dialogGO.SetActive(true);
                dialogGO.GetComponent<DialogGetGachaPanelExplain>().InitFunc();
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
