// Stand-in for the Game Center service: scores and achievement progress are logged and kept, not sent.
using System.Collections.Generic;
using UnityEngine;

public class GameCenter
{
	public static readonly GameCenter Instance = new GameCenter();

	/// <summary>Every report made, oldest first, e.g. "score 12 LEADERBOARD_ID".</summary>
	public readonly List<string> Reports = new List<string>();

	public void ReportScore(long score, string leaderboardId)
	{
		Report("score " + score + " " + leaderboardId);
	}

	public void ReportAchievementProgress(string achievementId, double progress)
	{
		Report("achievement " + achievementId + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public void ResetAchievements()
	{
		Report("reset achievements");
	}

	void Report(string line)
	{
		Reports.Add(line);
		Debug.Log("GameCenter: " + line);
	}
}
