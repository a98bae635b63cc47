// Scene-building helpers of the host: what the Unity editor's scene and prefab files hold is made here in code.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build {
	public static GameObject Obj(string name, Transform parent = null, params Type[] components) {
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}
	public static GameObject Obj(string name, GameObject parent, params Type[] components) => Obj(name, parent?.transform, components);

	public static GameObject UI(string name, Transform parent, params Type[] components) {
		var go = Obj(name, parent);
		go.AddComponent<RectTransform>();
		foreach (var t in components) go.AddComponent(t);
		return go;
	}
	public static Text Text(string name, Transform parent, string text = "") {
		var t = UI(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}
	public static Button Button(string name, Transform parent, params string[] texts) {
		var go = UI(name, parent, typeof(Image));
		var b = go.AddComponent<Button>();
		b.targetGraphic = go.GetComponent<Image>();
		for (int i = 0; i < Math.Max(1, texts.Length); i++) Text("Text" + (i == 0 ? "" : " " + i), go.transform, texts.Length > i ? texts[i] : name);
		return b;
	}

	/// The popup that scripts send show_popup to, on their object: a hidden panel, its text and the buttons no, okay, yes.
	public static void Popup(GameObject receiver, Transform canvas) {
		var pp = receiver.AddComponent<Popup>();
		pp.PopupPanel = UI("Popup", canvas, typeof(Image));
		pp.PopupText = Text("PopupText", pp.PopupPanel.transform);
		pp.PopupButtons = Array.ConvertAll(new[] { "No", "Okay", "Yes" }, n => Button("Popup" + n, pp.PopupPanel.transform, n));
		for (int i = 0; i < 3; i++) pp.PopupButtons[i].onClick.AddPersistentListener(pp, i == 2 ? "popup_yes" : "popup_close");
		pp.PopupPanel.SetActive(false);
	}

	/// The on-screen keyboard's 43 keys, made by Keyboard17's own builders from the Sprites/ButtonKey* prefabs.
	public static void Keys(Keyboard17 kb) {
		for (int i = 0; i < 36; i++) kb.CreateButtons();
		for (int i = 0; i < 2; i++) kb.CreateButtons2();
		for (int i = 0; i < 3; i++) kb.CreateButtons3();
		for (int i = 0; i < 2; i++) kb.CreateButtons4();
	}

	/// Gives each unset inspector field (GameObject or component reference) of the script a new object named after it.
	public static void Wire(MonoBehaviour script, Transform parent) {
		foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
			if (f.GetValue(script) is UnityEngine.Object o && o != null) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, Obj(f.Name, parent));
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType != typeof(Transform) && f.FieldType != typeof(RectTransform) && f.FieldType != typeof(Component))
				f.SetValue(script, (f.FieldType.Namespace == "UnityEngine.UI" ? UI(f.Name, parent) : Obj(f.Name, parent)).AddComponent(f.FieldType));
			else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform))
				f.SetValue(script, f.FieldType == typeof(RectTransform) ? UI(f.Name, parent).transform : Obj(f.Name, parent).transform);
		}
	}
}
