// The host's part (what Unity does for the game): registers the scenes and prefabs, starts the menu scene as the game
// starts and runs the input commands of ../shared/DESIGN.md ("The example").
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each command line goes through Run, which returns null when there is nothing to print and
/// otherwise a one-line answer or error text. Commands that act on the game finish by running at
/// least one frame, so their effects are visible to the next command.
/// </summary>
public static class Host {
	/// <summary>
	/// Numbers in commands are parsed with the invariant culture, so "1.5" always uses a dot
	/// whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Must run before Start: LoadSceneNow("menu") can only build a scene whose builder was
	/// registered here, and the scene scripts load their prefabs by the paths Prefabs.Register
	/// adds.
	/// </summary>
	public static void Setup() {
		Engine.RegisterScene("menu", MenuScene.Build);
		Engine.RegisterScene("editor", EditorScene.Build);
		Engine.RegisterScene("game", GameScene.Build);
		Prefabs.Register();
	}

	/// Starts the menu, as the game starts; "editor [LEVEL]" and "game LEVEL" go on through the menu's own handlers.
	public static void Start(params string[] args) {
		Engine.LoadSceneNow("menu");
		// The menu gets 30 frames to run its start-up before any command-line argument acts on it.
		Engine.Frames(30);
		// "editor" with no level name passes null; "game" with no level name matches neither check
		// and leaves the menu open.
		if (args.Length > 0 && args[0] == "editor") MenuScene.GoEditor(args.Length > 1 ? args[1] : null);
		if (args.Length > 1 && args[0] == "game") MenuScene.GoGame(args[1]);
	}

	/// Waits until the scene with this name is loaded (the loading canvas takes a few frames).
	public static void WaitScene(string name, int maxFrames = 600) {
		// The loop gives up after maxFrames without reporting it, and the five extra frames run
		// either way.
		for (int i = 0; i < maxFrames && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != name; i++) Engine.Frame();
		Engine.Frames(5);
	}

	/// <summary>
	/// Falls back from GameObject.Find to a scan of every object, preferring an active match, so
	/// inactive panels can still be found by name.
	/// </summary>
	public static GameObject Find(string name) =>
		GameObject.Find(name) ?? Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? Engine.All().FirstOrDefault(g => g.name == name);

	/// <summary>
	/// z is always 0; a bad number throws FormatException, which Run's catch turns into "error:
	/// ...".
	/// </summary>
	static Vector3 Point(string x, string y) => new Vector3(float.Parse(x, Inv), float.Parse(y, Inv), 0f);

	public static string Run(string line) {
		// A quoted run becomes one token without its quotes: send MainCamera show_popup "Save
		// level?" gives the four tokens send, MainCamera, show_popup and Save level?.
		var a = System.Text.RegularExpressions.Regex.Matches(line.Trim(), "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
		// Blank lines and lines whose first token starts with # produce no answer.
		if (a.Length == 0 || a[0].StartsWith("#")) return null;
		// A command given too few tokens throws IndexOutOfRangeException here, which becomes an
		// error answer instead of stopping the loop.
		try {
			switch (a[0]) {
				case "frames": Engine.Frames(int.Parse(a[1])); return null;
				case "tap":
					// Press and release fall in separate frames, so each is seen by exactly one
					// frame.
					Input.SetMousePosition(Point(a[1], a[2])); Input.SetMouseButton(0, true); Engine.Frame();
					Input.SetMouseButton(0, false); Engine.Frame(); return null;
				case "down": Input.SetMousePosition(Point(a[1], a[2])); Input.SetMouseButton(0, true); Engine.Frame(); return null;
				// Moves only the pointer and keeps the button state, so down, move, move, up makes
				// a drag.
				case "move": Input.SetMousePosition(Point(a[1], a[2])); Engine.Frame(); return null;
				case "up": Input.SetMouseButton(0, false); Engine.Frame(); return null;
				// With no third token the key goes down; any third token other than "down"
				// releases it.
				case "key": Input.SetKey(a[1], a.Length < 3 || a[2] == "down"); Engine.Frame(); return null;
				case "click": {
					var go = Find(a[1]);
					var s = go?.GetComponent<Selectable>();
					if (s == null) return "no control " + a[1];
					// One frame runs even when the press did nothing.
					bool pressed = s.Press();
					Engine.Frame();
					return pressed ? null : a[1] + " is not clickable";
				}
				case "send": {
					var go = Find(a[1]);
					if (go == null) return "no object " + a[1];
					// Tokens after the message name are joined by spaces and typed by Arg, e.g.
					// "send Row set_mission_time 12.5" sends the float 12.5.
					if (a.Length > 3) go.SendMessage(a[2], Arg(string.Join(" ", a.Skip(3)))); else go.SendMessage(a[2]);
					Engine.Frame();
					return null;
				}
				case "set": {
					var go = Find(a[1]);
					var v = string.Join(" ", a.Skip(2));
					if (go == null) return "no control " + a[1];
					// The first matching component wins; for a Toggle every value other than 1,
					// true or on turns it off.
					if (go.GetComponent<Slider>() is Slider sl) sl.value = float.Parse(v, Inv);
					else if (go.GetComponent<Toggle>() is Toggle t) t.isOn = v == "1" || v == "true" || v == "on";
					else if (go.GetComponent<InputField>() is InputField f) { f.text = v; f.onEndEdit.Invoke(f.text); } // typed, then Enter: the edit ends
					else if (go.GetComponent<Dropdown>() is Dropdown d) d.value = int.Parse(v);
					else return "no control " + a[1];
					// A frame runs only when a control was actually set.
					Engine.Frame();
					return null;
				}
				case "contact": {
					GameObject x = Find(a[1]), y = Find(a[2]);
					if (x == null || y == null) return "no object " + (x == null ? a[1] : a[2]);
					// The fourth token is passed on as given; only a fifth token equal to
					// "trigger" sets the last argument.
					Contacts2D.Send(x, y, a[3], a.Length > 4 && a[4] == "trigger");
					Engine.Frame();
					return null;
				}
				// show reads the current state and runs no frame.
				case "show": return Show(Find(a[1]), a[1]);
				default: return "unknown command " + a[0];
			}
		} catch (Exception e) { return "error: " + e.Message; }
	}

	/// <summary>
	/// int is tried before float, so "3" is sent as an int and "3.5" or "1e3" as a float; anything
	/// else stays a string.
	/// </summary>
	static object Arg(string v) {
		if (int.TryParse(v, NumberStyles.Integer, Inv, out var i)) return i;
		if (float.TryParse(v, NumberStyles.Float, Inv, out var f)) return f;
		return v;
	}

	/// What the object shows: active state, position, texts, sprite meshes and its scripts' public fields.
	public static string Show(GameObject go, string name) {
		if (go == null) return "no object " + name;
		var sb = new StringBuilder();
		sb.AppendLine(go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position);
		// Passing true also lists texts on inactive children.
		foreach (var t in go.GetComponentsInChildren<Text>(true)) sb.AppendLine("  text " + t.name + ": " + t.text);
		foreach (var t in go.GetComponentsInChildren<TextMesh>(true)) sb.AppendLine("  textmesh " + t.name + ": " + t.text);
		foreach (var m in go.GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true)) if (m.spriteMesh != null) sb.AppendLine("  spritemesh " + m.name + ": " + m.spriteMesh.name);
		// Only the object's own scripts are listed, not its children's, and only their public
		// instance fields of primitive, string or enum type.
		foreach (var c in go.GetComponents<MonoBehaviour>())
			foreach (var f in c.GetType().GetFields().Where(f => !f.IsStatic && (f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.FieldType.IsEnum)))
				sb.AppendLine("  " + c.GetType().Name + "." + f.Name + " = " + f.GetValue(c));
		// TrimEnd drops the newline after the last line.
		return sb.ToString().TrimEnd();
	}
}
