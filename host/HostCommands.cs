// The typed input: one command a line, run against the engine stand-in. Output goes through Debug.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HostCommands
{
	const float Step = 1f / 30f;
	Vector3 _pointer;

	// Points the game at the content server and the save folder and registers scenes and resources.
	public HostCommands(string serverUrl, string saveDir)
	{
		StatusManager.ServerBaseURL = serverUrl;
		Application.persistentDataPath = Directory.CreateDirectory(saveDir).FullName;
		Scenes.Register();
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.RunFrame(Step);
	}

	// Runs one command line; false after quit. A command that cannot be carried out says why.
	public bool Run(string line)
	{
		string[] a = (line ?? "quit").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		string A(int i) => i < a.Length ? a[i] : throw new TargetEx("missing argument");
		try
		{
			switch (a[0])
			{
				case "quit": return false;
				case "load":
					string now = SceneManager.GetActiveScene().name;
					if (!string.IsNullOrEmpty(now)) StatusManager.OldSceneName = now;
					StatusManager.NowSceneName = A(1);
					SceneManager.LoadScene(a[1]);
					Frames(2);
					break;
				case "wait": Frames(Math.Max(1, (int)Math.Round(F(A(1)) / Step))); break;
				case "click": A(1); Click(Rest(line, 1)); break;
				case "tap": Pointer(a, true); Pointer(a, false); break;
				case "press": case "move": Pointer(a, true); break;
				case "release": Pointer(a, false); break;
				case "type":
					var f = Need(A(1)).GetComponent<InputField>() ?? throw new TargetEx(a[1] + " has no InputField");
					f.text = Rest(line, 2);
					Frames(1);
					break;
				case "gyro":
					Input.SetGyro(new Quaternion(F(A(1)), F(A(2)), F(A(3)), F(A(4))));
					Frames(1);
					break;
				case "show":
					var sb = new StringBuilder();
					if (a.Length > 1) Show(Need(Rest(line, 1)), 0, sb);
					else foreach (var r in Engine.RootObjects.ToList()) if (r.activeSelf) Show(r, 0, sb);
					Debug.Log(sb.ToString().TrimEnd('\n'));
					break;
				default: Debug.Log("unknown command: " + a[0] + " (load, wait, click, tap, press, move, release, type, gyro, show, quit)"); break;
			}
		}
		catch (Exception e) { Debug.Log("cannot " + line.Trim() + ": " + (e is TargetEx || e is FormatException ? e.Message : e.ToString())); }
		return true;
	}

	class TargetEx : Exception { public TargetEx(string m) : base(m) { } }

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// The line after its first skip words, inner spaces kept.
	static string Rest(string line, int skip)
	{
		string[] w = line.Trim().Split(' ', skip + 1, StringSplitOptions.RemoveEmptyEntries);
		return w.Length > skip ? w[skip].Trim() : "";
	}

	void Pointer(string[] a, bool pressed)
	{
		if (a.Length > 2) _pointer = new Vector3(F(a[1]), F(a[2]), 0);
		Input.SetMouse(_pointer, pressed);
		Frames(2);
	}

	static void Click(string path)
	{
		var go = Need(path);
		var b = go.GetComponent<Button>() ?? throw new TargetEx(path + " has no Button");
		if (!b.enabled || !b.interactable) throw new TargetEx(path + " is not interactable");
		if (go.transform.lossyScale.x == 0 || go.transform.lossyScale.y == 0) throw new TargetEx(path + " is not on screen yet (scale 0)");
		b.onClick.Invoke();
		Frames(1);
	}

	// The active object at a path of names from a root ("Canvas/btnUndo"), or whose path ends so; of
	// several, the last drawn (topmost). "name[2]" picks the third active one of that name among its siblings.
	public static GameObject Find(string path) => Walk(Engine.RootObjects.Where(r => r.activeSelf), path.Trim('/').Split('/'), 0, true);

	static GameObject Need(string path) => Find(path) ?? throw new TargetEx("no active object " + path);

	// parts[i..] from these siblings, topmost first; anywhere: the path may also start below them.
	static GameObject Walk(IEnumerable<GameObject> kids, string[] parts, int i, bool anywhere)
	{
		var named = kids.Where(k => Match(k, parts[i], out _)).ToList();
		Match(null, parts[i], out int want);
		if (want >= 0) named = named.Skip(want).Take(1).ToList();
		foreach (var go in kids.Reverse())
		{
			var hit = !named.Contains(go) ? null : i == parts.Length - 1 ? go : Walk(Kids(go), parts, i + 1, false);
			if (!hit && anywhere) hit = Walk(Kids(go), parts, 0, true);
			if (hit) return hit;
		}
		return null;
	}

	static bool Match(GameObject go, string part, out int index)
	{
		index = -1;
		int k = part.LastIndexOf('[');
		if (k > 0 && part.EndsWith("]") && int.TryParse(part.Substring(k + 1, part.Length - k - 2), out index)) part = part.Substring(0, k);
		return go && go.name == part;
	}

	static IEnumerable<GameObject> Kids(GameObject go)
	{
		var t = go.transform;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) yield return t.GetChild(i).gameObject;
	}

	// One line per active object: name, screen rect (centre and size, pixels, y up), then what it shows.
	static void Show(GameObject go, int depth, StringBuilder sb)
	{
		var t = go.transform;
		var p = t.position;
		sb.Append(' ', depth * 2).Append(go.name);
		if (t.parent || go.GetComponent<Canvas>())
		{
			var rt = go.GetComponent<RectTransform>();
			var s = t.lossyScale;
			sb.Append(" (").Append(Mathf.RoundToInt(p.x + Screen.width / 2f)).Append(',').Append(Mathf.RoundToInt(p.y + Screen.height / 2f))
			  .Append(' ').Append(Mathf.RoundToInt(rt.sizeDelta.x * s.x)).Append('x').Append(Mathf.RoundToInt(rt.sizeDelta.y * s.y)).Append(')');
		}
		float z = t.localEulerAngles.z;
		if (Mathf.Abs(z) > 0.5f && Mathf.Abs(z - 360) > 0.5f) sb.Append(" rot=").Append(Mathf.RoundToInt(z));
		var liquid = go.GetComponent<LiquidVolumeFX.LiquidVolume>();
		if (liquid) sb.Append(" liquid=").Append(liquid.level.ToString("0.00", CultureInfo.InvariantCulture));
		var audio = go.GetComponent<AudioSource>();
		if (audio && audio.isPlaying && audio.clip) sb.Append(" playing=").Append(audio.clip.name);
		if (audio && audio.OneShotClips.Count > 0) sb.Append(" oneShots=").Append(audio.OneShotClips.Count).Append(" last=").Append(audio.OneShotClips[^1].name);
		var cv = go.GetComponent<Canvas>();
		if (cv && !cv.enabled) sb.Append(" [canvas off]");
		var b = go.GetComponent<Button>();
		if (b) sb.Append(b.interactable ? " [button]" : " [button off]");
		var img = go.GetComponent<Image>();
		if (img && img.enabled && img.sprite) sb.Append(" img=").Append(img.sprite.name != "" ? img.sprite.name : img.sprite.rect.width + "x" + img.sprite.rect.height);
		var g = go.GetComponent<Graphic>();
		if (g && g.enabled && g.color != Color.white) sb.Append(" color=").Append(Hex(g.color));
		var txt = go.GetComponent<Text>();
		if (txt && txt.enabled && !string.IsNullOrEmpty(txt.text)) sb.Append(" \"").Append(txt.text.Replace("\n", "\\n")).Append('"');
		var f = go.GetComponent<InputField>();
		if (f) sb.Append(" input=\"").Append(f.text).Append('"');
		sb.Append('\n');
		foreach (var c in Kids(go)) if (!f || c != f.textComponent.gameObject) Show(c, depth + 1, sb);
	}

	static string Hex(Color c) => "#" + ((int)(c.r * 255)).ToString("x2") + ((int)(c.g * 255)).ToString("x2") + ((int)(c.b * 255)).ToString("x2") + ((int)(c.a * 255)).ToString("x2");
}
