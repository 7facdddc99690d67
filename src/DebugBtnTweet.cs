/*
 * Debug button that posts a test message through the scene's TwitterManager when clicked.
 * Depending on _isTextOnly it sends text alone, or text plus a 640×640 image built from a copy of
 * a bundled sprite's texture. The coroutine runs on TwitterManager, not on this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugBtnTweet : MonoBehaviour {
	[SerializeField]
	private bool _isTextOnly;

	public DebugBtnTweet() {
	}

	void Start() {
		this.GetComponent<Button>().onClick.AddListener(() => {
			// Looked up by name on every click, so a missing TwitterManager object throws here.
			TwitterManager twitterManager = GameObject.Find("TwitterManager").GetComponent<TwitterManager>();
			if(_isTextOnly) {
				Debug.Log("DebugBtnTweet text only.");
				twitterManager.StartCoroutine(twitterManager.TweetFunc("test textonly", "#ロジック2018 https://app.example/", null));
			} else {
				Debug.Log("DebugBtnTweet text and texture.");
				// Instantiate copies the sprite's texture so the filter and resize changes below
				// don't touch the loaded asset.
				Texture2D originTexture = Instantiate(Resources.Load<Sprite>("dailyBonus/sprite/iconInk1").texture);
				Debug.Log("texture : " + originTexture);
				originTexture.filterMode = FilterMode.Point;
				TextureScale.Point(originTexture, 640, 640);
				originTexture.Apply();

				// A fresh texture of the same size and format receives the resized pixels; the mip
				// flag is set when the source has more than one mip level.
				Texture2D savedTexture = new Texture2D(originTexture.width, originTexture.height, originTexture.format, originTexture.mipmapCount > 1);
				savedTexture.LoadRawTextureData(originTexture.GetRawTextureData());
				twitterManager.StartCoroutine(twitterManager.TweetFunc("test msg and texture.", "#ロジック2018 https://app.example/", savedTexture));
			}
		});
	}
}
