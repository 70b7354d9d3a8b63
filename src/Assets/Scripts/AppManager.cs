using UnityEngine;

public static class AppManager
{
	// This is the free app; the Pro version is another app (see GUIManager.LaunchProLink).
	public static bool ProVersion
	{
		get { return false; }
	}

	public static bool ShakeSoundEnabled
	{
		get { return PlayerPrefs.GetInt("shakesound", 1) == 1; }
	}

	public static bool RollCompSoundEnabled
	{
		get { return PlayerPrefs.GetInt("compsound", 1) == 1; }
	}

	public static void EnableShakeSound(bool enabled)
	{
		PlayerPrefs.SetInt("shakesound", enabled ? 1 : 0);
	}

	public static void EnableCompSound(bool enabled)
	{
		PlayerPrefs.SetInt("compsound", enabled ? 1 : 0);
	}
}
