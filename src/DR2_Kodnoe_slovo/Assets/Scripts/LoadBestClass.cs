using System.Collections.Generic;

// Answer of get_highscores_online.php / get_table_online.php
[System.Serializable]
public class LoadBestClass
{
	public List<rec_dat> res = new List<rec_dat>();
}
