// Уровень сообщества
[System.Serializable]
public class LevPar
{
	public string name;
	public string user;
	/// <summary>
	/// like and rate are kept as unparsed strings.
	/// </summary>
	public string like;
	public string rate;
}
