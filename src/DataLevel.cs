/*
 * Builds the level tables from parsed JSON and keeps per-level progress in PlayerPrefs. DataLevel
 * turns the flat "Level" array into DataModelLevel entries keyed by area and level, and each entry
 * reads the tank ids for player and enemies plus the trap ids. DatabaseLevel parses and writes the
 * comma-separated record stored under the same "area-level" key. It also sums stars across levels
 * to report to GameCenter.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataLevel 
{
	public Dictionary<string, DataModelLevel> ListLevel;
	public Dictionary<int, DataQuestion> ListQuestion;
	
	public int maxLevel = 9;
	
	public DataLevel(JSONObject json)
	{
		this.ListLevel = new Dictionary<string, DataModelLevel>();
		JSONObject jsonList = json.GetField("Level");
		int area = 0;
		int level = 0;
		
		for ( int i = 0; i < jsonList.Count; i++ )
		{
			DataModelLevel data = new DataModelLevel(jsonList[i]);
			// The flat index is split into blocks of maxLevel: with 9, index 10 gives area 1,
			// level 1 and key "1-1".
			area = i / maxLevel;
			level = i % maxLevel;
			this.ListLevel.Add(area + "-" + level, data);
		}
		
		this.ListQuestion = new Dictionary<int, DataQuestion>();
		// Each question is keyed by the count before it is added, so keys run 0 to 5 in insertion
		// order.
		this.ListQuestion.Add(ListQuestion.Count, new DataQuestion("U.S. Declaration of Independence", "1776"));
		this.ListQuestion.Add(ListQuestion.Count, new DataQuestion("Start of the American Civil War", "1861"));
		this.ListQuestion.Add(ListQuestion.Count, new DataQuestion("Fall of the Berlin Wall", "1989"));
		this.ListQuestion.Add(ListQuestion.Count, new DataQuestion("Man walks on Moon", "1969"));
		this.ListQuestion.Add(ListQuestion.Count, new DataQuestion("World War I begins", "1914"));
		this.ListQuestion.Add(ListQuestion.Count, new DataQuestion("Edison patents the light bulb", "1879"));
	}
}

public class DataQuestion
{
	public string QuestionContent;
	public string QuestionAnwser;
	
	public DataQuestion(string content, string anwser)
	{
		this.QuestionContent = content;
		this.QuestionAnwser = anwser;
	}
}

public class DataModelLevel
{
	public DataTankID dataTank;
	public Dictionary<string, DataTrapID> ListTrap;
	
	public DataModelLevel(JSONObject json)
	{
		JSONObject tank = json.GetField("Tank");
		this.dataTank = new DataTankID(tank);
		this.ListTrap = new Dictionary<string, DataTrapID>();
		JSONObject trap = json.GetField("Trap");
		// Only one trap entry exists, stored under the key "Trap".
		DataTrapID modelTrap = new DataTrapID(trap);
		this.ListTrap.Add("Trap", modelTrap);
	}
}

public class DataTankID
{
	public Dictionary<string, ModelTankID> ListTank;
	
	public DataTankID(JSONObject json)
	{
		this.ListTank = new Dictionary<string, ModelTankID>();
		JSONObject player = json.GetField("Player");
		ModelTankID player_obj = new ModelTankID(player);
		this.ListTank.Add("Player", player_obj);
		
		JSONObject enemy = json.GetField("Enemy");
		ModelTankID enemy_obj = new ModelTankID(enemy, true);
		this.ListTank.Add("Enemy", enemy_obj);
	}
}

public class ModelTankID
{
	/// <summary>
	/// Initialised at the field so both constructors fill the same dictionary; a value that is not
	/// an integer string makes int.Parse throw before later keys are read.
	/// </summary>
	public Dictionary<string, int> idList = new Dictionary<string, int>();
	
	public ModelTankID(JSONObject json)
	{
		int id_temp = 0;
		string temp = "Player0";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
		
		temp = "Player1";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
		
		temp = "Player2";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);

		temp = "Player3"; 
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);

		temp = "Player4";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
	}
	
	/// <summary>
	/// Reads the eight enemy kinds instead of the five player slots; callers pick this overload by
	/// passing the extra flag.
	/// </summary>
	public ModelTankID(JSONObject json, bool enemy)
	{
		int id_temp = 0;
		string temp = "Normal";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
		
		temp = "Hunter";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
		
		temp = "Tanker";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);

		temp = "Turret";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);

		temp = "BossNormal";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
		
		temp = "BossHunter";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
		
		temp = "BossTanker";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
		
		temp = "Boss";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
	}
}

public class DataTrapID
{
	public Dictionary<string, int> idList;
	
	public DataTrapID(JSONObject json)
	{
		this.idList = new Dictionary<string, int>();
		int id_temp = 0;
		string temp = "Thorn";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
		
		temp = "Fire";
		id_temp = int.Parse(json.GetField(temp).str);
		this.idList.Add(temp, id_temp);
	}
}

public class DatabaseLevel
{
	public string mission; // 0,1
	public string time;	// phut:giay
	public string star;	// 1,2,3
	public string score;
	
	public DatabaseLevel(string data)
	{
		// The record needs at least four comma-separated fields; an empty string from an unset key
		// splits into one field, and temp[1] then throws.
		string[] temp = data.Split( new char[]{ ',' } );
		this.mission = temp[0];
		this.time = temp[1];
		this.star = temp[2];
		this.score = temp[3];
	}
	
	public DatabaseLevel()
	{
	}
	
	public int LoadTotalStar()
	{
		int totalStar = 0;
		
		// Covers 4 areas of 9 levels, 36 keys in all, so each one must already hold a record.
		for (int i = 0; i < 4; ++i)
		{
			for (int j = 0; j < 9; ++j)
			{
				string temp = PlayerPrefs.GetString(i.ToString() + "-" + j.ToString());
				DatabaseLevel obj = new DatabaseLevel(temp);
				totalStar += int.Parse(obj.star);
			}
		}

		GameCenter.Instance.ReportScore(totalStar, "LEADERBOARD_ID_STAR_PLACEHOLDER");
		// Progress is a percentage of 27, 54, 81 and 108 stars. 108 is 3 stars on all 36 levels,
		// and 27 stars report 100, 50, 33.3 and 25.
		GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_1_PLACEHOLDER", totalStar / 27f * 100f);
		GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_2_PLACEHOLDER", totalStar / 54f * 100f);
		GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_3_PLACEHOLDER", totalStar / 81f * 100f);
		GameCenter.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_4_PLACEHOLDER", totalStar / 108f * 100f);

		return totalStar;
	}
	
	public void SetDataLevel(string level, string time, int star, int score)
	{
		// Only the best result is kept: fewer stars, or equal stars with a lower score, leave the
		// stored record as it is. With 2 stars and 500 stored, 2 and 400 is dropped, while 2 and
		// 500, 2 and 600, or 3 and 100 overwrite it.
		DatabaseLevel temp = new DatabaseLevel(PlayerPrefs.GetString(level));
		
		if (star < int.Parse(temp.star))
		{
			return;
		}
		else if (star == int.Parse(temp.star))
		{
			if (score < int.Parse(temp.score))
			{
				return;
			}
		}
		
		// The stored mission field is kept as is; time, star and score come from the arguments.
		string record = temp.mission + "," + time + "," + star.ToString() + "," + score.ToString();
		PlayerPrefs.SetString(level, record);
		PlayerPrefs.Save();
	}
}
