/*
 * Animates the gacha dialog: it grows from zero when enabled, and shrinks and deactivates when
 * closed.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// パネルガチャのダイアログ（ボタンはGachaManagerが設定）
/// </summary>
public class DialogGacha : MonoBehaviour
{
	void OnEnable(){
		//開いた時にアニメーションするように
		transform.DOKill();
		// Running tweens are killed first, so an unfinished close cannot deactivate the reopened
		// dialog afterwards.
		transform.localScale = Vector3.zero;
		transform.DOScale( 1f, 0.75f ).SetEase( Ease.OutBack );
	}

	/// <summary>
	/// 縮小して閉じる（結果演出の開始時、閉じるボタン）
	/// </summary>
	public void ScaleZeroAnimationFunc(){
		transform.DOKill();
		transform.DOScale( 0f, 0.5f ).SetEase( Ease.InBack ).OnComplete(() => {
			gameObject.SetActive( false );
		});
	}
}
