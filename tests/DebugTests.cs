// Debug screens and Console Pro.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

public class DebugTests
{
	static DataManager Data => Kept<DataManager>();

	[Fact]
	public void CountControlsChangeTotals()
	{
		Start("Title");
		// From zero coins, +10 then -1 gives 9; the typed 50 with Enter sets the total outright
		// rather than adding.
		Run("click DebugCoin/btnPlus10");
		Run("click DebugCoin/btnMinus1");
		Assert.Equal(9, Kept<CoinManager>().GetTotalCoinNumFunc());
		Run("type DebugCoin/inputFieldCoinNum 50");
		Run("click DebugCoin/btnEnter");
		Assert.Equal(50, Kept<CoinManager>().GetTotalCoinNumFunc());
		// The dia label and DiaManager's total must agree after +100.
		Run("click DebugDia/btnPlus100");
		Assert.Equal("100", Text("DebugDia/textDiaNum"));
		Assert.Equal(100, Kept<DiaManager>().GetTotalDiaNumFunc());
		// Each label is compared as its whole text, prefix included, so a change to the label
		// format fails here too.
		Run("click DebugStamina/btnPlus1");
		Run("click DebugStamina/btnMinus1");
		Assert.Equal("staminaNum : 4", Text("DebugStamina/textStaminaNum"));
		Run("click DebugTreasure/btnMinus1");
		Assert.Equal("treasureNum : 1", Text("DebugTreasure/textTreasureNum"));
		// Daily bonus +1 gives one stamp; marking reviewed sets the flag and also sets
		// showReviewCnt to 1.
		Run("click DebugDailyBonus/btnPlus1");
		Assert.Equal(1, Data.GetDailyBonusStampNumFunc());
		Run("click DebugReview/btnTrue");
		Assert.Equal("is reviewed : True", Text("DebugReview/textIsClear"));
		Assert.Equal(1, Data.GetCntNumFunc("showReviewCnt"));
	}

	[Fact]
	public void QuestionStatePanelSetsStates()
	{
		Start("Title");
		// The editor opens on 10001. State buttons write straight to DataManager for the selected
		// id, and +1 moves the selection to 10002.
		Run("click btnShowSaveDataEdit");
		Assert.Equal("10001", Text("SaveDataEdit/textSelectQID"));
		Run("click SaveDataEdit/btnIsClearTrue");
		Assert.Equal("isClear:True", Text("SaveDataEdit/textIsClearQID"));
		Assert.True(Data.GetSaveClearQuestionIsClearFunc("10001"));
		Run("click SaveDataEdit/btnPlus1");
		Assert.Equal("10002", Text("SaveDataEdit/textSelectQID"));
		Run("click SaveDataEdit/btnIsFirstClearFalse");
		Run("click SaveDataEdit/btnIsTargetTimeClearTrue");
		// A typed clear time takes effect through its Enter button; the label and the saved best
		// time then both read 77.
		Run("type SaveDataEdit/inputFieldClearTimeQID 77");
		Run("click SaveDataEdit/inputFieldClearTimeQIDEnter");
		Assert.Equal("clearTime:77", Text("SaveDataEdit/textIsClearTimeQID"));
		Assert.False(Data.GetIsFirstClearQuestionFunc("10002"));
		Assert.True(Data.GetIsAcquiredTargetTimeClearBonusQuestionFunc("10002"));
		Assert.Equal(77, Data.GetSaveClearQuestionBestTimeFunc("10002"));

		// At level 5 ids take the form base_panel; panel 5 is index 4 of id99001's unlock array,
		// since panels count from 1 and indexes from 0.
		Run("click SaveDataEdit/btnLv5");
		Run("type SaveDataEdit/inputFieldSelectQID 99001_5");
		Run("click SaveDataEdit/inputFieldSelectQIDEnter");
		Run("click SaveDataEdit/btnPanelUnlock");
		Assert.Equal("panel:True", Text("SaveDataEdit/textIsPanelStateQID"));
		Assert.True(Data.GetIsUnlockPanelInBigmodeQFunc("id99001")[4]);
		Run("click SaveDataEdit/btnBigmodeAllUnlock");
		Assert.DoesNotContain(false, Data.GetIsUnlockPanelInBigmodeQFunc("id99001"));
		Run("click SaveDataEdit/btnPanelClear63");
		// Clear flags are counted over the panel keys 99001_1 to 99001_64, and exactly 63 of them
		// must be set.
		int cleared = 0;
		for (int k = 1; k <= 64; k++) if (Data.GetSaveClearQuestionIsClearFunc("99001_" + k)) cleared++;
		Assert.Equal(63, cleared);
		Run("click SaveDataEdit/btnBigmodeReset");
		Assert.DoesNotContain(true, Data.GetIsUnlockPanelInBigmodeQFunc("id99001"));
		// Reset locks every panel and, as panel 1 shows, clears their clear flags too.
		Assert.False(Data.GetSaveClearQuestionIsClearFunc("99001_1"));

		Run("click SaveDataEdit/btnLv2");
		Run("click SaveDataEdit/btnSlectLevelAllClear");
		Assert.True(Data.GetSaveClearQuestionIsClearFunc("20001"));
	}

	[Fact]
	public void DailyChallengePanel()
	{
		Start("Title");
		string text = Text("DebugDailyChallenge/textIsClear");
		Assert.Matches("^qID : id[1-4]000[12]\nisClear : False$", text);
		// Skips the six characters of "qID : " and takes the seven-character id that follows, such
		// as id30001.
		string qID = text.Substring(6, 7);
		Run("click DebugDailyChallenge/btnTrue");
		Assert.Equal("qID : " + qID + "\nisClear : True", Text("DebugDailyChallenge/textIsClear"));
		// The manager reports the same id with its cleared flag, joined by a comma.
		Assert.Equal(qID + ",True", Kept<DailyChallengeManager>().GetDailyQuestionFunc());
		Run("click DebugDailyChallenge/btnResetTodayQID");
		Assert.Equal("today QID reset.", Text("DebugDailyChallenge/textIsClear"));
		// Each reset button deletes its own save file: first today's pick, then the pick counts.
		Assert.False(ES2.Exists("GameData/DailyChallenge/DailyChallengeQIDEveryDayData.es"));
		Run("click DebugDailyChallenge/btnResetSelectCnt");
		Assert.False(ES2.Exists("GameData/DailyChallenge/DailyChallengeQIDCntData.es"));
	}

	[Fact]
	public void OtherDebugButtons()
	{
		Start("SelectStage");
		// The clear flag is set directly so the delete button has one to remove.
		Data.SetSaveClearQuestionIsClearFunc(true, "10001");
		Run("click btnDeleteQStatus");
		Assert.False(Data.GetSaveClearQuestionIsClearFunc("10001"));
		Run("click btnTimeScale2");
		Assert.Equal(2f, Time.timeScale);
		// Scale 0 is checked and then 1 restored, so the later waits and scene loads run at normal
		// speed.
		Run("click btnTimeScale0");
		Assert.Equal(0f, Time.timeScale);
		Run("click btnTimeScale1");
		Run("click btnTweetText");
		Run("click btnTweetImage");
		// The text-only share logs its text followed by a hashtag line; the image share also
		// carries a 640x640 picture.
		Assert.True(Logged("Twitter share: test textonly\n#"));
		Assert.True(Logged("Twitter share: test msg and texture.\n#ロジック2018 https://app.example/ / picture 640x640"));
		Run("click btnShowSaveDataEdit");
		Assert.NotNull(Find("SaveDataEdit"));

		Run("click content/btnQuestion(Clone)");
		// One second lets the question button's scene load finish before the active scene is
		// checked.
		Wait(1);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Run("click btnShowHistoryLog");
		Assert.True(Logged("DebugShowHistoryLogFunc"));

		// With debug mode off, a fresh Title load builds no debug canvas.
		StatusManager.IsDebugMode = false;
		Run("load Title");
		Assert.Null(Find("CanvasDebug"));
	}

	[Fact]
	public void ConsoleProCalls()
	{
		Start("Title");
		Assert.True(Logged("Console Pro Remote Server is disabled"));
		ConsoleProDebug.LogToFilter("hello", "net");
		ConsoleProDebug.Watch("coins", "9");
		ConsoleProDebug.Clear();
		// LogToFilter and Watch each log their text plus a CPAPI command. Clear adds no entry,
		// since the last two entries are still those two.
		Assert.Equal("hello\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"net\"}", Log[^2]);
		Assert.Equal("coins : 9\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"coins\"}", Log[^1]);
	}
}
