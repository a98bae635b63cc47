// One record of the online table: time in seconds, player name, place
[System.Serializable]
public class rec_dat
{
	public float time;
	public string name;
	public int pos;
}
