// The host's prefabs for the editor scene's Resources paths (s, t, w are also loaded by the game through editorF).
using UnityEngine;
using UnityEngine.UI;

public static class EditorPrefabs {
	public static void Register() {
		Resources.RegisterPrefab("Sprites/Copy", () => new GameObject("Copy"));
		// scale handle of the selection frame (Drag): picked by the ray, dragged by its "ramka" tag
		Resources.RegisterPrefab("Sprites/SizePoint", () => {
			var go = Shape(new GameObject("SizePoint"), 0.5f, 0.5f, "SizePoint");
			go.tag = "ramka";
			var r = go.GetComponent<MeshRenderer>();
			r.sortingLayerName = "select";
			r.sortingOrder = 1000;
			return go;
		});
		// light: SFLight on a RectTransform, its icon a RageSpline
		Resources.RegisterPrefab("Sprites/s", () => {
			var go = Shape(Build.UI("s", null, typeof(SFLight)), 0.5f, 0.5f, "Button_light");
			((RectTransform)go.transform).sizeDelta = new Vector2(20, 20);
			return go;
		});
		// text: the RageSpline box is the text's collider, the child TextMesh shows it
		Resources.RegisterPrefab("Sprites/t", () => {
			var go = Shape(new GameObject("t"), 1.5f, 0.5f, "Text_b");
			Build.Obj("Text", go, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>().text = "Text";
			return go;
		});
		// switch: gear icon, child line to the linked objects (positions 0..2)
		Resources.RegisterPrefab("Sprites/w", () => {
			var go = Shape(new GameObject("w"), 0.5f, 0.5f, "gear");
			var lr = Build.Obj("Line", go, typeof(LineRenderer)).GetComponent<LineRenderer>();
			lr.positionCount = 3;
			lr.startWidth = lr.endWidth = 0.1f;
			lr.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
			return go;
		});
		// mission row of the editor's mission list (type, time or count, text, coins)
		Resources.RegisterPrefab("Sprites/NewMission", () => {
			var go = Build.UI("NewMission", null, typeof(Image));
			var am = go.AddComponent<AddMission>();
			var tip = Build.UI("Tip", go.transform, typeof(Image)).AddComponent<Dropdown>();
			tip.captionText = Build.Text("Label", tip.transform);
			tip.options.Add(new Dropdown.OptionData("Time"));
			tip.options.Add(new Dropdown.OptionData("Count"));
			tip.RefreshShownValue();
			tip.onValueChanged.AddPersistentListener(am, "SelectTipMission");
			am.TimeMission = Build.UI("TimeMission", go.transform);
			var row = go.AddComponent<MissionRow>();
			(row.Tip = tip).onValueChanged.AddPersistentListener(row, "SetTip");
			(row.TimeField = Field("Time", am.TimeMission.transform)).onValueChanged.AddPersistentListener(row, "SetTime");
			am.NMission = Build.UI("NMission", go.transform);
			(row.NField = Field("N", am.NMission.transform)).onValueChanged.AddPersistentListener(row, "SetN");
			am.NMission.SetActive(false);
			(row.TextField = Field("MissionText", go.transform)).onValueChanged.AddPersistentListener(row, "SetText");
			(row.CoinsField = Field("Coins", go.transform)).onValueChanged.AddPersistentListener(row, "SetC");
			Build.Button("Delete", go.transform, "X").onClick.AddPersistentListener(row, "Delete");
			return go;
		});
	}

	public static InputField Field(string name, Transform parent, string text = "") {
		var f = Build.UI(name, parent, typeof(Image)).AddComponent<InputField>();
		f.textComponent = Build.Text("Text", f.transform);
		f.text = text;
		return f;
	}

	// A RageSpline box (half sizes w, h) with its renderer, material (main texture = icon) and collider.
	public static GameObject Shape(GameObject go, float w, float h, string icon) {
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default")) { mainTexture = Resources.Load<Texture2D>("Sprites/editor/" + icon) };
		var rs = go.AddComponent<RageSpline>();
		rs.physics = RageSpline.Physics.Polygon;
		rs.SetPoint(0, new Vector3(-w, -h, 0));
		rs.SetPoint(1, new Vector3(w, -h, 0));
		rs.AddPoint(2, new Vector3(w, h, 0));
		rs.AddPoint(3, new Vector3(-w, h, 0));
		rs.RefreshPhysics();
		return go;
	}
}
