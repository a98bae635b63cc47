using System.Collections.Generic;

// Строка списка: номера уровней
public class lev_prop
{
	/// <summary>
	/// Starts empty rather than null, so numbers can be added directly.
	/// </summary>
	public List<int> n = new List<int>();
}
