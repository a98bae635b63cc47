using System.Collections.Generic;

// Answer of get_lev_data.php: number of levels and one page of them
[System.Serializable]
public class JSON_levels
{
	public string n;
	public List<LevPar> par = new List<LevPar>();
}
