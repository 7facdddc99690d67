/*
 * Shows an interstitial ad through AdStub whenever its public method is called.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
	/// <summary>
	/// インタースティシャル広告を表示
	/// </summary>
	public void ShowInsteAdFunc()
	{
		AdStub.ShowInterstitial();
	}
}
