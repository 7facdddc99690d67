/*
 * An iterator, so nothing happens unless a caller runs it with StartCoroutine. message and
 * tagAndUrl are joined by a newline.
 */
using System.Collections;
using UnityEngine;

public class TwitterManager : MonoBehaviour
{
	/// <summary>
	/// ツイート。画像がnullならテキストのみ
	/// </summary>
	public IEnumerator TweetFunc(string message, string tagAndUrl, Texture2D texture)
	{
		// 1フレーム待ってから共有画面へ渡す
		yield return null;

		UM_ShareUtility.TwitterShare(message + "\n" + tagAndUrl, texture);
	}
}
