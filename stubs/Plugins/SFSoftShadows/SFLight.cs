// Stand-in for SFLight (Super Fast Soft Shadows asset, not rebuilt): a 2D light's colour, intensity and cookie; no light is drawn.
using UnityEngine;

public class SFLight : MonoBehaviour {
	public Color color = Color.white;
	public float intensity = 1f;
	public Texture2D cookieTexture;
}
