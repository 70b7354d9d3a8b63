// Stand-in for the Google Analytics plug-in: each screen logged is written out, nothing is sent.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake()
	{
		instance = this;
	}

	public void LogScreen(string title)
	{
		Console.WriteLine("analytics screen: " + title);
	}
}
