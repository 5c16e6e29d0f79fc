namespace QualatraTools
{
	/// <summary>
	/// The game's own stored values, kept in UnityEngine.PlayerPrefs.
	/// </summary>
	public static class PlayerPrefs
	{
		public static int GetInt(string key)
		{
			return UnityEngine.PlayerPrefs.GetInt(key, 0);
		}

		public static void SetInt(string key, int value)
		{
			UnityEngine.PlayerPrefs.SetInt(key, value);
		}
	}
}
