/*
 * Starts AppC setup at Start; IsPurchaseInited stays false until FinishedSetupAppC reports
 * success.
 */
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
	// AppCの初期化が終わったか
	public bool IsPurchaseInited;

	void Start()
	{
		AppC.Setup(this);
	}

	/// <summary>
	/// AppC初期化完了（SendMessageで呼ばれる）
	/// </summary>
	public void FinishedSetupAppC(bool isSucceed)
	{
		IsPurchaseInited = isSucceed;
	}

	public string GetInquiryKey()
	{
		return AppC.GetInquiryKey();
	}
}
