// Рекорд (время в секундах)
[System.Serializable]
public class rec_dat
{
	/// <summary>
	/// Unity serialization matches these public fields by name; renaming one loses stored values.
	/// </summary>
	public float time;
	public string name;
	public int pos;
}
