// Stand-in for UnityEngine.TextMesh, Font, CharacterInfo and TextAlignment (Unity engine, not rebuilt): text keeps
// the values set; a font measures glyphs with plain average widths (no font files here).
namespace UnityEngine {
	public enum TextAlignment { Left, Center, Right }

	public sealed class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public TextAlignment alignment { get; set; }
		public int fontSize { get; set; }
		// As Unity's RequireComponent: a text mesh draws through a MeshRenderer.
		void Awake() { if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>(); }
	}

	public struct CharacterInfo {
		public int advance { get; set; }
	}

	public sealed class Font : Object {
		public Font() { }
		// Size 0 is the default size 14; a space is about a quarter em, capitals and digits 0.65 em, others half an em.
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) {
			if (size <= 0) size = 14;
			float em = ch == ' ' ? 0.25f : char.IsUpper(ch) || char.IsDigit(ch) ? 0.65f : 0.5f;
			info = new CharacterInfo { advance = Mathf.RoundToInt(size * em) };
			return true;
		}
	}
}
