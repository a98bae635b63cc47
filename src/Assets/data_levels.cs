using System.Collections.Generic;

// Rows of the level list page (SelectLevel, SelectLevelCommunity)
public class data_levels
{
	public List<lev_prop> lev = new List<lev_prop>();
}
