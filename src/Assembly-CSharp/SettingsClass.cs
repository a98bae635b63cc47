// Player settings, kept as JSON in persistentDataPath/settings
[System.Serializable]
public class SettingsClass
{
	public string login; // Keyboard17: login of the player
	public string password; // Keyboard17.LoginStart: password of the kept login
	public int help_editor; // Keyboard17: 1 = the editor help was shown once
	public float camera; // GameUI: zoom of the game camera
}
