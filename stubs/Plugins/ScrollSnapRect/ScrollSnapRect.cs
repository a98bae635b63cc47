// Stand-in for ScrollSnapRect (public UI paging script, changed by the project: static current and starting page,
// StartPage): lays the pages (children of the container) side by side, one page width apart, and shows one page by
// moving the container. The page width is this object's RectTransform width.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour {
	public static int startingPage, _currentPage;
	public Transform container;

	Transform Pages => container != null ? container : transform;
	float PageWidth => transform is RectTransform r ? r.rect.width : Screen.width;

	public void StartPage() {
		var pages = Pages;
		for (int i = 0; i < pages.childCount; i++) pages.GetChild(i).localPosition = new Vector3(i * PageWidth, 0f, 0f);
		SetPage(startingPage);
	}
	public void NextScreen() => SetPage(_currentPage + 1);

	void SetPage(int page) {
		var pages = Pages;
		_currentPage = Mathf.Clamp(page, 0, Mathf.Max(0, pages.childCount - 1));
		var p = pages.localPosition;
		pages.localPosition = new Vector3(-_currentPage * PageWidth, p.y, p.z);
	}
}
