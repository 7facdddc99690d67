// The Game scene and the rules it rests on, played through the scene's controls.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class GameTests
{
	static readonly int[] Answer = Heart.TrimEnd(',').Split(',').Select(int.Parse).ToArray();

	static BlockManager Board => GameObject.Find("BlockManager")?.GetComponent<BlockManager>();
	static GameStatusManager Game => GameObject.Find("GameStatusManager").GetComponent<GameStatusManager>();
	static DataManager Data => Kept<DataManager>();

	// Opens the question at index of the level's list by its button, after writing a saved board
	// ("1,0,92,...") and play time for it; runs frames until the board is built or an error shows.
	static BlockManager Open(int level = 1, int index = 0, string board = null, int playTime = 0, string drop = "")
	{
		Start("SelectStage", drop);
		if (level != 1) Run("click btnLevel" + level);
		List(index);
		int id = level * 10000 + index + 1;
		if (board != null) ES2.Save(board, "GameData/QuestionState/Q" + id + "/SaveBlockStateArr_Q" + id + ".es");
		if (playTime > 0) Data.SetSaveQuestionPlayTimeFunc(playTime, id.ToString());
		Run("click content/btnQuestion(Clone)[" + index + "]");
		Until(() => (Board && Board.IsInited) || Find("CanvasErrorDialog"));
		HostCommands.Frames(2);
		return Board;
	}

	// Waits for the question list up to that button (its Start runs the frame after it shows).
	static void List(int index = 0)
	{
		Until(() => Find("content/btnQuestion(Clone)[" + index + "]") != null);
		HostCommands.Frames(1);
	}

	// The heart's board with some cells changed: pairs of (cell, status).
	static string HeartWith(params int[] cellStatus)
	{
		var s = (int[])Answer.Clone();
		for (int i = 0; i < cellStatus.Length; i += 2) s[cellStatus[i]] = cellStatus[i + 1];
		return string.Join(",", s);
	}

	static int[] Cells() => Board.GetBlockClassArrFunc().Select(b => b.GetStatusNumFunc()).ToArray();

	static string CellStr() => string.Join(",", Cells());

	// The arrow keys' screen centres (AlphaTest ray-casts them).
	static void Key(string aim) => Run("tap " + (aim == "Up" ? "120 188" : aim == "Down" ? "120 28" : aim == "Left" ? "40 108" : "200 108"));

	// A drag in the drag area from its centre.
	static void Drag(int dx, int dy)
	{
		Run("press 320 108");
		Run("move " + (320 + dx) + " " + (108 + dy));
		Run("release");
	}

	static bool Blue(int cell)
	{
		var tex = GameObject.Find("ResultMonitorManager").GetComponent<ResultMonitorManager>().GetResultMonitorTexture2DFunc();
		int col = GameStatusManager.Col;
		return tex.GetPixel(cell % col, col - 1 - cell / col) == Color.blue;
	}

	// The clue numbers per row (left) or column (top, read top down), each taken from the clue
	// cell the number sits on.
	static string Clues(bool rows)
	{
		var root = Find("HintNumRootGO").transform;
		var texts = Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).GetComponent<Text>()).ToList();
		var bg = GameObject.Find("HintNumManager").GetComponent<HintNumManager>().GetHintNumBGArrFunc(rows);
		return string.Join("|", bg.Select(line => string.Join(" ", (rows ? line : line.Reverse())
			.Select(c => texts.FirstOrDefault(t => Near(t.transform.position, c.transform.position + new Vector3(1, 1, 0))))
			.Where(t => t != null).Select(t => t.text))));
	}

	static bool Near(Vector3 a, Vector3 b) => Mathf.Abs(a.x - b.x) < 0.5f && Mathf.Abs(a.y - b.y) < 0.5f;

	static AudioSource Audio(string name) => Find("SoundManager/" + name).GetComponent<AudioSource>();

	// Opens the heart one paint short (cell 1) with that saved play time, paints it, and waits for
	// the clear dialog's buttons.
	static void ClearHeart(int playTime)
	{
		Open(board: HeartWith(1, 0), playTime: playTime);
		Key("Right");
		Run("click btnPaint");
		Assert.True(GameStatusManager.IsGameClear);
		Wait(7);
	}

	[Fact]
	public void OpenPuzzleLaysOutCluesAndBoardAndRestoresProgress()
	{
		var board = Open(board: "1,2,0,0,0,91,92," + string.Join(",", Enumerable.Repeat(0, 18)), playTime: 75);
		Assert.Equal("1 1|5|5|3|1", Clues(true));
		Assert.Equal("2|4|4|4|2", Clues(false));
		var cells = board.GetBlockClassArrFunc();
		Assert.Equal(25, cells.Length);
		var hints = GameObject.Find("HintNumManager").GetComponent<HintNumManager>();
		Assert.Equal(hints.GetHintNumBGArrFunc(false)[2][0].transform.position.x, cells[7].transform.position.x);
		Assert.Equal(hints.GetHintNumBGArrFunc(true)[1][0].transform.position.y, cells[7].transform.position.y);
		Assert.True(Find("LineRootGO").transform.childCount > 0);
		Assert.Equal("1,2,0,0,0,91,92", string.Join(",", Cells().Take(7)));
		Assert.True(Blue(0) && Blue(5) && !Blue(1) && !Blue(6));
		Assert.Equal(5, Game.ClearImageTexture2D.width);
		Assert.True(ES2.Exists("GameData/LocalCacheQData/id10001/id10001.mlgc"));
		Assert.True(Audio("AudioBGM").isPlaying);
		Assert.Equal("bgmGame", Audio("AudioBGM").clip.name);
		Wait(2);
		Assert.InRange(Game.PlayTime, 77f, 79f);
		Assert.Equal("01:" + ((int)Game.PlayTime % 60).ToString("00"), Text("textPlayTime"));
	}

	[Fact]
	public void MissingQuestionShowsErrorsAndGoesBackToSelectStage()
	{
		Open(index: 1, drop: "id10002");
		Assert.Null(Game.ClearImageTexture2D);
		var seen = "";
		for (int i = 0; i < 5 && Find("CanvasErrorDialog"); i++)
		{
			seen += Text("CanvasErrorDialog/textMessage") + "\n";
			Run("click CanvasErrorDialog/btnOK");
			HostCommands.Frames(3);
		}
		Assert.Contains("code:q002", seen);
		Assert.Contains("code:qm001", seen);
		Assert.Equal("SelectStage", SceneManager.GetActiveScene().name);
		List();
		Assert.NotNull(Find("content/btnQuestion(Clone)"));
	}

	[Fact]
	public void ArrowKeysAndDragMoveTheCursor()
	{
		var board = Open();
		Key("Right");
		Key("Down");
		Assert.Equal(6, board.SelectBlockNum);
		Assert.Equal(board.GetBlockClassArrFunc()[6].transform.position, Find("selectFrameGO").transform.position);
		Drag(0, -60);
		Assert.Equal(11, board.SelectBlockNum);
		Drag(60, 10);
		Assert.Equal(12, board.SelectBlockNum);
		// A press on a clear pixel of a key passes through.
		var clear = new Texture2D(4, 4);
		clear.SetPixels(new Color[16]);
		Find("Canvas").transform.Find("JyuujiKeyGO/Up").GetComponent<MeshRenderer>().material.mainTexture = clear;
		Key("Up");
		Assert.Equal(12, board.SelectBlockNum);
	}

	[Fact]
	public void DrawButtonsPaintCrossEraseAndMirrorOnTheMonitor()
	{
		var board = Open(board: HeartWith(0, 0, 1, 0, 2, 0, 5, 92, 6, 0));
		Run("click btnPaint");
		Assert.Equal(1, Cells()[0]);
		Assert.True(Blue(0));
		Assert.Equal("x:1 y:1", Text("textBlockContinuityStatus"));
		Key("Right");
		Run("click btnPaint");
		Assert.Equal("x:2 y:1", Text("textBlockContinuityStatus"));
		Key("Up");
		Key("Down");
		Run("click btnCross");
		Assert.Equal(2, Cells()[1]);
		Assert.False(Blue(1));
		Assert.Equal("x:0 y:0", Text("textBlockContinuityStatus"));
		Key("Left");
		Key("Right");
		Run("click btnErase");
		Assert.Equal(0, Cells()[1]);
		Assert.Equal("x:2 y:2", Text("textBlockContinuityStatus"));
		// A locked cell keeps its state.
		Key("Left");
		Key("Down");
		Run("click btnPaint");
		Assert.Equal(92, Cells()[5]);
		// A double tap holds paint: moves paint as they go, until another draw button.
		Key("Right");
		Run("click btnPaint");
		Run("click btnPaint");
		Key("Up");
		Assert.Equal(1, Cells()[1]);
		Key("Right");
		Assert.Equal(1, Cells()[2]);
		Assert.True(Blue(2));
		Run("click btnErase");
		Key("Down");
		Assert.Equal(0, Cells()[2]);
		Assert.Equal(Answer[7], Cells()[7]);
		Assert.Equal(7, board.SelectBlockNum);
	}

	[Fact]
	public void UndoRedoAndAutosaveAfterFiveSeconds()
	{
		var board = Open();
		Run("click btnPaint");
		Key("Right");
		Run("click btnPaint");
		Run("click btnUndo");
		Assert.Equal("1,0", string.Join(",", Cells().Take(2)));
		Assert.False(Blue(1));
		Assert.Equal(0, board.SelectBlockNum);
		Run("click btnRedo");
		Assert.Equal("1,1", string.Join(",", Cells().Take(2)));
		Assert.True(Blue(1));
		Assert.Equal(1, board.SelectBlockNum);
		string path = "GameData/QuestionState/Q10001/SaveBlockStateArr_Q10001.es";
		Assert.False(ES2.Exists(path));
		Wait(5);
		Run("tap 600 600");
		Assert.Equal("1,1," + string.Join(",", Enumerable.Repeat(0, 23)), ES2.Load<string>(path));
		Assert.InRange(Data.GetSaveQuestionPlayTimeFunc("10001"), 5, 7);
		var image = ES2.LoadImage("GameData/QuestionState/Q10001/SaveBlockStateImage_Q10001.png");
		Assert.Equal(Color.blue, image.GetPixel(1, 4));
	}

	[Fact]
	public void HintsRevealLockedCorrectCellsForCoins()
	{
		Open();
		Kept<CoinManager>().AddCoinFunc(90);
		int Correct() => Cells().Where((s, i) => s == (Answer[i] == 1 ? 91 : 92)).Count();
		Run("click BtnHintBarManager");
		Run("click btnHintMiss1");
		Wait(0.5f);
		Assert.Equal(1, Correct());
		Assert.Equal(1, Cells().Count(s => s > 90));
		Assert.Equal(80, Kept<CoinManager>().GetTotalCoinNumFunc());
		Assert.Equal("80", Text("textCoinNum"));
		int Sounds(string clip) => Audio("AudioSE").OneShotClips.Count(c => c.name == clip);
		Assert.Equal(1, Sounds("seParticle"));
		Assert.NotNull(Find("HintManager/hintParticle(Clone)"));
		Run("click BtnHintBarManager");
		Run("click btnHint9Block");
		Wait(1);
		Assert.Equal(2, Sounds("seParticle"));
		int after9 = Correct();
		Assert.InRange(after9, 4, 10);
		Assert.Equal(after9, Cells().Count(s => s > 90));
		Run("click BtnHintBarManager");
		Run("click btnHintLine1");
		Wait(1);
		Assert.True(Correct() > after9);
		Assert.Equal(Correct(), Cells().Count(s => s > 90));
		Assert.Equal(1, Sounds("seParticle2"));
		Assert.Equal(0, Kept<CoinManager>().GetTotalCoinNumFunc());
		// Too few coins: refused.
		string before = CellStr();
		Run("click BtnHintBarManager");
		Run("click btnHintMiss1");
		Wait(1);
		Assert.Equal(before, CellStr());
	}

	[Fact]
	public void ClearSavesRewardsOnceAndOkReturnsToSelectStage()
	{
		ClearHeart(50);
		float time = Game.PlayTime;
		Assert.True(Data.GetSaveClearQuestionIsClearFunc("10001"));
		Assert.Equal((int)time, Data.GetSaveClearQuestionBestTimeFunc("10001"));
		Assert.Equal(0, Data.GetSaveQuestionPlayTimeFunc("10001"));
		Assert.False(ES2.Exists("GameData/QuestionState/Q10001/SaveBlockStateArr_Q10001.es"));
		Assert.Equal(4, Kept<DiaManager>().GetTotalDiaNumFunc());
		Assert.Equal(0, Data.GetCntNumFunc("clearQcntForReview"));
		Assert.Equal("No.1 『heart』", Text("GameClearRootGO/AnimeRootGO/textQName"));
		Assert.Equal("0:" + (int)time, Text("GameClearRootGO/AnimeRootGO/textClearTime"));
		Assert.Equal("00:" + (int)time, Text("DialogGetClearBonusDia/animeRootGO/textPlayTime"));
		Assert.Equal("01:03", Text("DialogGetClearBonusDia/animeRootGO/textTargetClearTime"));
		Assert.Contains(Audio("AudioSE").OneShotClips, c => c.name == "seGameClear");
		Run("click GameClearRootGO/AnimeRootGO/btnOK");
		HostCommands.Frames(2);
		Assert.Equal("SelectStage", SceneManager.GetActiveScene().name);
		// The second clear pays no diamonds and shows no bonus dialog.
		List();
		ES2.Save(HeartWith(1, 0), "GameData/QuestionState/Q10001/SaveBlockStateArr_Q10001.es");
		Run("click content/btnQuestion(Clone)[0]");
		Until(() => Board && Board.IsInited);
		Key("Right");
		Run("click btnPaint");
		Wait(7);
		Assert.True(GameStatusManager.IsGameClear);
		Assert.Equal(4, Kept<DiaManager>().GetTotalDiaNumFunc());
		Assert.Null(Find("DialogGetClearBonusDia"));
		Assert.NotNull(Find("GameClearRootGO/AnimeRootGO/btnOK"));
	}

	// Daily challenge from Title (level 3: the review counter counts); once a day
	[Fact]
	public void DailyChallengeClearPaysCoinsOnOk()
	{
		Start("Title");
		string daily = "GameData/DailyChallenge/DailyChallengeQIDEveryDayData.es";
		ES2.Save(System.DateTime.Today + ",id30001,False", daily);
		ES2.Save(string.Join(",", Enumerable.Range(0, 225).Select(i => i > 0 && i / 15 % 2 == 0 ? 1 : 0)), "GameData/QuestionState/Q30001/SaveBlockStateArr_Q30001.es");
		Run("click btnDailyChallenge");
		Until(() => Board && Board.IsInited);
		Assert.Equal(3, StatusManager.SelectLevel);
		Run("click btnPaint");
		Assert.True(GameStatusManager.IsGameClear);
		Wait(7);
		Assert.Equal("No.1 『stripes』", Text("GameClearRootGO/AnimeRootGO/textQName"));
		Assert.Equal(1, Data.GetCntNumFunc("clearQcntForReview"));
		int coins = Kept<CoinManager>().GetTotalCoinNumFunc();
		Run("click GameClearRootGO/AnimeRootGO/btnOK");
		HostCommands.Frames(2);
		Assert.Equal(coins + 10, Kept<CoinManager>().GetTotalCoinNumFunc());
		Assert.EndsWith(",True", ES2.Load<string>(daily));
		Assert.Equal("SelectStage", SceneManager.GetActiveScene().name);
		Run("load Title");
		Run("click btnDailyChallenge");
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ShareButtonsHandTextAndA640PictureToTheShareStandIns()
	{
		ClearHeart(125);
		string text = "5ｘ5 No.1 『heart』2分" + ((int)Game.PlayTime - 120).ToString("00") + "秒でクリア！";
		Run("click GameClearRootGO/AnimeRootGO/btnTwitter");
		HostCommands.Frames(2);
		Assert.Contains("Twitter share: " + text + "\n#ロジック2018 https://app.example/download / picture 640x640", Log);
		Run("click GameClearRootGO/AnimeRootGO/btnInsta");
		Assert.Contains("Instagram share: " + text + " / picture 640x640", Log);
		Assert.Equal(5, Get<Image>("GameClearRootGO/AnimeRootGO/imageGameClear").sprite.texture.width);
		Assert.Equal(5, Game.ClearImageTexture2D.width);
		// Stage select's big-mode picture and the big-mode completion, once all 64 panels are cleared.
		Run("click GameClearRootGO/AnimeRootGO/btnOK");
		for (int k = 1; k <= 64; k++) Data.SetSaveClearQuestionIsClearFunc(true, "99001" + k);
		List();
		Run("click btnLevel5");
		Wait(8);
		Log.Clear();
		foreach (var path in new[] { "Canvas/btnTwitter", "Canvas/btnInsta", "BigmodeComplete/btnTwitter", "BigmodeComplete/btnInsta" })
			Run("click " + path);
		HostCommands.Frames(2);
		Assert.Equal(80, Get<Image>("BigmodeComplete/imageComplete").sprite.texture.width);
		Assert.Equal(80, Get<Image>("btnRootBigmodeGO/imageBigmodeBW").sprite.texture.width);
		Assert.Equal(new[] { "Instagram share:  『1 heart』 / picture 640x640", "Instagram share: 160ｘ160 『bigring』 / picture 640x640",
			"Twitter share: 160ｘ160 『bigring』\n#ロジック2018 https://share.example/logic / picture 640x640",
			"Twitter share: 160ｘ160 『heart』\n#ロジック2018 https://app.example/download / picture 640x640" }, Log.OrderBy(l => l, System.StringComparer.Ordinal));
	}

	[Fact]
	public void ResetClearsBoardTimeMonitorAndHistory()
	{
		Open(board: HeartWith(0, 91), playTime: 100);
		Key("Right");
		Run("click btnCross");
		Run("click Canvas/btnReset");
		Assert.All(Cells(), s => Assert.Equal(0, s));
		Assert.All(Enumerable.Range(0, 25), i => Assert.False(Blue(i)));
		Assert.True(Game.PlayTime < 0.1f);
		Assert.Equal(0, Data.GetSaveQuestionPlayTimeFunc("10001"));
		Assert.False(ES2.Exists("GameData/QuestionState/Q10001/SaveBlockStateArr_Q10001.es"));
		Run("click btnUndo");
		Assert.All(Cells(), s => Assert.Equal(0, s));
		Wait(1.1f);
		Assert.Equal("00:01", Text("textPlayTime"));
	}

	// Rules: clue numbers of rows and columns (runs at both edges, an empty line gives 0) and the
	// square size, from a question text with line breaks and spaces.
	[Fact]
	public void CluesAndSizeComeFromTheQuestionCells()
	{
		Start("SelectStage");
		File.WriteAllText(Path.Combine(Server, "id10002", "id10002.mlgc"),
			"1,1,0,1,1,\r\n0,0,0,0,0,\r\n1, 0,1,0,1,\r\n1,0,0,1,0,\r\n0,1,1,1,1,\r\n");
		List(1);
		Run("click content/btnQuestion(Clone)[1]");
		Until(() => Board && Board.IsInited);
		Assert.Equal(5, GameStatusManager.Col);
		Assert.Equal(5, GameStatusManager.Row);
		Assert.Equal(25, Board.GetBlockClassArrFunc().Length);
		Assert.Equal("2 2|0|1 1 1|1 1|4", Clues(true));
		Assert.Equal("1 2|1 1|1 1|1 2|1 1 1", Clues(false));
	}

	// Rules: undo stops at the first state, redo at the last, and a draw after undo drops the redo.
	[Fact]
	public void UndoAndRedoStopAtTheirBounds()
	{
		var board = Open();
		Run("click btnPaint");
		Key("Right");
		Run("click btnPaint");
		for (int i = 0; i < 3; i++) Run("click btnUndo");
		Assert.All(Cells(), s => Assert.Equal(0, s));
		Assert.Equal(0, board.SelectBlockNum);
		for (int i = 0; i < 3; i++) Run("click btnRedo");
		Assert.Equal("1,1,0", string.Join(",", Cells().Take(3)));
		Run("click btnUndo");
		Key("Right");
		Key("Right");
		Run("click btnPaint");
		Run("click btnUndo");
		Assert.Equal("1,0,0", string.Join(",", Cells().Take(3)));
		Run("click btnRedo");
		Run("click btnRedo");
		Assert.Equal("1,0,1", string.Join(",", Cells().Take(3)));
	}

	// Rules: a clear needs the painted cells to be exactly the answer; crosses count as unpainted,
	// hint-locked paint as painted.
	[Fact]
	public void ClearNeedsExactlyTheAnswerCellsPainted()
	{
		Open(board: HeartWith(0, 1, 1, 91, 6, 2));
		Run("click btnCross");
		Assert.False(GameStatusManager.IsGameClear);
		Key("Right");
		Key("Down");
		Run("click btnPaint");
		Assert.True(GameStatusManager.IsGameClear);
	}

	// Rules: the cursor wraps at each edge, by arrow keys and by drag.
	[Fact]
	public void CursorWrapsAtEachEdge()
	{
		var board = Open();
		void DragTo(string a) => Drag(a == "Left" ? -60 : a == "Right" ? 60 : 0, a == "Up" ? 60 : a == "Down" ? -60 : 0);
		int[] Moves(System.Action<string> move, string aims) => aims.Split(' ').Select(a => { move(a); return board.SelectBlockNum; }).ToArray();
		// From the top-left corner out and back over each edge, then from the bottom-right one.
		Assert.Equal(new[] { 20, 0, 4, 0 }, Moves(Key, "Up Down Left Right"));
		Assert.Equal(new[] { 20, 0, 4, 0 }, Moves(DragTo, "Up Down Left Right"));
		Assert.Equal(new[] { 4, 24, 20, 24 }, Moves(Key, "Left Up Right Left"));
		Assert.Equal(new[] { 4, 24, 20, 24 }, Moves(DragTo, "Down Up Right Left"));
	}

	// Rules: the continuity counter counts like cells through the selected one (locked paint with
	// paint, white with white), stops at row ends and shows 0 on a cross.
	[Fact]
	public void ContinuityCounterCountsLikeCellsInRowAndColumn()
	{
		Open(board: "0,0,2,1,1,1,91,1,0,0,0,1,0,0,0,0,1,0,0,0,0,0,0,0,0");
		string Counter() => Text("textBlockContinuityStatus");
		Key("Right");
		Key("Right");
		Assert.Equal("x:0 y:0", Counter());
		Key("Right");
		Key("Right");
		Assert.Equal("x:2 y:1", Counter());
		Key("Right");
		Key("Down");
		Assert.Equal("x:3 y:1", Counter());
		Key("Right");
		Assert.Equal("x:3 y:3", Counter());
		Key("Right");
		Key("Right");
		Assert.Equal("x:2 y:4", Counter());
	}

	// Rules: times show as mm:ss, minutes past an hour uncapped (target time 900+2*130+1 s at level 4).
	[Fact]
	public void TimesShowAsMinutesAndSeconds()
	{
		Open(level: 4, playTime: 3725);
		Assert.Equal("z/z19:21", Text("textTargetClearTime"));
		Assert.StartsWith("62:0", Text("textPlayTime"));
	}

	// Rules: the one-cell hint takes the only unsolved cell, the 3x3 hint is clipped at the edges
	// and the row hint takes the whole row.
	[Fact]
	public void HintsRevealOneCellA3x3BlockOrARow()
	{
		var board = Open();
		Kept<CoinManager>().AddCoinFunc(1000);
		string Reveal(string button, int target)
		{
			Run("click Canvas/btnReset");
			for (int i = 0; i < 25; i++)
				if (i == target) continue;
				else if (Answer[i] == 1) board.SetCrossBlockFunc(i, true);
				else board.SetPaintBlockFunc(i, true);
			Run("click BtnHintBarManager");
			Run("click " + button);
			Wait(1.5f);
			return string.Join(",", Cells().Select((s, i) => s == (Answer[i] == 1 ? 91 : 92) ? i : -1).Where(i => i >= 0));
		}
		Assert.Equal("12", Reveal("btnHintMiss1", 12));
		Assert.Equal("0,1,5,6", Reveal("btnHint9Block", 0));
		Assert.Equal("3,4,8,9,13,14", Reveal("btnHint9Block", 9));
		Assert.Equal("6,7,8,11,12,13,16,17,18", Reveal("btnHint9Block", 12));
		Assert.Equal("15,16,17,18,19", Reveal("btnHintLine1", 17));
	}

	// Rules: a cached answer picture that fails to load is deleted and fetched again.
	[Fact]
	public void BrokenCachedPictureIsFetchedAgain()
	{
		Start("SelectStage");
		string cache = Path.Combine(Save, "GameData/LocalCacheQData/id10001/id10001.png");
		Directory.CreateDirectory(Path.GetDirectoryName(cache));
		File.WriteAllText(cache, "not a png");
		List();
		Run("click content/btnQuestion(Clone)[0]");
		Until(() => Board && Board.IsInited && Game.ClearImageTexture2D);
		Assert.Equal(5, Game.ClearImageTexture2D.width);
		Assert.Equal(5, ES2.LoadImage("GameData/LocalCacheQData/id10001/id10001.png").width);
	}
}
