/*
 * Supplies the stage select screen's colour set for the selected level from a fixed table of five
 * rows of four colours; every row uses the same last colour for questions in progress.
 */
using UnityEngine;

/// <summary>
/// レベルごとのステージセレクトの色
/// </summary>
public class ColorManager : MonoBehaviour
{
	// レベルごとに 0:ヘッダーと戻るボタン 1:背景 2:クリア済みの問題 3:プレイ途中の問題
	private static readonly Color[][] _stageSelectColorArrArr = {
		new Color[] { new Color(0.30f, 0.69f, 0.31f), new Color(0.91f, 0.96f, 0.91f), new Color(0.65f, 0.84f, 0.65f), new Color(1.00f, 0.95f, 0.46f) },
		new Color[] { new Color(0.13f, 0.59f, 0.95f), new Color(0.89f, 0.95f, 0.99f), new Color(0.56f, 0.79f, 0.98f), new Color(1.00f, 0.95f, 0.46f) },
		new Color[] { new Color(0.61f, 0.15f, 0.69f), new Color(0.95f, 0.90f, 0.96f), new Color(0.81f, 0.58f, 0.85f), new Color(1.00f, 0.95f, 0.46f) },
		new Color[] { new Color(0.96f, 0.26f, 0.21f), new Color(1.00f, 0.92f, 0.93f), new Color(0.94f, 0.60f, 0.60f), new Color(1.00f, 0.95f, 0.46f) },
		new Color[] { new Color(1.00f, 0.63f, 0.00f), new Color(1.00f, 0.97f, 0.88f), new Color(1.00f, 0.88f, 0.51f), new Color(1.00f, 0.95f, 0.46f) },
	};

	/// <summary>
	/// 選択中のレベルの4色
	/// </summary>
	public Color[] GetStageSelectColorArrFunc()
	{
		// SelectLevel must be 1 to 5; for example, level 3 returns the third row.
		return _stageSelectColorArrArr[StatusManager.SelectLevel - 1];
	}
}
