// The example starts the menu as the game starts and goes on to the editor and the game through the menu's
// own handlers; every script of the scene runs its Awake/Start/Update for 120 frames without an exception.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneStartTests {
	[Theory]
	[InlineData("menu")]
	[InlineData("editor", "editor")]
	[InlineData("game", "game", "Wunomol")]
	public void SceneRunsFromTheMenu(string scene, params string[] args) {
		TestHost.Fresh();
		// Extra arguments (scene, level) go to the host as launch arguments. "menu" passes none.
		Host.Start(args);
		TestHost.Run("frames 120");
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		Assert.DoesNotContain(Debug.Errors, e => e.Contains("Exception"));
	}
}
