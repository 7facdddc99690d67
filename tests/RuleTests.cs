// The rules the Title, SelectStage, common and debug screens rest on.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class RuleTests
{
	static DataManager Data => Kept<DataManager>();

	// "99001_12" (debug panel, stage select) and "9900112" (title) name one question.
	[Fact]
	public void QuestionKeysInBothForms()
	{
		// Panel 12 is marked clear through the debug panel's underscore form, and Title must still
		// see it.
		Start("Title");
		Run("click btnShowSaveDataEdit");
		Run("click SaveDataEdit/btnLv5");
		Run("type SaveDataEdit/inputFieldSelectQID 99001_12");
		Run("click SaveDataEdit/inputFieldSelectQIDEnter");
		Run("click SaveDataEdit/btnIsClearTrue");
		Run("load Title");
		Wait(3.5f);
		// One of 64 panels is 1.56%, so the percentage shown is truncated to 1%.
		Assert.Equal("1%", Text("textLv5"));
		Run("click btnPlayLv5");
		Wait(2);
		Assert.Equal("クリア状況z1/64z問", Text("textClearState"));
		// A cleared panel's button is gone from stage select while its uncleared neighbour's
		// remains.
		Assert.Null(Find("btnGOid99001_12"));
		Assert.NotNull(Find("btnGOid99001_11"));
	}

	// Big-mode ids: base 99001 and panel 12 give 9900112 and back "id99001_12".
	[Fact]
	public void BigModeIdSplit()
	{
		Start("Title");
		// Every listed question of levels 1 to 4 is cleared and only index 11 (panel 12) is
		// unlocked. With that state, a Title load selects level 5 and panel 12 even though the
		// saved last level is 2.
		foreach (string id in new[] { "10001", "10002", "20001", "30001", "40001" }) Data.SetSaveClearQuestionIsClearFunc(true, id);
		var unlock = new bool[64];
		unlock[11] = true;
		Data.SetIsUnlockPanelInBigmodeQFunc(unlock, "id99001");
		Data.SetLastSelectStageLevelFunc(2);
		Run("load Title");
		Assert.Equal(5, StatusManager.SelectLevel);
		Assert.Equal(9900112, StatusManager.SelectQuestion);
		Assert.Equal("bigring", StatusManager.SelectQuestionName);
		Assert.Equal(120 + 160 * 2 + 12, StatusManager.QuestionTargetClearTime);

		Run("click btnPlayLv5");
		Wait(2);
		// The field is zeroed first so that the 452 checked after the click is computed again by
		// the panel button, not left over from Title.
		StatusManager.QuestionTargetClearTime = 0;
		Run("click btnGOid99001_12");
		Assert.Equal(9900112, StatusManager.SelectQuestion);
		Assert.Equal(452, StatusManager.QuestionTargetClearTime);
		// The click also saves panel 12 as the last big-mode panel and as level 5's last question.
		Assert.Equal(12, Data.GetLastSelectBigmodeQNumFunc());
		Assert.Equal(12, Data.GetLastSelectQuestionEveryLvFunc(5));
	}

	// Stamina: one per 30 min up to 5, the rest of the time kept, none stored while full.
	// Treasure boxes: one an hour up to 2; the countdown to the next.
	[Fact]
	public void StaminaAndTreasureRefillWithTime()
	{
		Start("Title");
		var stamina = Kept<StaminaManager>();
		// Stamina 2 with 65 minutes elapsed: two 30-minute refills give 4, and the check time
		// moves to 5 minutes ago, so the leftover 5 minutes is kept.
		Data.SetStaminaCntNumFunc(2);
		Data.SetCheckDateTimeFunc("lastStaminaCheckTime", DateTime.Now.AddMinutes(-65));
		Assert.Equal(4, stamina.GetStaminaNumFunc());
		Assert.InRange((DateTime.Now - Data.GetCheckDateTimeFunc("lastStaminaCheckTime")).TotalMinutes, 4.9, 5.1);
		// Ten hours caps stamina at 5. After a 2-hour gap at full stamina, a consume goes from 5
		// to 4 with no refill, since no time was stored while full.
		Data.SetCheckDateTimeFunc("lastStaminaCheckTime", DateTime.Now.AddHours(-10));
		Assert.Equal(5, stamina.GetStaminaNumFunc());
		Data.SetCheckDateTimeFunc("lastStaminaCheckTime", DateTime.Now.AddHours(-2));
		stamina.ConsumeStaminaFunc();
		Assert.Equal(4, stamina.GetStaminaNumFunc());

		var box = Kept<TreasureBoxManager>();
		Data.SetCntNumFunc("TreasureBoxNum", 0);
		// 0 boxes with 90 minutes elapsed give 1 box and 30 minutes to the next, shown as 30:00 or
		// 29:5x depending on the seconds that pass.
		Data.SetCheckDateTimeFunc("lastTreasureBoxCheckTime", DateTime.Now.AddMinutes(-90));
		Assert.Matches("^(29:5.|30:00)$", box.GetRemainSecStrFunc());
		Assert.Equal(1, Data.GetCntNumFunc("TreasureBoxNum"));
		// Five hours caps the count at 2, and the countdown then shows 00:00.
		Data.SetCheckDateTimeFunc("lastTreasureBoxCheckTime", DateTime.Now.AddHours(-5));
		Assert.Equal("00:00", box.GetRemainSecStrFunc());
		Assert.Equal(2, Data.GetCntNumFunc("TreasureBoxNum"));
	}

	// A new day picks a new question, one of the least picked; the same day keeps it.
	[Fact]
	public void DailyQuestionChangesWithTheDay()
	{
		Start("Title");
		// Yesterday's entry is stale, so the Title load picks again. id20001 alone has count 0, so
		// it is chosen and its count goes to 1.
		ES2.Save(DateTime.Today.AddDays(-1) + ",id10001,True", "GameData/DailyChallenge/DailyChallengeQIDEveryDayData.es");
		ES2.Save("id10001:1,id10002:1,id30001:1,id40001:1,id20001:0", "GameData/DailyChallenge/DailyChallengeQIDCntData.es");
		StatusManager.IsDebugMode = true;
		Run("load Title");
		Assert.Equal("qID : id20001\nisClear : False", Text("DebugDailyChallenge/textIsClear"));
		Assert.Contains("id20001:1", ES2.Load<string>("GameData/DailyChallenge/DailyChallengeQIDCntData.es"));
		// On the same day, a reload keeps id20001 together with its cleared flag.
		Run("click DebugDailyChallenge/btnTrue");
		Run("load Title");
		Assert.Equal("qID : id20001\nisClear : True", Text("DebugDailyChallenge/textIsClear"));
	}

	// A draw of an unlocked panel counts a repeat (a star); the third unlocks a locked panel.
	[Fact]
	public void GachaRepeatsAndThirdStarUnlocks()
	{
		Start("SelectStage");
		var unlock = new bool[64];
		// Only index 5, panel 6, stays locked.
		for (int i = 0; i < 64; i++) unlock[i] = i != 5;
		Data.SetIsUnlockPanelInBigmodeQFunc(unlock, "id99001");
		Data.SetLastSelectStageLevelFunc(5);
		Kept<DiaManager>().AddDiaFunc(20);
		// The loop runs one round with every repeat count at 0 and one with every count at 2. A
		// draw on the locked panel unlocks it. A draw on any other panel raises its count from 0
		// to 1 with panel 6 still locked, or, from 2, resets it to 0 and unlocks panel 6.
		foreach (int count in new[] { 0, 2 })
		{
			for (int i = 0; i < 64; i++) Data.SetGachaDuplicatePanelNumFunc(count, "id99001_" + i);
			Data.SetIsUnlockPanelInBigmodeQFunc(unlock, "id99001");
			Run("load SelectStage");
			Wait(2);
			Run("click btnGOid99001_6");
			Run("click DialogGacha/btnGacha");
			int repeat = -1;
			// The drawn panel is the one whose counter no longer matches the preset; -1 means none
			// changed.
			for (int i = 0; i < 64; i++) if (Data.GetGachaDuplicatePanelNumFunc("id99001_" + i) != count) repeat = i;
			bool unlocked = Data.GetIsUnlockPanelInBigmodeQFunc("id99001")[5];
			if (repeat < 0)
				Assert.True(unlocked);
			else
			{
				Assert.Equal(count == 0 ? 1 : 0, Data.GetGachaDuplicatePanelNumFunc("id99001_" + repeat));
				Assert.Equal(count == 2, unlocked);
				Wait(3);
				// The result label shows the drawn panel's 1-based number.
				Assert.Equal((repeat + 1).ToString(), Text("resultLockPanelGO/textResultLockPanelNum"));
			}
		}
		// A double tap: the second draw, with every panel open by the first, lights the third star.
		Kept<DiaManager>().AddDiaFunc(20);
		// Every count preset at 2 makes any repeat a third star, so after two quick draws the lock
		// dialog's close button must show.
		for (int i = 0; i < 64; i++) Data.SetGachaDuplicatePanelNumFunc(2, "id99001_" + i);
		Data.SetIsUnlockPanelInBigmodeQFunc(unlock, "id99001");
		Run("load SelectStage");
		Wait(2);
		Run("click btnGOid99001_6");
		Run("click DialogGacha/btnGacha");
		Run("click DialogGacha/btnGacha");
		Wait(4);
		Assert.NotNull(Find("lockRootGO/btnClose"));
	}

	[Fact]
	public void DebugPanelWrongInputShowsRedMessage()
	{
		Start("Title");
		Run("click btnShowSaveDataEdit");
		Run("click SaveDataEdit/btnLv5");
		// An id without an underscore at level 5 is refused in red, the selection stays at
		// 99001_1, and the message object is gone after 2 s.
		Run("type SaveDataEdit/inputFieldSelectQID 123");
		Run("click SaveDataEdit/inputFieldSelectQIDEnter");
		var msg = Get<Text>("SaveDataEdit/Debug_Log");
		Assert.Equal("「_」を入力してください", msg.text);
		Assert.Equal(Color.red, msg.color);
		Assert.Equal("99001_1", Text("SaveDataEdit/textSelectQID"));
		Wait(2.1f);
		Assert.Null(Find("SaveDataEdit/Debug_Log"));
		Run("click SaveDataEdit/btnLv1");
		// A non-numeric clear time is refused with a message of its own.
		Run("type SaveDataEdit/inputFieldClearTimeQID abc");
		Run("click SaveDataEdit/inputFieldClearTimeQIDEnter");
		Assert.Equal("数字のみ（秒）を入力してください", Text("SaveDataEdit/Debug_Log"));
	}

	// A cached picture that does not load is deleted; a picture missing on the server is logged.
	[Fact]
	public void BrokenPicturesAreDropped()
	{
		Start("SelectStage", "id10002");
		Data.SetSaveClearQuestionIsClearFunc(true, "10001");
		Data.SetSaveClearQuestionIsClearFunc(true, "10002");
		string cache = "GameData/LocalCacheQData/id10001/id10001.png";
		// A non-image file at 10001's cached picture path must be deleted on load, and its button
		// falls back to the sprite named imageQ.
		ES2.Save("not a picture", cache);
		Run("load SelectStage");
		Wait(1);
		Assert.False(ES2.Exists(cache));
		Assert.Equal("imageQ", Get<Image>("content/btnQuestion(Clone)[0]/rootGO/imageQ").sprite.name);
		// 10002's picture failure is logged, yet both questions still count as cleared.
		Assert.True(Logged("id10002/id10002.png 読み込めませんでした。"));
		Assert.Equal("クリア状況z2/2z問", Text("textClearState"));
	}
}
