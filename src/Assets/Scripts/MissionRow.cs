/*
 * Passes a mission row's edits to Camera.main as messages. The LoadMission handlers fill the
 * fields with load raised, so the change events they cause send nothing back. Each message sets
 * GB.index_m to the row's sibling index first, telling the receiver which mission changed.
 */
using UnityEngine;
using UnityEngine.UI;

// Строка миссии в настройках уровня
public class MissionRow : MonoBehaviour {
	public Dropdown Tip;
	public InputField TimeField, NField, TextField, CoinsField;
	private bool load;

	void LoadMissionTime (float v) { Load (TimeField, v.ToString ()); }
	void LoadMissionText (string t) { Load (TextField, t); }
	void LoadMissionN (int n) { Load (NField, n.ToString ()); }
	void LoadMissionC (int c) { Load (CoinsField, c.ToString ()); }

	void LoadMissionTip (int tip) {
		load = true;
		Tip.value = tip;
		load = false;
	}

	void Load (InputField f, string s) {
		load = true;
		f.text = s;
		load = false;
	}

	public void SetTime (string s) {
		float v;
		// Unparsable text leaves v at 0.
		float.TryParse (s, out v);
		Send ("set_mission_time", v);
	}

	public void SetText (string s) { Send ("set_mission_text", s); }
	public void SetTip (int tip) { Send ("set_mission_tip", tip); }
	public void SetN (string s) { Send ("set_mission_N", Int (s)); }
	public void SetC (string s) { Send ("set_mission_C", Int (s)); }

	public void Delete () {
		// A null value sends the message without an argument.
		Send ("delete_mission", null);
		Destroy (gameObject);
	}

	int Int (string s) {
		int v;
		int.TryParse (s, out v);
		return v;
	}

	void Send (string message, object v) {
		// The load flag blocks messages while fields are being filled.
		if (load) return;
		GB.index_m = transform.GetSiblingIndex ();
		if (v == null) Camera.main.SendMessage (message);
		else Camera.main.SendMessage (message, v);
	}
}
