// The Game scene: the board roots and managers, the controls (arrow keys, drag area, draw buttons,
// undo, redo, reset, hints) and the clear dialog.
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static partial class Scenes
{
	static GameObject _blockPrefab;

	static void BlockPrefab()
	{
		_blockPrefab = Make.Img("block", null, 0, 0, 40, 40).gameObject;
		_blockPrefab.AddComponent<BlockClass>();
	}

	static T Manager<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

	static void Game()
	{
		var cam = Cam();
		var canvas = Make.Canvas("Canvas");
		var c = canvas.gameObject;

		// The board, drawn in this order; BlockManager and the clue managers lay it out.
		Make.Go("HintNumBGRootGO", c, 0, 0, 0, 0);
		var lineRoot = Make.Go("LineRootGO", c, 0, 0, 0, 0);
		var blockRoot = Make.Go("BlockRootGO", c, 0, 0, 0, 0);
		var frame = Make.Img("selectFrameGO", blockRoot, 0, 0, 40, 40, "selectFrame");
		Make.Go("HintNumRootGO", c, 0, 0, 0, 0);
		var monitorBG = Make.Img("imageMonitorBG", c, 0, 0, 100, 100);
		var monitor = Make.Img("imageMonitorResult", c, 0, 0, 100, 100);
		Text T(string n) => Make.Txt(n, c, 0, 0, 200, 40);
		var textQID = Make.Txt("textQID", c, -200, 540, 200, 40);
		var textContinuity = T("textBlockContinuityStatus");
		var textTarget = T("textTargetClearTime");
		var textPlay = T("textPlayTime");

		// The controls.
		var history = Manager<BlockHistoryManager>();
		var status = Manager<GameStatusManager>();
		Make.Btn("btnUndo", c, -250, -300, 110, 70, history.UndoFunc);
		Make.Btn("btnRedo", c, -130, -300, 110, 70, history.ReDoFunc);
		Make.Btn("btnReset", c, -10, -300, 110, 70, status.GameResetFunc);
		Make.Btn("btnSetting", c, 250, -300, 110, 70).gameObject.AddComponent<BtnSetting>();
		var hintBar = Make.Btn("BtnHintBarManager", c, 110, -300, 110, 70);
		var hintArea = Make.Go("hintBtnAreaGO", c, 0, -230, 640, 70);
		var hints = Manager<HintManager>();
		var particle = Make.Go("hintParticle", hints.gameObject, 0, 0, 60, 60);
		particle.AddComponent<ParticleSystem>();
		Make.Set(hints, "_hintParticle", particle, "_hintBarManager", Make.Set(hintBar.gameObject.AddComponent<BtnHintBarManager>(),
			"_hintBtnAreaGO", hintArea, "_hintManager", hints, "_textCoinNum", Make.Txt("textCoinNum", hintBar.gameObject, 0, -45, 110, 30),
			"_btnHintMiss1", Make.Btn("btnHintMiss1", hintArea, -200, 0, 180, 60),
			"_btnHint9Block", Make.Btn("btnHint9Block", hintArea, 0, 0, 180, 60),
			"_btnHintLine1", Make.Btn("btnHintLine1", hintArea, 200, 0, 180, 60)));

		// Arrow keys: one visible pad, and the keys AlphaTest ray-casts (shown only while it tests).
		Make.Img("imageJyuujiKey", c, -200, -460, 240, 240);
		var keys = Make.Go("JyuujiKeyGO", c, 0, 0, 0, 0);
		var opaque = Make.Tex();
		foreach (var (n, x, y) in new[] { ("Up", -200, -380), ("Down", -200, -540), ("Left", -280, -460), ("Right", -120, -460) })
		{
			var key = Make.Go(n, keys, x, y, 80, 80);
			key.tag = "JyuujiKey";
			key.AddComponent<BoxCollider>();
			key.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Sprites/Default")) { mainTexture = opaque };
		}
		var drag = Make.Img("dragControllArea", c, 0, -460, 120, 240);
		BtnDraw Draw(string n, GameStatusManager.ControllerLockStateType kind, float x, float y)
			=> Make.Set(Make.Btn(n, c, x, y, 110, 100).gameObject.AddComponent<BtnDraw>(), "_drawType", kind);
		var paint = Draw("btnPaint", GameStatusManager.ControllerLockStateType.LOCK_PAINT, 140, -400);
		var cross = Draw("btnCross", GameStatusManager.ControllerLockStateType.LOCK_CROSS, 260, -400);
		var erase = Draw("btnErase", GameStatusManager.ControllerLockStateType.LOCK_WHITE, 200, -510);
		Make.Set(Manager<AlphaTest>(), "myCam", cam, "goArr", new[] { keys }, "_btnPaint", paint.GetComponent<Button>(),
			"_btnCross", cross.GetComponent<Button>(), "_btnErase", erase.GetComponent<Button>());
		Make.Set(Manager<DragControllManager>(), "_dragControllArea", drag.gameObject, "_camera", cam);
		Manager<ControllerManager>();

		// The managers.
		var dsp = Make.Set(Manager<GameStatusDspManager>(), "_textQID", textQID, "_textBlockContinuityStatus", textContinuity,
			"_textTargetClearTime", textTarget, "_textPlayTime", textPlay);
		Make.Set(Manager<ContinuityDrawManager>(), "_btnDrawArr", new[] { paint, cross, erase }, "_continuityNumGO", textContinuity.gameObject,
			"_guidGO", Make.Txt("guidContinuity", c, 0, -240, 400, 40, "continuity").gameObject, "_gameStatusDspManager", dsp);
		Make.Set(Manager<PlayTimeManager>(), "_textPlayTime", textPlay);
		var tap = Make.Set(Manager<TapManager>(), "_pointerBlockGO", Make.Go("pointerBlockGO", c, 0, 0, 10, 10));
		var result = Make.Set(Manager<ResultMonitorManager>(), "_imageBG", monitorBG, "_imageResult", monitor, "_resultTexture2D", Make.Tex());
		var block = Make.Set(Manager<BlockManager>(), "_blockPrefab", _blockPrefab, "_blockRootGO", blockRoot, "_selectFrameGO", frame.gameObject,
			"_resultMonitorManager", result, "_gameStatusDspManager", dsp, "_tapManager", tap);
		Make.Set(dsp, "_blockManager", block);
		block.SpriteBlockErase = Make.Spr("blockErase");
		block.SpriteBlockPaint = Make.Spr("blockPaint");
		block.SpriteBlockCross = Make.Spr("blockCross");
		block.SpriteBlockPaintLock = Make.Spr("blockPaintLock");
		block.SpriteBlockCrossLock = Make.Spr("blockCrossLock");
		var question = Manager<QuestionManager>();
		Make.Set(Manager<HintNumManager>(), "_fontArr", new Font[5]);
		Make.Set(Manager<BlockLineManager>(), "_spriteLine2px", Make.Spr("line2px"), "_spriteLine4px", Make.Spr("line4px"),
			"_parentLineRootGO", lineRoot, "_camera", cam, "_canvasRT", c.GetComponent<RectTransform>());
		Make.Set(status, "_blockManager", block, "_questionManager", question, "_debugText", Make.Txt("textDebug", c, 200, 540, 200, 40),
			"_gameClearManager", ClearDialog(c), "_resultMonitorManager", result, "_blockHistoryManager", history,
			"_canvasArr", new[] { canvas }, "_cameraArr", new[] { cam });
		DebugCanvas();
		Kept();
	}

	// The clear dialog (GameClearRootGO/AnimeRootGO/EffectRootGO) and the star particles.
	static GameClearManager ClearDialog(GameObject c)
	{
		var manager = Make.Go("GameClearManager", c, 0, 0, 640, 1136).AddComponent<GameClearManager>();
		var root = Make.Go("GameClearRootGO", manager.gameObject, 0, 0, 640, 1136);
		var anime = Make.Go("AnimeRootGO", root, 0, 0, 640, 1136);
		var effects = Make.Go("EffectRootGO", anime, 0, 150, 400, 400);
		for (int i = 0; i < 3; i++) Make.Img("effect" + (i + 1), effects, -150 + i * 150, 220, 60, 60).gameObject.AddComponent<DOTweenAnimation>();
		var particles = Make.Go("GameClearParticleRootGO", c, 0, 0, 640, 1136);
		Make.Go("StarsBlue", particles, 0, 300, 640, 300).AddComponent<ParticleSystem>();
		return Make.Set(manager, "_gameClearParticleRootGO", particles, "_gameClearRootGO", root,
			"_gameClearImage", Make.Img("imageGameClear", anime, 0, 150, 400, 400), "_textQName", Make.Txt("textQName", anime, 0, 420, 600, 60),
			"_textClearTime", Make.Txt("textClearTime", anime, 0, -100, 300, 60), "_btnOK", Make.Btn("btnOK", anime, 0, -300, 180, 80),
			"_btnTwitter", Make.Btn("btnTwitter", anime, -200, -300, 180, 80), "_btnInsta", Make.Btn("btnInsta", anime, 200, -300, 180, 80));
	}
}
