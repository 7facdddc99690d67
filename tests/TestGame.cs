// The shared fixture: a fresh engine, game statics, save folder and content server for each test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	public static readonly List<string> Log = new List<string>();
	public static HostCommands Host;
	public static string Save, Server;

	// The 5x5 heart of id10001 (row-major, 1 = painted).
	public const string Heart = "0,1,0,1,0,1,1,1,1,1,1,1,1,1,1,0,1,1,1,0,0,0,1,0,0,";

	static List<(FieldInfo f, object v)> _statics;
	static string _root;

	// Resets everything, writes the content (without the dropped ids, e.g. "id10002" or
	// "id99001_3"), makes the host on a new save folder, loads the scene and runs frames until
	// the question list is in.
	public static HostCommands Start(string scene = "Title", params string[] drop)
	{
		Log.Clear();
		Debug.LogHandler = Log.Add;
		if (_root != null && Directory.Exists(_root)) Directory.Delete(_root, true);
		_root = Path.Combine(Path.GetTempPath(), "nonotest", Guid.NewGuid().ToString("N"));
		Save = Path.Combine(_root, "save");
		Server = Path.Combine(_root, "server") + "/";
		Content(Server, drop);
		return Restart(scene);
	}

	// A new run of the game (engine and statics reset) on the same save folder and content.
	public static HostCommands Restart(string scene)
	{
		Engine.Reset();
		Statics();
		Host = new HostCommands(new Uri(Server).AbsoluteUri, Save);
		Run("load " + scene);
		Until(() => StatusManager.IsInitedJsonFile);
		HostCommands.Frames(5);
		return Host;
	}

	// Game statics back to their first values (snapshot at first use).
	static void Statics()
	{
		if (_statics == null)
		{
			_statics = new List<(FieldInfo, object)>();
			foreach (var t in typeof(StatusManager).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) _statics.Add((f, f.GetValue(null)));
			}
		}
		foreach (var (f, v) in _statics) f.SetValue(null, v is Array a ? a.Clone() : v);
	}

	public static void Run(string command) => Host.Run(command);

	public static void Wait(float seconds) => Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

	public static void Until(Func<bool> done, int maxFrames = 300)
	{
		for (int i = 0; i < maxFrames && !done(); i++) HostCommands.Frames(1);
	}

	public static GameObject Find(string path) => HostCommands.Find(path);

	public static T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();

	// The kept manager of that type (on the object named after it).
	public static T Kept<T>() where T : Component => GameObject.Find(typeof(T).Name).GetComponent<T>();

	public static bool Logged(string part) => Log.Any(l => l.Contains(part));

	public static string Text(string path) => Get<UnityEngine.UI.Text>(path).text;

	// The question list and files: lv1 10001 heart and 10002, lv2-4 one each, lv5 big mode
	// 99001 with 64 panels of 10x10 and 99002 with 4, each with _bw, _color and _name pictures.
	static void Content(string dir, string[] drop)
	{
		var lv = new List<string>[5];
		for (int i = 0; i < 5; i++) lv[i] = new List<string>();
		void Q(int level, string id, string name, int qLv, string cells, int side, string folder = "")
		{
			lv[level - 1].Add("{\"id\":\"" + id + "\",\"name\":\"" + name + "\",\"lv\":\"" + qLv + "\"}");
			if (drop.Contains(id)) return;
			string d = Path.Combine(dir, folder, id);
			Directory.CreateDirectory(d);
			File.WriteAllText(Path.Combine(d, id + ".mlgc"), cells);
			File.WriteAllBytes(Path.Combine(d, id + ".png"), Png(side, cells.Split(',')));
		}
		string Cells(int side, Func<int, int, bool> on)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < side * side; i++) sb.Append(on(i / side, i % side) ? "1," : "0,");
			return sb.ToString();
		}
		Q(1, "id10001", "heart", 1, Heart, 5);
		Q(1, "id10002", "cross", 5, Cells(5, (y, x) => x == 2 || y == 2), 5);
		Q(2, "id20001", "ring", 45, Cells(10, (y, x) => x == 0 || y == 0 || x == 9 || y == 9), 10);
		Q(3, "id30001", "stripes", 90, Cells(15, (y, x) => y % 2 == 0), 15);
		Q(4, "id40001", "box", 130, Cells(20, (y, x) => x < 10), 20);
		foreach (var (b, n) in new[] { ("id99001", 64), ("id99002", 4) })
		{
			for (int k = 1; k <= n; k++) Q(5, b + "_" + k, b == "id99001" ? "bigring" : "bigdot", 160, Cells(10, (y, x) => (x + y + k) % 3 == 0), 10, b);
			foreach (string kind in new[] { "_bw", "_color", "_name" })
				if (!drop.Contains(b + kind))
					File.WriteAllBytes(Path.Combine(dir, b, b + kind + ".png"), Png(80, Cells(80, (y, x) => x % 10 != 0).Split(',')));
		}
		File.WriteAllText(Path.Combine(dir, "questionList.json"),
			"{" + string.Join(",", Enumerable.Range(0, 5).Select(i => "\"lv" + (i + 1) + "\":[" + string.Join(",", lv[i]) + "]")) + "}");
	}

	// A side x side picture, painted cells black, the rest white; top row first.
	static byte[] Png(int side, string[] cells)
	{
		var t = new Texture2D(side, side);
		for (int i = 0; i < side * side; i++) t.SetPixel(i % side, side - 1 - i / side, cells[i] == "1" ? Color.black : Color.white);
		t.Apply();
		return t.EncodeToPNG();
	}
}
