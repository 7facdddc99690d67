/*
 * Drives an item-store demo screen. Start looks up each UI element by object name, then calls
 * AppC.Setup with this component. FinishedSetupAppC fills the labels when passed true. The button
 * handlers add to or set the count for the consumable id and then refresh the counts. The confirm
 * canvas is shown or hidden by toggling its Canvas component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Itemstore : MonoBehaviour {

    const string _CONSUMABLE_ID = "logic2017coin";
    const string _NONCONSUMABLE_ID = "";

    private InputField setItemCountInputField;
    private Text initResultText;
    private Text consumableGroupNameText;
    private Text consumableItemCountText;
    private Text nonConsumableGroupNameText;
    private Text nonConsumableItemCountText;
    private Text customParameterText;
    private Text inquiryKeyText;

	// Use this for initialization
	void Start () {
        // GameObject.Find returns null when no active object has that name, so each name here must
        // match a scene object or the GetComponent call throws.
        setItemCountInputField = GameObject.Find("SetItemCountInputField").GetComponent<InputField>();
        initResultText = GameObject.Find("InitResultText").GetComponent<Text>();
        consumableGroupNameText = GameObject.Find("ConsumableGroupNameText").GetComponent<Text>();
        consumableItemCountText = GameObject.Find("ConsumableItemCountText").GetComponent<Text>();
        nonConsumableGroupNameText = GameObject.Find("NonConsumableGroupNameText").GetComponent<Text>();
        nonConsumableItemCountText = GameObject.Find("NonConsumableItemCountText").GetComponent<Text>();
        customParameterText = GameObject.Find("CustomParameterText").GetComponent<Text>();
        inquiryKeyText = GameObject.Find("InquiryKeyText").GetComponent<Text>();
        // Setup comes after every Text field is assigned, so later handlers such as
        // FinishedSetupAppC can write to them.
        AppC.Setup(this);
	}

    // Confirmを表示する
    public void ShowConfirmButton()
    {
        GameObject.Find("ConfirmCanvas").GetComponent<Canvas>().enabled = true;
    }

    // Confirmを非表示にする
    public void HideConfirmButton()
    {
        Debug.Log("HideConfirmButton-------------");
        // Counts are refreshed before the confirm canvas is hidden, so the labels are current once
        // it closes.
        ReloadItemCount();
        GameObject.Find("ConfirmCanvas").GetComponent<Canvas>().enabled = false;
    }

    public void FinishedSetupAppC( bool b )
    {
        // On false only this label changes; the group names, counts and inquiry key keep whatever
        // text they had.
        initResultText.text = b ? "成功" : "失敗";
        if (b)
        {
            consumableGroupNameText.text = GetGroupName(_CONSUMABLE_ID);
            // The empty id is the one the non-consumable labels are queried with, here and in
            // ReloadItemCount.
            nonConsumableGroupNameText.text = GetGroupName(string.Empty);
            ReloadItemCount();
            inquiryKeyText.text = AppC.GetInquiryKey();
        }
    }

    public void PushParameter( string str )
    {
        // Null or empty input leaves the previously shown parameter in place.
        if (!string.IsNullOrEmpty(str))
        {
            customParameterText.text = str;
        }

    }

    /// <summary>
    /// テキストの更新
    /// </summary>
    private void ReloadItemCount()
    {
        int consumableCount = AppC.ItemStore.GetItemCount(_CONSUMABLE_ID);
        // Concatenating with string.Empty turns the int into its decimal text, so a count of 3
        // shows "3".
        consumableItemCountText.text = string.Empty + consumableCount;
        int nonConsumableCount = AppC.ItemStore.GetItemCount(string.Empty);
        // Any non-zero count shows the purchased text, so 1 and 5 display the same.
        nonConsumableItemCountText.text = nonConsumableCount == 0 ? "未購入" : "購入済み";
    }

    /// <summary>
    /// 指定数量を加算する
    /// </summary>
    public void AddItemCountButton(int count)
    {
        AppC.ItemStore.AddItemCount(_CONSUMABLE_ID, count);
        ReloadItemCount();
    }

    /// <summary>
    /// 入力数量で初期化する
    /// </summary>
    public void SetItemCountButton()
    {
        int count;
        // Text that isn't a valid int, such as "abc" or an empty field, stores nothing, but the
        // labels still reload below.
        if( int.TryParse(setItemCountInputField.text, out count ) )
        {
            AppC.ItemStore.SetItemCount(_CONSUMABLE_ID, count);
        }

        ReloadItemCount();
    }

    /// <summary>
    /// アイテムグループ名を返す
    /// </summary>
    public string GetGroupName( string s )
    {
        return AppC.ItemStore.GetGroupName(s);
    }
	
    /// <summary>
    /// アイテムストア
    /// </summary>
    public void OpenItemstore()
    {
        Debug.Log("OpenItemstore-------------");
        AppC.ItemStore.OpenItemStoreView();
    }

}
