// Настройки игрока (файл settings)
[System.Serializable]
public class SettingsClass
{
	/// <summary>
	/// Field names are the JSON keys in the settings file; renaming one drops its saved value on
	/// load.
	/// </summary>
	public string login;
	public string password;
	public int help_editor; // Помощь редактора показана
	public float camera; // Зум камеры в игре
}
