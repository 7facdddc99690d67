/*
 * Shows the purchase system's inquiry key in a label, then makes this button open the device's
 * mail client with a prefilled support message. A coroutine started in Start polls once per frame
 * until a "PurchaseManager" object exists and reports IsPurchaseInited. Only after that does it
 * write the key and attach the click handler, so the button does nothing before then. On click, a
 * message form is followed by the inquiry key, app version and SystemInfo hardware details, and
 * the text is sent as a mailto URL.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class BtnInquiry : MonoBehaviour
{
	[SerializeField] private Text _textInquiryID;
	private PurchaseManager _purchaseManager;

	private void Start()
	{
		StartCoroutine(InitFunc());
	}
	private IEnumerator InitFunc()
	{
		// Cleared first so the label shows nothing while the wait below runs.
		_textInquiryID.text = string.Empty;

		GameObject purchaseManagerGO = GameObject.Find("PurchaseManager");
		// GameObject.Find returns null until an object with that name exists. The loop retries
		// once per frame with no time limit.
		while (!purchaseManagerGO)
		{
			yield return null;
			purchaseManagerGO = GameObject.Find("PurchaseManager");
		}
		_purchaseManager = purchaseManagerGO.GetComponent<PurchaseManager>();
		while (!_purchaseManager.IsPurchaseInited)
		{
			yield return null;
		}

		_textInquiryID.text = "お問い合わせID : " + _purchaseManager.GetInquiryKey();

		// The handler is registered only after initialization, and once per run of this coroutine.
		this.GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log("BtnInquiry");
			string kaigyo = "\n";

			string TextBody = "◆不具合報告の方は以下を記入してください。" + kaigyo;
			TextBody += "1.不具合の内容" + kaigyo;
			TextBody += kaigyo;
			TextBody += "2.不具合が起きた手順" + kaigyo;
			TextBody += kaigyo;

			TextBody += "◆その他のお問い合わせの方は問い合わせ内容をお書きください。" + kaigyo;
			TextBody += kaigyo;
			TextBody += kaigyo;
			TextBody += kaigyo;
			TextBody += kaigyo;

			TextBody += "※ご返信までにはお時間をいただく場合がございます。" + kaigyo;
			TextBody += "※全てのお問い合わせへのご返信をお約束するものではございません。" + kaigyo;
			TextBody += "あらかじめご了承いただけますようお願いいたします。" + kaigyo;
			TextBody += kaigyo;
			TextBody += "※メモリ情報やアプリの情報を送信します。" + kaigyo;
			TextBody += "ここより下の自動で挿入された情報は削除しないでください。" + kaigyo;

			TextBody += kaigyo + " お問い合わせID : " + _purchaseManager.GetInquiryKey();
			TextBody += kaigyo + " Application.version : " + Application.version;

			TextBody += kaigyo + " deviceModel : " + SystemInfo.deviceModel;
			TextBody += kaigyo + " deviceType : " + SystemInfo.deviceType;

			TextBody += kaigyo + " graphicsDeviceName : " + SystemInfo.graphicsDeviceName;

			TextBody += kaigyo + " graphicsDeviceType : " + SystemInfo.graphicsDeviceType;
			TextBody += kaigyo + " graphicsDeviceVendor : " + SystemInfo.graphicsDeviceVendor;
			TextBody += kaigyo + " graphicsDeviceVersion : " + SystemInfo.graphicsDeviceVersion;


			TextBody += kaigyo + " graphicsMemorySize : " + SystemInfo.graphicsMemorySize;
			TextBody += kaigyo + " graphicsShaderLevel : " + SystemInfo.graphicsShaderLevel;
			TextBody += kaigyo + " maxTextureSize : " + SystemInfo.maxTextureSize;
			TextBody += kaigyo + " operatingSystem : " + SystemInfo.operatingSystem;
			TextBody += kaigyo + " systemMemorySize : " + SystemInfo.systemMemorySize;
			TextBody += kaigyo + " usesReversedZBuffer : " + SystemInfo.usesReversedZBuffer;

			string TextSubject = "【お問い合わせ】ロジック2018";

			// EscapeDataString percent-encodes newlines, spaces, non-ASCII text and characters
			// such as '&'. Body and subject then stay whole as values of the mailto query instead
			// of splitting into extra parameters.
			TextBody = Uri.EscapeDataString(TextBody);
			TextSubject = Uri.EscapeDataString(TextSubject);

			Application.OpenURL("mailto:support@inquiry.example?subject=" + TextSubject + "&body=" + TextBody);
		});
	}

	private void OnDisable()
	{
		// Stops the polling loop when disabled mid-wait. Start does not run again on re-enable, so
		// in that case the label stays empty and no click handler is added.
		StopAllCoroutines();
	}
}
