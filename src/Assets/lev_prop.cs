using System.Collections.Generic;

// One row of the level list: indices into SelectLevel's lists of levels
public class lev_prop
{
	public List<int> n = new List<int>();
}
