// SelectStage scene: question list, choosing, big mode, gacha, after clears.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class SelectStageTests
{
	/// <summary>
	/// Calls GameObject.Find on every access, so it resolves the DataManager that is live after a
	/// Reload or Restart.
	/// </summary>
	static DataManager Data => Kept<DataManager>();

	// Loads SelectStage again (after the test's saves) and lets the list build.
	static void Reload(float seconds = 2)
	{
		// Only reloads the scene; the engine and game statics stay as they are, so anything the
		// test has saved carries into the rebuilt list.
		Run("load SelectStage");
		Wait(seconds);
	}

	[Fact]
	public void QuestionListShowsStates()
	{
		Start("SelectStage");
		// Marks question 10001 cleared with a best time of 65 seconds and its target-time bonus
		// won. The list should read 01:05 for that time.
		Data.SetSaveClearQuestionIsClearFunc(true, "10001");
		Data.SetSaveClearQuestionBestTimeFunc(65, "10001");
		Data.SetIsAcquiredTargetTimeClearBonusQuestionFunc(true, "10001");
		// A 7x7 saved block-state picture for 10002, which is not cleared, so its row should show
		// "???", the resume label and this 7-wide picture.
		ES2.Save(new Texture2D(7, 7), "GameData/QuestionState/Q10002/SaveBlockStateImage_Q10002.png");
		Reload();
		Assert.Equal("No.001", Text("content/btnQuestion(Clone)[0]/textQNum"));
		Assert.Equal("heart", Text("content/btnQuestion(Clone)[0]/textName"));
		Assert.Equal("クリア01:05", Text("content/btnQuestion(Clone)[0]/textClearTime"));
		Assert.Equal("targetTimeClearBonus", Get<Image>("content/btnQuestion(Clone)[0]/imageTargetTimeClearBonus").sprite.name);
		// A cleared row shows the 5x5 content picture of id10001.
		Assert.Equal(5, Get<Image>("content/btnQuestion(Clone)[0]/rootGO/imageQ").sprite.texture.width);
		Assert.Equal("???", Text("content/btnQuestion(Clone)[1]/textName"));
		Assert.Equal("再開", Text("content/btnQuestion(Clone)[1]/textClearTime"));
		Assert.Equal(7, Get<Image>("content/btnQuestion(Clone)[1]/rootGO/imageQ").sprite.texture.width);
		// One of the two level-1 questions is cleared.
		Assert.Equal("クリア状況z1/2z問", Text("textClearState"));
		// Kept so the test can check that switching level changes the background colour.
		var bg = Get<Image>("imageBG").color;

		Run("click btnLevel2");
		Wait(1);
		Assert.NotNull(Find("content/btnQuestion(Clone)[0]"));
		Assert.Null(Find("content/btnQuestion(Clone)[1]"));
		// Without an index, Find matches the first clone: the only question on level 2.
		Assert.NotNull(Find("content/btnQuestion(Clone)/imageStar2"));
		Assert.Equal("クリア状況z0/1z問", Text("textClearState"));
		Assert.NotEqual(bg, Get<Image>("imageBG").color);
		// The level button also saves the chosen level.
		Assert.Equal(2, Data.GetLastSelectStageLevelFunc());
	}

	[Fact]
	public void QuestionButtonStartsGame()
	{
		Start("SelectStage");
		Data.SetStaminaCntNumFunc(1);
		Run("click btnLevel3");
		Wait(1);
		Run("click btnQuestion(Clone)");
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		// Level 3's only question, id30001, is selected as the number 30001.
		Assert.Equal(30001, StatusManager.SelectQuestion);
		Assert.Equal(0, Data.GetStaminaCntNumFunc());
		// The level's last selected question is stored as 1, its position in the list.
		Assert.Equal(1, Data.GetLastSelectQuestionEveryLvFunc(3));

		// Stamina is now 0, so the same click opens the purchase dialog and the scene stays put.
		Reload();
		Run("click btnQuestion(Clone)");
		Assert.NotNull(Find("CanvasDialogPurchaseStamina"));
		Assert.Equal("SelectStage", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void BigModePanelsAndPages()
	{
		Start("SelectStage");
		var unlock = new bool[64];
		unlock[0] = unlock[1] = true;
		Data.SetIsUnlockPanelInBigmodeQFunc(unlock, "id99001");
		Data.SetSaveClearQuestionIsClearFunc(true, "99001_2");
		Data.SetLastSelectStageLevelFunc(5);
		Reload();
		// An unlocked panel that is not cleared becomes a playable numbered button. The cleared
		// panel 2 gets no button, and the locked panel 3 shows the lock sprite.
		Assert.Equal("1", Text("btnGOid99001_1/panelNumGO"));
		Assert.NotNull(Find("btnGOid99001_1").GetComponent<BtnQuestion>());
		Assert.Null(Find("btnGOid99001_2"));
		Assert.Equal("imageLock", Get<Image>("btnGOid99001_3").sprite.name);
		// This is the 80-wide _bw picture that Content writes for each big-mode picture.
		Assert.Equal(80, Get<Image>("btnRootBigmodeGO/imageBigmodeBW").sprite.texture.width);
		Assert.Null(Find("btnGetPanelExplain"));
		Assert.Null(Find("btnBackBigmode"));
		Assert.Equal("クリア状況z1/64z問", Text("textClearState"));

		// All four panels of the second picture are cleared first, so turning to it shows the
		// completion display.
		for (int k = 1; k <= 4; k++) Data.SetSaveClearQuestionIsClearFunc(true, "99002_" + k);
		Run("click btnNextBigmode");
		Wait(1);
		// Page indexes start at 0, and the second of the two pictures is the last page, so it has
		// no next button.
		Assert.Equal(1, Data.GetLastSelectBigmodeNumFunc());
		Assert.Null(Find("btnNextBigmode"));
		Assert.NotNull(Find("BigmodeComplete"));
		Assert.NotNull(Find("btnTwitter"));
		Wait(7);
		// The test expects a total of 50 diamonds once the completion display has run.
		Assert.Equal(50, Kept<DiaManager>().GetTotalDiaNumFunc());
		Assert.NotNull(Find("BigmodeComplete/btnClose"));

		Run("click btnBackBigmode");
		Wait(1);
		Assert.Equal(0, Data.GetLastSelectBigmodeNumFunc());
		Assert.NotNull(Find("btnGOid99001_1"));
	}

	[Fact]
	public void GachaUnlocksPanelAndPlays()
	{
		Start("SelectStage");
		Data.SetLastSelectStageLevelFunc(5);
		Kept<DiaManager>().AddDiaFunc(10);
		Reload();
		Run("click btnGetPanelExplain");
		Run("click DialogGetGachaPanelExplain/btnPlay");
		Assert.Null(Find("DialogGetGachaPanelExplain"));
		Assert.Contains("所持ダイヤ：10", Text("DialogGacha/textDiaNum"));
		Run("click DialogGacha/btnGacha");
		Assert.Equal(0, Kept<DiaManager>().GetTotalDiaNumFunc());
		var unlock = Data.GetIsUnlockPanelInBigmodeQFunc("id99001");
		Assert.Single(unlock, u => u);
		// The panel number is one-based. For example, unlock index 4 gives panel 5.
		int panel = System.Array.IndexOf(unlock, true) + 1;
		Wait(10);
		Assert.Equal((panel).ToString(), Text("resultUnlockPanelGO/textResultPanelNum"));
		Run("click DialogGetGachaPanel/btnPlay");
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		// The id is the big-mode base with the panel number appended as digits. For example, panel
		// 5 gives 990015 and panel 12 gives 9900112.
		Assert.Equal(int.Parse("99001" + panel), StatusManager.SelectQuestion);
	}

	[Fact]
	public void ReviewDialogAndAdAfterClears()
	{
		Start("SelectStage");
		// Sets the review counter to 6 and the interstitial flag. After a reload, both the review
		// canvas and the ad log line are expected.
		Data.SetCntNumFunc("clearQcntForReview", 6);
		Kept<StatusManager>().IsGameClearShowInsteAd = true;
		Reload();
		Assert.NotNull(Find("CanvasReview(Clone)"));
		Assert.True(Logged("Ad: interstitial"));

		Data.SetCntNumFunc("showReviewCnt", 1);
		// Cleared so that only the second reload's log lines are checked.
		Log.Clear();
		Reload();
		Assert.Null(Find("CanvasReview(Clone)"));
		Assert.False(Logged("Ad: interstitial"));
	}
}
