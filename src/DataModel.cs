/*
 * Parses the tank and trap catalogues from JSON into dictionaries keyed by each entry's id. Every
 * ModelTank also parses its bullet list into ModelBullet entries keyed by BULLETTYPE, and Bullet
 * copies damage and fire rate from those entries. Numbers arrive as JSON strings and are parsed
 * here.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class DataModel
{
	public Dictionary<int, ModelTank> ListModelTank; // luu troi kieu tank
	public Dictionary<int, ModelTrap> ListModelTrap; // luu troi kieu trap
	
	public DataModel(JSONObject json)
	{
		this.ListModelTank = new Dictionary<int, ModelTank>();
		this.ListModelTrap = new Dictionary<int, ModelTrap>();
		JSONObject tankList = json.GetField("Tank");
		for ( int i = 0; i < tankList.Count; i++ )
		{
			ModelTank data = new ModelTank(tankList[i]);
			// Dictionary.Add throws on a repeated id, so ids in the JSON must be unique.
			this.ListModelTank.Add(data.id, data);
		}
		JSONObject trapList = json.GetField("Trap");
		for ( int i = 0; i < trapList.Count; i++ )
		{
			ModelTrap data = new ModelTrap(trapList[i]);
			this.ListModelTrap.Add(data.id, data);
		}
	}
}

public class ModelTank
{
	public int id;
	public string type;
	public string name;
	public int hp;
	public float speed;
	public Dictionary<BULLETTYPE, ModelBullet> Listbullet;	// list damge, rps cua tank
	
	public ModelTank(JSONObject json)
	{
		this.id = int.Parse(json.GetField("id").str);
		this.type = json.GetField("type").str;
		this.name = json.GetField("name").str;
		this.hp = int.Parse(json.GetField("hp").str);
		// Invariant culture makes "1.5" parse the same way whatever the device locale.
		this.speed = float.Parse(json.GetField("speed").str, CultureInfo.InvariantCulture);
		
		// gang cac dan cho tank
		this.Listbullet = new Dictionary<BULLETTYPE, ModelBullet>();
		JSONObject bullet = json.GetField("Bullet");
		for ( int i = 0; i < bullet.Count; i++ )
		{
			ModelBullet data = new ModelBullet(bullet[i]);
			// A tank with two bullets of the same type throws here. This includes two unrecognised
			// types, since both keep the default value.
			this.Listbullet.Add(data.type, data);
		}
	}
}

public class ModelTrap
{
	public int id;
	public string name;
	public int minDMG;
	public int maxDMG;
	public float rps;
	
	public ModelTrap(JSONObject json)
	{
		this.id = int.Parse(json.GetField("id").str);
		this.name = json.GetField("name").str;
		this.minDMG = int.Parse(json.GetField("minDMG").str);
		this.maxDMG = int.Parse(json.GetField("maxDMG").str);
		this.rps = float.Parse(json.GetField("rps").str, CultureInfo.InvariantCulture);
	}
}

public class ModelBullet
{
	public BULLETTYPE type;
	public int minDMG;
	public int maxDMG;
	public float rps;
	
	public ModelBullet(JSONObject json)
	{
		// Matching is exact and case-sensitive.
		string type = json.GetField("type").str;
		if (type.Equals("NORMAL"))
		{
			this.type = BULLETTYPE.NORMAL;
		}
		else if (type.Equals("REBOUND"))
		{
			this.type = BULLETTYPE.REBOUND;
		}
		else if (type.Equals("RAY3"))
		{
			this.type = BULLETTYPE.RAY3;
		}
		else if (type.Equals("ARTILLERY"))
		{
			this.type = BULLETTYPE.ARTILLERY;
		}
		else if (type.Equals("ROCKET"))
		{
			this.type = BULLETTYPE.ROCKET;
		}
		else if (type.Equals("EXPLOSIVE"))
		{
			this.type = BULLETTYPE.EXPLOSIVE;
		}
		else if (type.Equals("HUNTER"))
		{
			this.type = BULLETTYPE.HUNTER;
		}
		else if (type.Equals("BOMB"))
		{
			this.type = BULLETTYPE.BOMB;
		}
		else
		{
			// An unknown name is only logged; type stays at the enum default 0 and parsing goes
			// on.
			Debug.LogError("error:" + type);
		}
		this.minDMG = int.Parse(json.GetField("minDMG").str);
		this.maxDMG = int.Parse(json.GetField("maxDMG").str);
		this.rps = float.Parse(json.GetField("rps").str, CultureInfo.InvariantCulture);
	}
}

public class ModelObject
{
	public int id;
	public string type;
	public string name;
	
	/// <summary>
	/// Reads the same id, type and name fields as ModelTank, without hp, speed or bullets.
	/// </summary>
	public ModelObject(JSONObject json)
	{
		this.id = int.Parse(json.GetField("id").str);
		this.type = json.GetField("type").str;
		this.name = json.GetField("name").str;
	}
}
