// Stand-in for SimpleJSON (public JSON parser): the scripts only import the namespace; JSON.Parse is handed on to System.Text.Json.
namespace SimpleJSON {
	public static class JSON {
		public static System.Text.Json.Nodes.JsonNode Parse(string aJSON) => System.Text.Json.Nodes.JsonNode.Parse(aJSON);
	}
}
