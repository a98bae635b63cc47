/*
 * Loading-screen fader: Awake keeps the Can canvas across scene loads and hides it, Start fades it
 * in, then Ok picks the next scene from GB.Perehod and loads it. FadeOut fades it back and
 * destroys Can, and Update spins wh by 5 degrees each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class fade : MonoBehaviour {

	public GameObject Can;
	CanvasGroup canvasGroup;
	public float time=1f;
	public Text load_text;

	string scene_name;

	public GameObject wh;

	void FadeOutF()
	{
		canvasGroup.alpha = 0;
		SceneManager.UnloadSceneAsync("load");
	}

	public IEnumerator FadeOut()
	{
		// Ten steps of 0.1 alpha with real-time waits of 0.001 to 0.01 seconds, about 0.055 s in
		// all, unaffected by Time.timeScale.
		for (int i = 1; i < 11; i++)
		{
			yield return new WaitForSecondsRealtime(0.001f*i);
			canvasGroup.alpha -= 0.1f;
		}
		Destroy(Can);
	}

	IEnumerator FadeIn()
	{
		for (int i = 1; i < 11; i++)
		{
			yield return new WaitForSecondsRealtime(0.001f*i);
			canvasGroup.alpha += 0.1f;
		}

		yield return null;
		Ok();
	}

	/// <summary>
	/// Editor targets load the editor scene, play and community targets load game, and Back targets
	/// load menu, replacing all loaded scenes.
	/// </summary>
	void Ok()
	{
		if (GB.Perehod == "GameEditor")
			scene_name = "editor";
		if (GB.Perehod == "community")
			scene_name = "game";

		

		if (GB.Perehod == "PlayGame"|| GB.Perehod == "PlayChallenge")
			scene_name = "game";

		if (GB.Perehod == "BackPlayGame" || GB.Perehod == "BackGameEditor" || GB.Perehod == "Backcommunity" || GB.Perehod == "BackPlayChallenge")
			scene_name = "menu";

		SceneManager.LoadSceneAsync(scene_name, LoadSceneMode.Single);

	}

	void Awake()
	{
		DontDestroyOnLoad(Can);
		canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0;
	}

	void Start () {
		StartCoroutine("FadeIn");
	}

	void Update()
	{
		wh.transform.eulerAngles = new Vector3 (wh.transform.eulerAngles.x, wh.transform.eulerAngles.y, wh.transform.eulerAngles.z+5);
	}
}
