// Stand-in for RapidBlurEffect (public image-effect script): only switched on and off by the scripts; no blur is drawn.
using UnityEngine;

public class RapidBlurEffect : MonoBehaviour {}
