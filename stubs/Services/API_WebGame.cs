// Stand-in for the game's web server API: log lines are logged locally and kept; no network call is made.
using System.Collections.Generic;
using UnityEngine;

public class API_WebGame
{
	public static readonly API_WebGame Instance = new API_WebGame();

	/// <summary>Every line put, oldest first, e.g. "TRACKING LoadLevel Level_0_0".</summary>
	public readonly List<string> Logs = new List<string>();

	public void PUT_LOG(string message, LOG_TYPE type)
	{
		string line = type + " " + message;
		Logs.Add(line);
		Debug.Log("API_WebGame: " + line);
	}
}
