// Stand-in for the UnityEngine.UI graphics (Text, Image, RawImage), the layout and effect components and
// UnityEngine.CanvasGroup (Unity engine, not rebuilt): they keep what the scripts set; nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class CanvasGroup : Behaviour {
		[SerializeField] float m_Alpha = 1f;
		public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		static Material s_DefaultMaterial;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Material m_Material;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public virtual Material defaultMaterial {
			get {
				if (s_DefaultMaterial == null) {
					// Unity's default UI material comes from the canvas and has a shader; this one
					// is made with no shader.
					s_DefaultMaterial = (Material)Activator.CreateInstance(typeof(Material), true);
					s_DefaultMaterial.name = "Default UI Material";
				}
				return s_DefaultMaterial;
			}
		}
		public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic {
		[SerializeField] string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		[SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public Font font { get => m_Font; set => m_Font = value; }
		public int fontSize { get => m_FontSize; set => m_FontSize = value; }
		public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
		// No font metrics here: every character is taken as half the font size wide.
		public virtual float preferredWidth {
			get {
				int longest = 0;
				foreach (var line in m_Text.Split('\n')) longest = Math.Max(longest, line.Length);
				return longest * m_FontSize * 0.5f;
			}
		}
	}

	public class Image : MaskableGraphic {
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
	}

	public class RawImage : MaskableGraphic {
		[SerializeField] Texture m_Texture;
		public Texture texture { get => m_Texture; set => m_Texture = value; }
	}

	/// <summary>
	/// These are empty here, but Unity's Outline, GridLayoutGroup and ContentSizeFitter hold
	/// settings and change the mesh or the layout.
	/// </summary>
	public class Outline : UIBehaviour { }
	public class GridLayoutGroup : UIBehaviour { }
	public class ContentSizeFitter : UIBehaviour { }
}
