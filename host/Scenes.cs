// The scenes and prefabs, built in code as Unity would load them: Title, SelectStage, Game and the
// item store screen (Itemstore), plus the shared parts and the Resources prefabs.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LiquidVolumeFX;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	// Registers the scenes and builds and registers the prefabs (again after Engine.Reset).
	public static void Register()
	{
		SceneManager.RegisterScene("Title", Title);
		SceneManager.RegisterScene("SelectStage", SelectStage);
		SceneManager.RegisterScene("Game", Game);
		SceneManager.RegisterScene("Itemstore", Itemstore);
		Engine.AsAsset(Prefabs);
	}

	// The managers kept across scenes: made by whichever scene loads first (after its own objects).
	static void Kept()
	{
		if (GameObject.Find("StatusManager")) return;
		GameObject K(string name)
		{
			var go = new GameObject(name);
			Object.DontDestroyOnLoad(go);
			return go;
		}
		foreach (var t in new[] { typeof(StatusManager), typeof(DataManager), typeof(QuestionLoadManager), typeof(CoinManager),
			typeof(DiaManager), typeof(StaminaManager), typeof(TreasureBoxManager), typeof(DailyChallengeManager), typeof(TwitterManager),
			typeof(PurchaseManager), typeof(AdManager), typeof(AdMovieManager), typeof(ColorManager) })
			K(t.Name).AddComponent(t);
		var sound = K("SoundManager").AddComponent<SoundManager>();
		Make.Set(sound, "_audioSourceBGM", Make.Go("AudioBGM", sound.gameObject).AddComponent<AudioSource>(),
			"_audioSourceSE", Make.Go("AudioSE", sound.gameObject).AddComponent<AudioSource>());
		foreach (var clip in new[] { "bgmTitle", "bgmSelectStage", "bgmGame", "seClick", "seParticle", "seParticle2", "seGameClear", "seGachaJingle" })
			Make.Set(sound, "_" + clip, Make.Clip(clip));
		var error = K("ErrorDialogManager").AddComponent<ErrorDialogManager>();
		var dialog = Make.Canvas("CanvasErrorDialog", error.gameObject);
		Make.Set(error, "_canvasDialog", dialog, "_textMessage", Make.Txt("textMessage", dialog.gameObject, 0, 60, 560, 160),
			"_btnOK", Make.Btn("btnOK", dialog.gameObject, 0, -80, 200, 80));
		K("ConsoleProRemoteServer").AddComponent<FlyingWormConsole3.ConsoleProRemoteServer>();
	}

	static Camera Cam() => new GameObject("Main Camera").AddComponent<Camera>();

	static GameObject _treasureBox;

	// The common buttons at the top: treasure box (a new dialog each time: closing destroys it),
	// stamina purchase, rewarded ad, settings.
	static void Header(GameObject canvas)
	{
		Make.Btn("btnTreasureBox", canvas, -240, 520, 100, 70, () => Object.Instantiate(_treasureBox).name = "CanvasTreasureBox");
		Make.Btn("btnAddStamina", canvas, -120, 520, 100, 70).gameObject.AddComponent<BtnShowDialogAddStaminaFromCoin>();
		Make.Btn("btnAdMovie", canvas, 0, 520, 100, 70).gameObject.AddComponent<BtnShowAdMovie>();
		Make.Btn("btnSetting", canvas, 240, 520, 100, 70).gameObject.AddComponent<BtnSetting>();
	}

	// The debug panels; DebugDisableCheck removes them outside debug mode.
	static void DebugCanvas()
	{
		var c = Make.Canvas("CanvasDebug").gameObject;
		c.AddComponent<DebugDisableCheck>();
		float y = 540;
		void Panel<T>(string name) where T : Component
		{
			var p = Make.Go(name, c, 0, y, 620, 45);
			Make.Fill(p.AddComponent<T>(), p);
			y -= (p.transform.childCount + 2) / 3 * 45;
		}
		Panel<DebugCoinControl>("DebugCoin");
		Panel<DebugDiaControl>("DebugDia");
		Panel<DebugStaminaControl>("DebugStamina");
		Panel<DebugTreasureControl>("DebugTreasure");
		Panel<DebugDailyBonusControl>("DebugDailyBonus");
		Panel<DebugReviewControl>("DebugReview");
		Panel<DebugDailyChallengeControl>("DebugDailyChallenge");
		// Placed at the screen's left edge, where its error message (local x 320) is centred.
		var edit = Make.Go("SaveDataEdit", c, -320, 540, 620, 45);
		Make.Fill(edit.AddComponent<DebugQStateControl>(), edit, 0, 120);
		Make.Btn("btnClose", edit, 520, -450, 190, 40, () => edit.SetActive(false));
		edit.SetActive(false);
		int n = 0;
		GameObject B(string name) => Make.Btn(name, c, -200 + n % 3 * 200, y - n++ / 3 * 45, 190, 40).gameObject;
		B("btnDeleteQStatus").AddComponent<DebugDeleteQStatus>();
		for (int i = 0; i < 3; i++) Make.Set(B("btnTimeScale" + i).AddComponent<DebugTimeScale>(), "_timeScaleNum", i);
		B("btnShowHistoryLog").AddComponent<DebugShowHistoryLog>();
		Make.Set(B("btnShowSaveDataEdit").AddComponent<DebugBtnShowSaveDataEdit>(), "_targetGO", edit);
		Make.Set(B("btnTweetText").AddComponent<DebugBtnTweet>(), "_isTextOnly", true);
		B("btnTweetImage").AddComponent<DebugBtnTweet>();
	}

	static void Title()
	{
		Cam();
		var canvas = Make.Canvas("Canvas");
		var c = canvas.gameObject;
		var last = Make.Img("imageLastPlayQuestion", c, 0, 220, 320, 320);
		var start = Make.Btn("btnStart", c, 0, -10, 280, 90);
		Make.Img("textStart", start.gameObject, 0, 0, 200, 50);
		var icons = new Image[3];
		for (int i = 0; i < 3; i++) icons[i] = Make.Img("imageStart" + (i + 1), c, -60 + i * 60, -80, 30, 30);
		Make.Set(Make.Go("TitleManager", c).AddComponent<TitleManager>(), "_imageLastPlayQuestion", last, "_btnStart", start,
			"_imageStartArr", icons, "_canvas", canvas);

		var liquidRoot = Make.Go("LiquidRootGO", c, 0, -210, 600, 140);
		var texts = new Text[5];
		var liquids = new LiquidVolume[5];
		for (int i = 0; i < 5; i++)
		{
			var lv = Make.Go("liquidLv" + (i + 1), liquidRoot, -240 + i * 120, 0, 100, 140);
			liquids[i] = lv.AddComponent<LiquidVolume>();
			texts[i] = Make.Txt("textLv" + (i + 1), lv, 0, 0, 100, 40);
			Make.Set(Make.Btn("btnPlayLv" + (i + 1), c, -240 + i * 120, -340, 110, 70).gameObject.AddComponent<BtnTitlePlayLv>(),
				"_levelNum", i + 1, "_oldSceneName", "Title", "_newSceneName", "SelectStage");
		}
		Make.Set(Manager<TitleClearStatusManager>(), "_textArr", texts, "_liquidVolumeArr", liquids);
		Make.Set(Manager<TitleLiquidGyro>(), "_liquidGO", Make.Img("imageLiquid", c, 0, 440, 200, 100).gameObject);
		// The daily challenge: its button starts today's question.
		Make.Btn("btnDailyChallenge", Make.Canvas("CanvasDailyChallenge").gameObject, 0, -440, 280, 70,
			() => GameObject.Find("DailyChallengeManager").GetComponent<DailyChallengeManager>().StartDailyChallengeFunc());
		Header(c);
		DebugCanvas();
		Kept();
	}

	// The item store screen (the billing SDK's sample): texts found by name, buttons calling Itemstore.
	static void Itemstore()
	{
		Cam();
		var c = Make.Canvas("Canvas").gameObject;
		var store = Make.Go("Itemstore", c, 0, 0, 0, 0).AddComponent<Itemstore>();
		Make.Set(store.gameObject.AddComponent<Test>(), "_text", Make.Txt("TestText", c, 0, 500, 600));
		string[] names = { "InitResultText", "ConsumableGroupNameText", "ConsumableItemCountText", "NonConsumableGroupNameText",
			"NonConsumableItemCountText", "CustomParameterText", "InquiryKeyText" };
		for (int i = 0; i < names.Length; i++) Make.Txt(names[i], c, 0, 430 - i * 60, 600);
		Make.Input("SetItemCountInputField", c, -150, -20, 280);
		Make.Btn("btnSetItemCount", c, 150, -20, 280, 60, store.SetItemCountButton);
		Make.Btn("btnAddItemCount1", c, -150, -100, 280, 60, () => store.AddItemCountButton(1));
		Make.Btn("btnAddItemCount10", c, 150, -100, 280, 60, () => store.AddItemCountButton(10));
		Make.Btn("btnOpenItemstore", c, -150, -180, 280, 60, store.OpenItemstore);
		Make.Btn("btnShowConfirm", c, 150, -180, 280, 60, store.ShowConfirmButton);
		Make.Btn("btnPushParameter", c, -150, -260, 280, 60, () => store.PushParameter("push parameter"));
		var confirm = Make.Canvas("ConfirmCanvas");
		Make.Btn("btnHideConfirm", confirm.gameObject, 0, -400, 280, 60, store.HideConfirmButton);
		confirm.enabled = false;
		Kept();
	}

	// A persistent onClick call in a prefab: hides its target (the copy's own, after Instantiate).
	public class ClickSetActive : MonoBehaviour
	{
		public GameObject Target;
		void Awake() => GetComponent<Button>().onClick.AddListener(() => Target.SetActive(false));
	}

	static void CloseBtn(GameObject target)
	{
		Make.Btn("btnClose", target, 0, -400, 200, 80).gameObject.AddComponent<ClickSetActive>().Target = target;
	}

	static Canvas Loading()
	{
		var loading = Make.Canvas("CanvasNowLoading");
		Make.Txt("textNowLoading", loading.gameObject, 0, 0, 400, 60, "Now Loading...");
		return loading;
	}

	// The Resources prefabs and sprites (built as assets).
	static void Prefabs()
	{
		void Reg(string path, Object asset) => Resources.Register(path, asset);
		foreach (var s in new[] { "StageSelect/imageNoClear", "StageSelect/imageLock", "dailyBonus/sprite/iconInk1" })
			Reg(s, Make.Spr(s.Substring(s.LastIndexOf('/') + 1)));

		Reg("Common/CanvasNowLoading", Loading().gameObject);

		var review = Make.Canvas("CanvasReview").gameObject;
		Make.Txt("textReview", review, 0, 100, 560, 160, "Review");
		CloseBtn(review);
		Reg("Common/CanvasReview", review);

		var stamina = Make.Canvas("CanvasDialogPurchaseStamina").gameObject;
		Make.Txt("textStamina", stamina, 0, 100, 560, 160, "Stamina");
		CloseBtn(stamina);
		Reg("Common/CanvasDialogPurchaseStamina", stamina);

		var cache = Make.Canvas("CanvasDialogCacheClear");
		var cacheRoot = Make.Go("animeRootGO", cache.gameObject, 0, 0, 560, 500);
		Make.Txt("textCacheClear", cacheRoot, 0, 100, 500, 100, "Cache cleared");
		Make.Btn("btnClose", cacheRoot, 0, -150, 200, 80);
		Make.Set(cache.gameObject.AddComponent<DialogCacheClear>(), "_canvas", cache, "_animeRootGO", cacheRoot);
		Reg("Common/CanvasDialogCacheClear", cache.gameObject);

		var explain = Make.Canvas("DialogGetGachaPanelExplain");
		// The inner panel carries the name BtnGetPanelExplain looks for, so a second tap opens no second copy.
		var explainRoot = Make.Go("DialogGetGachaPanelExplain", explain.gameObject, 0, 0, 560, 600);
		Make.Txt("textExplain", explainRoot, 0, 150, 500, 200, "Explain");
		Make.Set(explain.gameObject.AddComponent<DialogGetGachaPanelExplain>(), "_targetCanvas", explain, "_rootGO", explainRoot,
			"_btnPlay", Make.Btn("btnPlay", explainRoot, -110, -200, 200, 80), "_btnClose", Make.Btn("btnClose", explainRoot, 110, -200, 200, 80));
		Reg("Common/DialogGetGachaPanelExplain", explain.gameObject);

		var dia = Make.Canvas("CanvasDialogGetDia1");
		var bonus = Make.Go("DialogGetClearBonusDia", dia.gameObject, 0, 0, 560, 600).AddComponent<DialogGetClearBonusDia>();
		var anime = Make.Go("animeRootGO", bonus.gameObject, 0, 0, 560, 600);
		var times = new GameObject[3];
		for (int i = 0; i < 3; i++) times[i] = Make.Img("imageClearTimeBonusDia" + (i + 1), anime, -60 + i * 60, -100, 50, 50).gameObject;
		Make.Set(bonus, "_canvas", dia, "_animeRootGO", anime, "_imageClearTimeBonustDiaArr", times,
			"_particleGO", Make.Go("particleGO", anime).AddComponent<ParticleSystem>().gameObject);
		Make.Fill(bonus, anime, 250);
		Reg("Common/CanvasDialogGetDia1", dia.gameObject);

		var setting = Make.Canvas("CanvasSetting").gameObject;
		var row = 0;
		Button Row(string name) => Make.Btn(name, setting, 0, 350 - 100 * row++, 400, 80);
		foreach (var kind in new[] { BtnSettingBGMSE.SettingSoundType.BGM, BtnSettingBGMSE.SettingSoundType.SE })
		{
			var b = Row("btn" + kind);
			Make.Set(b.gameObject.AddComponent<BtnSettingBGMSE>(), "_soundType", kind,
				"_OnGO", Make.Img("On", b.gameObject, 150, 0, 60, 40).gameObject, "_OffGO", Make.Img("Off", b.gameObject, 150, 0, 60, 40).gameObject);
		}
		var push = Row("btnPush");
		Make.Set(push.gameObject.AddComponent<BtnSettingPush>(), "_OnGO", Make.Img("On", push.gameObject, 150, 0, 60, 40).gameObject,
			"_OffGO", Make.Img("Off", push.gameObject, 150, 0, 60, 40).gameObject);
		Row("btnCacheClear").gameObject.AddComponent<BtnSettingCacheClear>();
		Row("btnReview").gameObject.AddComponent<BtnSettingReview>();
		Row("btnRestore").gameObject.AddComponent<BtnSettingRestore>();
		var inquiry = Row("btnInquiry");
		Make.Set(inquiry.gameObject.AddComponent<BtnInquiry>(), "_textInquiryID", Make.Txt("textInquiryID", inquiry.gameObject, 0, -50, 560));
		CloseBtn(setting);
		Reg("Common/CanvasSetting", setting);

		var box = Make.Canvas("CanvasTreasureBox");
		var boxDialog = Make.Go("DialogGetTresueBox", box.gameObject, 0, 0, 560, 500).AddComponent<DialogGetTresueBox>();
		Make.Set(boxDialog, "_canvas", box, "_animeRootGO", boxDialog.gameObject);
		Make.Fill(boxDialog, boxDialog.gameObject, 150);
		_treasureBox = box.gameObject;

		QuestionButtonPrefab();
		BlockPrefab();
	}
}
