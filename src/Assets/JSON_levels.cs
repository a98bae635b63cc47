/*
 * Holds a level-list reply: the field n and LevPar rows, with par starting as an empty list, not
 * null.
 */
using System.Collections.Generic;

// Ответ get_lev_data.php
[System.Serializable]
public class JSON_levels
{
	public string n;
	public List<LevPar> par = new List<LevPar>();
}
