// Stand-in for CnControls (CN Controls asset): the scripts only import the namespace (FinishCollision.cs), which this type provides.
namespace CnControls {
	public static class CnInputManager {}
}
