// Issue 2: a level file that LZMAtools and JsonUtility wrote from a SaveClass is read back by the editor's Load.
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class LevelFileTests {
	[Fact]
	public void EditorOpensALevelFileWithItsObjects() {
		var dir = TestHost.Fresh();
		var save = new SaveClass { player = new Vector2(1, 2), fin = new Vector2(30, 1), light = "0.6", b_col = new Vector3(0.1f, 0.2f, 0.3f) };
		save.obj.Add(new objects_prop {
			t = "p", n = 7, g = 4, c = new Vector4(1, 0, 0, 1), s = Vector2.one, p = new Vector3(5, 0, 0),
			v = new[] { new Vector3(-2, -1), new Vector3(2, -1), new Vector3(2, 1), new Vector3(-2, 1) }.Select(p => new RageSplinePoint { point = p }).ToArray()
		});
		save.m.Add(new mission { m = 1, v = 20, t = "Fast" });
		Directory.CreateDirectory(Path.Combine(dir, "levels"));
		File.WriteAllBytes(Path.Combine(dir, "levels", "Hill"), TestHost.Pack(save));

		Host.Start("editor", "Hill");

		Assert.Equal("editor", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		var ground = Draw_my.all_object[7];
		Assert.Equal("p", ground.name);
		Assert.Equal(new Vector3(5, 0, 0), ground.transform.position);
		Assert.Equal(4, ground.GetPointCount());
		Assert.Equal(new Vector3(2, 1), ground.spline.points[2].point);
		Assert.True(ground.GetComponent<PolygonCollider2D>().OverlapPoint(new Vector2(6, 0)));
		Assert.Equal(new Vector3(30, 1, 0), GameObject.Find("Finish").transform.position);
		Assert.Equal(0.6f, GB.Light);
		Assert.Single(Engine.All(), g => g.name == "mission");
	}
}
