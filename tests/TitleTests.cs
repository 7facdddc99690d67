// Title scene: continue question, clear status, gyro, level buttons.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class TitleTests
{
	[Fact]
	public void ContinueQuestionAndStartSpendsStamina()
	{
		Start("Title");
		// On a new save folder, the first question is chosen. Once it is cleared, the next one is
		// chosen.
		Assert.Equal(10001, StatusManager.SelectQuestion);
		var data = Kept<DataManager>();
		data.SetSaveClearQuestionIsClearFunc(true, "10001");
		Run("load Title");
		Assert.Equal(10002, StatusManager.SelectQuestion);

		data.SetLastSelectStageLevelFunc(3);
		// A saved 15x15 state for 30001 makes the title continue that question by name and show
		// the saved picture.
		ES2.Save(new Texture2D(15, 15), "GameData/QuestionState/Q30001/SaveBlockStateImage_Q30001.png");
		data.SetStaminaCntNumFunc(1);
		Run("load Title");
		Assert.Equal(30001, StatusManager.SelectQuestion);
		Assert.Equal("stripes", StatusManager.SelectQuestionName);
		Assert.Equal(15, Get<Image>("imageLastPlayQuestion").sprite.texture.width);
		Assert.False(Get<Image>("btnStart").enabled);
		Run("click btnStart");
		Assert.Equal(0, data.GetStaminaCntNumFunc());
		Assert.Equal("Game", SceneManager.GetActiveScene().name);

		// Stamina is 0 after the start, so the next start opens the purchase dialog.
		Run("load Title");
		Run("click btnStart");
		Assert.NotNull(Find("CanvasDialogPurchaseStamina"));
		Assert.Equal("Title", SceneManager.GetActiveScene().name);

		// Panel 3 of big-mode picture 2, one paint (cell 0) short: cleared as its own number.
		data.SetIsUnlockPanelInBigmodeQFunc(new[] { false, false, true, false }, "id99002");
		data.SetLastSelectStageLevelFunc(5);
		// With levels 1-4 cleared and picture 1 locked, the scan finds it on picture 2.
		foreach (var id in new[] { "10002", "20001", "30001", "40001" }) data.SetSaveClearQuestionIsClearFunc(true, id);
		Run("load Title");
		// The picture number "99002" followed by the panel number "3".
		Assert.Equal(990023, StatusManager.SelectQuestion);
		data.SetLastSelectBigmodeNumFunc(1);
		data.SetLastSelectBigmodeQNumFunc(3);
		data.SetLastSelectQuestionEveryLvFunc(3, 5);
		// Index i reads as row i/10 and column i%10. Panel 3's answer is (x+y+3)%3==0, which
		// equals (x+y)%3==0. So this array matches the answer everywhere except cell 0, and one
		// paint completes it.
		ES2.Save(string.Join(",", Enumerable.Range(0, 100).Select(i => i > 0 && (i / 10 + i % 10) % 3 == 0 ? 1 : 0)),
			"GameData/QuestionState/Q990023/SaveBlockStateArr_Q990023.es");
		Run("load Title");
		Assert.Equal(990023, StatusManager.SelectQuestion);
		Run("click btnStart");
		Until(() => GameObject.Find("BlockManager")?.GetComponent<BlockManager>().IsInited == true);
		Run("click btnPaint");
		Wait(7);
		Assert.Equal("No.3", Text("GameClearRootGO/AnimeRootGO/textQName"));
	}

	[Fact]
	public void ClearStatusCountsUp()
	{
		Start("Title");
		Kept<DataManager>().SetSaveClearQuestionIsClearFunc(true, "10002");
		Run("load Title");
		Wait(1);
		// Read one second in, while the count-up is still running. By second four it has reached
		// 50%, which is one of the two level-1 questions.
		int mid = int.Parse(Text("textLv1").TrimEnd('%'));
		Wait(3);
		Assert.InRange(mid, 1, 49);
		Assert.Equal("50%", Text("textLv1"));
		Assert.Equal(0.5f, Get<LiquidVolumeFX.LiquidVolume>("liquidLv1").level, 3);
		Assert.Equal("0%", Text("textLv2"));
	}

	[Fact]
	public void GyroTurnsLiquid()
	{
		Start("Title");
		var liquid = Find("imageLiquid").transform;
		// Upright, then rolled 30 degrees about the screen's normal.
		Run("gyro 0.707107 0 0 0.707107");
		Assert.Equal(90f, liquid.localEulerAngles.z, 1);
		Run("gyro 0.683013 -0.183013 0.183013 0.683013");
		// The liquid's z angle goes from 90 to 60 when the device rolls 30 degrees.
		Assert.Equal(60f, liquid.localEulerAngles.z, 1);
	}

	[Fact]
	public void LevelButtonOpensStageSelect()
	{
		Start("Title");
		Run("click btnPlayLv2");
		Wait(1);
		Assert.Equal("SelectStage", SceneManager.GetActiveScene().name);
		// The level button carries its level into StatusManager, and the list starts at No.001.
		Assert.Equal(2, StatusManager.SelectLevel);
		Assert.Equal("No.001", Text("content/btnQuestion(Clone)/textQNum"));
	}
}
