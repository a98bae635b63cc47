// One community level in get_lev_data.php (like and rate are numbers as text)
[System.Serializable]
public class LevPar
{
	public string name;
	public string user;
	public string like;
	public string rate;
}
