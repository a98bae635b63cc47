// Stand-in for the namespace UnityEngine.Assertions.Must (Unity engine, not rebuilt): a script imports it and calls
// nothing in it, so one empty type keeps the namespace.
namespace UnityEngine.Assertions.Must {
	public static class MustExtensions { }
}
