using System.Collections.Generic;

// Строки страницы уровней
public class data_levels
{
	/// <summary>
	/// Starts empty rather than null, so rows can be added directly.
	/// </summary>
	public List<lev_prop> lev = new List<lev_prop>();
}
