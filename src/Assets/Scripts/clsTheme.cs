/*
 * Plain data for one table theme, serializable for Unity.
 */
using UnityEngine;

[System.Serializable]
public class clsTheme
{
	public int ThemeIndex;
	public string ThemeName;
	public Texture2D ThemeTexture;
	public Color ThemeColor;
	public bool ProOnly;
}
