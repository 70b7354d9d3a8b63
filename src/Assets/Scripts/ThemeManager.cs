/*
 * Holds the table themes and stores the chosen index in PlayerPrefs under "theme", then has
 * DiceManager apply it.
 */
using UnityEngine;

public class ThemeManager : MonoBehaviour
{
	public static ThemeManager Instance;
	public clsTheme[] Themes;

	// the saved theme, else the first.
	public clsTheme CurrentTheme
	{
		get { return GetTheme(PlayerPrefs.GetInt("theme", 0)); }
	}

	void Awake()
	{
		Instance = this;
	}

	public clsTheme GetTheme(int index)
	{
		return Themes[index];
	}

	public void SetTheme(int index)
	{
		PlayerPrefs.SetInt("theme", index);
		GameObject.Find("DiceManager").GetComponent<DiceManager>().SetTheme();
	}
}
