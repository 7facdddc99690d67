/*
 * On click, opens the stamina purchase dialog only when none is already open and the
 * StaminaManager reports fewer than five stamina; nothing happens if the StaminaManager object is
 * absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnShowDialogAddStaminaFromCoin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(()=>
        {
            Debug.Log( "BtnShowDialogAddStaminaFromCoin" );

            GameObject go = GameObject.Find("CanvasDialogPurchaseStamina");
            if( !go )
            {
                //スタミナが足りていない人のみ購入ダイアログを表示させる
                GameObject staminaManagerGO = GameObject.Find("StaminaManager");
                if( staminaManagerGO )
                {
                    StaminaManager staminaManager = staminaManagerGO.GetComponent<StaminaManager>();
                    int staminaNum = staminaManager.GetStaminaNumFunc();

                    // For example, a count of 5 or more returns here, while 4 goes on to build the
                    // dialog.
                    if( staminaNum >= 5 )
                    {
                        //スタミナ5以上なら購入しない
                        return;
                    }

                    //スタミナ購入ダイアログ作成
                    go = Instantiate( Resources.Load<GameObject>( "Common/CanvasDialogPurchaseStamina" ) );
                    // Naming the instance lets the lookup above find it, so a click while it is
                    // open does nothing.
                    go.name = "CanvasDialogPurchaseStamina";
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.SetActive( true );
                }
            }
        } );
    }
}
