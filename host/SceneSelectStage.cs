// The SelectStage scene: level buttons, the question list, big mode with its gacha and completion.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameObject _btnQPrefab;

	// The question list's layout group: two buttons a row, 172 high, from the top of the view.
	public class ListLayout : MonoBehaviour
	{
		void Update()
		{
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).localPosition = new Vector3(i % 2 * 300 - 150, 300 - i / 2 * 172, 0);
		}
	}

	static void QuestionButtonPrefab()
	{
		var go = Make.Btn("btnQuestion", null, 0, 0, 290, 160);
		var q = go.gameObject.AddComponent<BtnQuestion>();
		q.ImageBG = go.GetComponent<Image>();
		q.ImageQ = Make.Img("imageQ", Make.Go("rootGO", go.gameObject, -80, 0, 120, 120), 0, 0, 120, 120);
		q.ImageFirstClearBonus = Make.Img("imageFirstClearBonus", go.gameObject, 120, 55, 30, 30);
		q.ImageTargetTimeClearBonus = Make.Img("imageTargetTimeClearBonus", go.gameObject, 120, 20, 30, 30);
		q.TextQNum = Make.Txt("textQNum", go.gameObject, 40, 55, 140, 36);
		q.TextName = Make.Txt("textName", go.gameObject, 40, 15, 140, 36);
		q.TextClearTime = Make.Txt("textClearTime", go.gameObject, 40, -25, 140, 36);
		q.TextContinue = Make.Txt("textContinue", go.gameObject, 40, -60, 140, 30);
		q.LevelStarGOArr = new GameObject[5];
		for (int i = 0; i < 5; i++) q.LevelStarGOArr[i] = Make.Img("imageStar" + (i + 1), go.gameObject, 100, -60, 30, 30).gameObject;
		_btnQPrefab = go.gameObject;
	}

	static void SelectStage()
	{
		Cam();
		var canvas = Make.Canvas("Canvas");
		var c = canvas.gameObject;
		var bg = Make.Img("imageBG", c, 0, 0, 640, 1136);
		var header = Make.Img("imageHeader", c, 0, 430, 640, 100);
		var back = Make.Img("btnBack", c, -270, 430, 80, 80);
		var text = Make.Txt("textClearState", c, 60, 430, 400, 50);

		var levelStrip = Make.Go("scrollViewBtnContent", c, 0, 350, 640, 70);
		var levels = new BtnSelectLevel[5];
		for (int i = 0; i < 5; i++)
		{
			var b = Make.Btn("btnLevel" + (i + 1), levelStrip, -260 + i * 135, 0, 125, 60);
			levels[i] = Make.Set(b.gameObject.AddComponent<BtnSelectLevel>(), "_levelNum", i + 1, "_imageBtn", b.GetComponent<Image>(),
				"_spriteNormal", Make.Spr("btnLevel"), "_spriteSelect", Make.Spr("btnLevelSelect"));
		}
		var view = Make.Go("scrollViewQuestion", c, 0, -90, 640, 780);
		var content = Make.Go("content", view, 0, 0, 640, 780);
		content.AddComponent<ListLayout>();

		// Big mode: the 8x8 panels over the picture, page buttons, get-panel link; share buttons.
		var bigRoot = Make.Go("bigmodeRootGO", c, 0, 0, 640, 640);
		var bigPanels = Make.Go("btnRootBigmodeGO", bigRoot, 0, 0, 640, 640);
		var bw = Make.Img("imageBigmodeBW", bigPanels, 4, 19, 528, 528);
		var name = Make.Img("imageBigmodeName", bigPanels, 0, 330, 400, 60);
		Button Page(string n, bool isNext, float x)
		{
			var b = Make.Btn(n, bigRoot, x, 19, 50, 100);
			Make.Set(b.gameObject.AddComponent<BtnChangeBigmodePage>(), "_isNext", isNext);
			return b;
		}
		var prev = Page("btnBackBigmode", false, -295);
		var next = Page("btnNextBigmode", true, 295);
		var twitter = Make.Btn("btnTwitter", c, -110, -330, 200, 80);
		var insta = Make.Btn("btnInsta", c, 110, -330, 200, 80);
		var explain = Make.Btn("btnGetPanelExplain", bigRoot, 0, -420, 400, 70);
		explain.gameObject.AddComponent<BtnGetPanelExplain>();
		var noPanel = Make.Img("imageNohasPanel", c, 4, 19, 528, 528);

		var complete = Make.Go("BigmodeComplete", c, 0, 0, 640, 1136).AddComponent<BigmodeComplete>();
		Make.Fill(complete, complete.gameObject, 300);

		var loading = Loading();

		var manager = Manager<SelectStageManager>();
		Make.Set(manager, "_btnQPrefabGO", _btnQPrefab, "_btnRootGO", content, "_btnRootBigmodeGO", bigPanels, "_bg", bg, "_headerBG", header,
			"_backBtnBG", back, "_imageBigmodeBW", bw, "_imageBigmodeName", name, "_bigmodeComplete", complete, "_textClearState", text,
			"_scrollViewContenGO", content, "_scrollViewBtnContenGO", levelStrip, "_nowLoadingCanvas", loading, "_btnBackBigmode", prev,
			"_btnNextBigmode", next, "_btnTwitter", twitter, "_btnInsta", insta, "_fontPanelNum", Make.Font(), "_fontBtnQNum", Make.Font(),
			"_fontBtnQClearTime", Make.Font(), "_fontBtnQDevice", Make.Font(), "_btnGetPanelExplain", explain, "_imageNohasPanel", noPanel,
			"_btnSelectLevelArr", levels, "_canvas", canvas);
		manager.SpriteFirstClearBonus = Make.Spr("firstClearBonus");
		manager.SpriteFirstClearBonusWhite = Make.Spr("firstClearBonusWhite");
		manager.SpriteTargetTimeClearBonus = Make.Spr("targetTimeClearBonus");
		manager.SpriteTargetTimeClearBonusWhite = Make.Spr("targetTimeClearBonusWhite");

		Gacha();
		Header(c);
		DebugCanvas();
		Kept();
	}

	// The panel gacha: its dialog (DialogGacha) and the result dialog (DialogGetGachaPanel).
	static void Gacha()
	{
		var gacha = Make.Canvas("CanvasGacha").gameObject;
		var dialog = Make.Go("DialogGacha", gacha, 0, 0, 560, 500);
		var dialogGacha = dialog.AddComponent<DialogGacha>();
		dialog.SetActive(false);

		var result = Make.Canvas("CanvasGetGachaPanel");
		var r = result.gameObject;
		var effect = Make.Go("effectBGRootGO", r, 0, 69, 400, 400);
		var particle = Make.Go("getParticleGO", r, 0, 0, 100, 100);
		particle.AddComponent<ParticleSystem>();
		particle.SetActive(false);
		Make.Go("particleTargetGO", r, 0, 0, 10, 10);
		var panel = Make.Go("DialogGetGachaPanel", r, 0, 0, 640, 1136).AddComponent<DialogGetGachaPanel>();
		var p = panel.gameObject;
		var panels = Make.Go("btnRootBigmodeGO", p, 0, 52, 640, 640);
		var unlock = Make.Go("resultUnlockPanelGO", p, 0, 69, 120, 120);
		Make.Txt("textResultPanelNum", unlock, 0, 0, 100, 60);
		var locked = Make.Go("resultLockPanelGO", p, 0, 100, 120, 120);
		Make.Txt("textResultLockPanelNum", locked, 0, 0, 100, 60);
		var lockRoot = Make.Go("lockRootGO", p, 0, -300, 560, 200);
		for (int i = 0; i < 3; i++) Make.Img("imageStar" + (i + 1), lockRoot, -120 + i * 120, 0, 80, 80);
		Make.Btn("btnClose", lockRoot, 0, -80, 200, 70);
		Make.Set(panel, "_targetCanvas", result, "_fontPanelNum", Make.Font(), "_btnRootBigmodeGO", panels,
			"_imageBigmodeBW", Make.Img("imageBigmodeBW", panels, 4, 19, 528, 528), "_imageBigmodeName", Make.Img("imageName", panels, 0, 330, 400, 60),
			"_resultUnlockPanelGO", unlock, "_resultLockPanelGO", locked, "_dialogGacha", dialogGacha, "_lockRootGO", lockRoot,
			"_btnPlay", Make.Btn("btnPlay", p, -110, -450, 200, 80), "_btnClose", Make.Btn("btnClose", p, 110, -450, 200, 80),
			"_unlockRootGO", Make.Go("unlockRootGO", p, 0, -300, 560, 200));
		Make.Fill(panel, p, -520);
		result.gameObject.SetActive(false);

		var manager = Manager<GachaManager>();
		Make.Set(panel, "_gachaManager", manager);
		manager.EffectBGRootGO = effect;
		manager.GetPrticleGO = particle;
		Make.Set(manager, "_dialogGacha", dialogGacha, "_btnGacha", Make.Btn("btnGacha", dialog, -110, -150, 200, 80),
			"_btnClose", Make.Btn("btnClose", dialog, 110, -150, 200, 80), "_textDiaNum", Make.Txt("textDiaNum", dialog, 0, 80, 520, 120),
			"_canvasGetGachaPanel", result, "_dialogGetGachaPanel", panel, "_corectParticleGO", Make.Go("corectParticleGO", r, 0, 0, 60, 60));
	}
}
