// Stand-in for SimpleJSON (public JSON parser): the scripts only import the namespace, which this type provides.
namespace SimpleJSON {
	public static class JSON {}
}
