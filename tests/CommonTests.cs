// Common screens: settings, rewarded ad, stamina dialog, treasure box, item store.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class CommonTests
{
	/// <summary>
	/// Looked up again on each access, since an expression-bodied property is evaluated every time,
	/// so it follows the current DataManager after Restart.
	/// </summary>
	static DataManager Data => Kept<DataManager>();

	[Fact]
	public void SettingsSavedAndApplied()
	{
		Start("Title");
		var bgm = Find("SoundManager/AudioBGM").GetComponent<AudioSource>();
		var se = Find("SoundManager/AudioSE").GetComponent<AudioSource>();
		Assert.True(bgm.isPlaying);
		// Each settings button toggles its setting. From the default on state, one click turns it
		// off, checked on the saved flag and on its visible effect.
		Run("click btnSetting");
		Run("click CanvasSetting/btnBGM");
		Assert.False(Data.GetSettingStateFunc("bgm"));
		Assert.False(bgm.isPlaying);
		Assert.NotNull(Find("btnBGM/Off"));
		Run("click CanvasSetting/btnSE");
		Assert.False(Data.GetSettingStateFunc("se"));
		// Taken after SE is off: the push, cache and review clicks that follow must add no
		// one-shot clip, which the equality check further down confirms.
		int shots = se.OneShotClips.Count;
		Run("click CanvasSetting/btnPush");
		Assert.False(Data.GetSettingStateFunc("push"));
		Assert.False(StatusManager.IsPush);

		// A cached question file is written first so the cache-clear button has something to
		// delete and a dialog to show.
		ES2.Save("0,", "GameData/LocalCacheQData/id10001/id10001.mlgc");
		Run("click CanvasSetting/btnCacheClear");
		Assert.False(ES2.Exists("GameData/LocalCacheQData/id10001/id10001.mlgc"));
		Assert.NotNull(Find("CanvasDialogCacheClear"));
		Run("click CanvasSetting/btnReview");
		Assert.NotNull(Find("CanvasReview"));
		Assert.Equal(shots, se.OneShotClips.Count);

		Wait(0.5f);
		// The key read from AppC must appear both in the inquiry label and in the logged mailto
		// request.
		string key = AppC.GetInquiryKey();
		Assert.Contains(key, Text("btnInquiry/textInquiryID"));
		Run("click CanvasSetting/btnInquiry");
		Assert.True(Logged("OpenURL: mailto:"));
		Assert.True(Logged(key));

		// Saved off: a new run starts silent.
		Restart("Title");
		Assert.False(Find("SoundManager/AudioBGM").GetComponent<AudioSource>().isPlaying);
		Run("click btnSetting");
		// The SE setting also survives the restart, seen as its Off marker once settings open
		// again.
		Assert.NotNull(Find("btnSE/Off"));
	}

	[Fact]
	public void RewardedAdAskedOnlyOnline()
	{
		Start("Title");
		// Reachability is assigned directly, so the same button is tried offline, where no
		// rewarded ad may be logged, and then on a LAN.
		Application.internetReachability = NetworkReachability.NotReachable;
		Run("click btnAdMovie");
		Assert.False(Logged("Ad: rewarded"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("click btnAdMovie");
		Assert.True(Logged("Ad: rewarded"));
	}

	[Fact]
	public void StaminaDialogOnlyBelowFive()
	{
		Start("Title");
		Run("click btnAddStamina");
		Assert.Null(Find("CanvasDialogPurchaseStamina"));
		// At the starting stamina the button opens nothing; at 4 the purchase dialog appears.
		Data.SetStaminaCntNumFunc(4);
		Run("click btnAddStamina");
		Assert.NotNull(Find("CanvasDialogPurchaseStamina"));
	}

	[Fact]
	public void TreasureBoxOpensOrCountsDown()
	{
		Start("Title");
		// With one stored box the click opens it at once. The coins paid, 3 to 9 from an empty
		// total, equal the whole total and show as "x" plus that number, and the count drops to 0.
		Data.SetCntNumFunc("TreasureBoxNum", 1);
		Run("click btnTreasureBox");
		int coins = Kept<CoinManager>().GetTotalCoinNumFunc();
		Assert.InRange(coins, 3, 9);
		Assert.Equal("x" + coins, Text("DialogGetTresueBox/textGetCoinNum"));
		Assert.Equal(0, Data.GetCntNumFunc("TreasureBoxNum"));
		Run("click DialogGetTresueBox/btnClsoe");
		Assert.Null(Find("CanvasTreasureBox"));

		Run("load Title");
		// With no box left, a check 3005 s ago leaves 595 s, so after 1.1 s the countdown reads
		// about 09:53, starting 09:5.
		Data.SetCheckDateTimeFunc("lastTreasureBoxCheckTime", DateTime.Now.AddSeconds(-3005));
		Run("click btnTreasureBox");
		Assert.Null(Find("DialogGetTresueBox/textGetCoinNum"));
		Wait(1.1f);
		Assert.StartsWith("09:5", Text("DialogGetTresueBox/textRemainSec"));
		// Moving the check back past an hour lets the running countdown grant and open a box
		// within 2.1 s, adding at least 3 coins.
		Data.SetCheckDateTimeFunc("lastTreasureBoxCheckTime", DateTime.Now.AddSeconds(-3601));
		Wait(2.1f);
		Assert.True(Kept<CoinManager>().GetTotalCoinNumFunc() >= coins + 3);
		Assert.NotNull(Find("DialogGetTresueBox/textGetCoinNum"));
		Assert.Equal(0, Data.GetCntNumFunc("TreasureBoxNum"));
	}

	[Fact]
	public void ItemStoreScreen()
	{
		Start("Itemstore");
		Assert.Equal("成功", Text("InitResultText"));
		Assert.Equal("logic2017coin", Text("ConsumableGroupNameText"));
		Assert.Equal("0", Text("ConsumableItemCountText"));
		Assert.Equal("未購入", Text("NonConsumableItemCountText"));
		Assert.Equal(AppC.GetInquiryKey(), Text("InquiryKeyText"));
		Assert.Equal("AppC Initialize Succeed!", Text("TestText"));
		// 10 then 1 give 11; the typed 25 then replaces the count instead of adding to it.
		Run("click btnAddItemCount10");
		Run("click btnAddItemCount1");
		Assert.Equal("11", Text("ConsumableItemCountText"));
		Run("type SetItemCountInputField 25");
		Run("click btnSetItemCount");
		Assert.Equal("25", Text("ConsumableItemCountText"));
		Run("click btnOpenItemstore");
		Assert.True(Logged("OpenItemstore"));
		Run("click btnShowConfirm");
		Assert.True(Get<Canvas>("ConfirmCanvas").enabled);
		Run("click btnHideConfirm");
		Assert.False(Get<Canvas>("ConfirmCanvas").enabled);
		Run("click btnPushParameter");
		Assert.Equal("push parameter", Text("CustomParameterText"));
	}
}
