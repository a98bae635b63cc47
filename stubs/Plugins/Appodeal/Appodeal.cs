// Stand-in for the Appodeal ads SDK (AppodealAds.Unity.Api.Appodeal): no ad is ever loaded, so nothing is shown.
using UnityEngine;

namespace AppodealAds.Unity.Api {
	public static class Appodeal {
		/// <summary>
		/// Always false here; the real SDK returns true when an ad is shown.
		/// </summary>
		public static bool show(int adTypes) { Debug.Log("Appodeal.show(" + adTypes + "): no ad"); return false; }
		public static void hide(int adTypes) {}
	}
}
