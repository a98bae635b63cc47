using System.Collections.Generic;

// Ответ таблицы рекордов
[System.Serializable]
public class LoadBestClass
{
	/// <summary>
	/// Starts as an empty list, so code that reads it before any reply arrives finds no entries.
	/// </summary>
	public List<rec_dat> res = new List<rec_dat>();
}
