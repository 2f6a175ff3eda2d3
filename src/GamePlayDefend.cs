/*
 * Spawns a fixed schedule of enemies for a defend mode. Each config pairs a prefab name with a
 * delay, and Start launches one coroutine per entry. Each coroutine loads the prefab from
 * Resources, sets it as a tower-type enemy, places it under NormalParent and gives it the patrol
 * route. A self-restarting coroutine drops destroyed enemies from the tracked list each second.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Apex.Steering.Props;
public class ENEMYCONFIG
{
	private string name;
	private float time;

	public ENEMYCONFIG(String n, float t)
	{
		name = n;
		time = t;
	}

	public float GetTime()
	{
		return time;
	}

	public String GetName()
	{
		return name;
	}
}
public class GamePlayDefend : GamePlay
{
	//=============== Enemy Config ======================
	public static float timeWave_1 = 3f;
	public static float timeWave_2 = 33f;
	public static float timeWave_3 = 63f;
	public static float timeWave_4;
	public static float timeWave_5;

	/// <summary>
	/// Each time is seconds after Start; for example, the first Tanker spawns at 3 + 6 = 9 s. The
	/// static wave values are read when this field is initialized, so later changes to them don't
	/// shift the list.
	/// </summary>
	public List<ENEMYCONFIG> ConfigEnemy = new List<ENEMYCONFIG>()
	{
		new ENEMYCONFIG("Normal", timeWave_1),new ENEMYCONFIG("Normal", timeWave_1+1.5f)
		,new ENEMYCONFIG("Normal", timeWave_1+3f),new ENEMYCONFIG("Normal", timeWave_1+4.5f)
		,new ENEMYCONFIG("Tanker", timeWave_1 + 6f)

		,new ENEMYCONFIG("Normal", timeWave_2),new ENEMYCONFIG("Tanker", timeWave_2+1.5f)
		,new ENEMYCONFIG("Hunter", timeWave_2+3f),new ENEMYCONFIG("Hunter", timeWave_2+4.5f)
		,new ENEMYCONFIG("Hunter", timeWave_2+6f)

		,new ENEMYCONFIG("Normal", timeWave_3),new ENEMYCONFIG("Tanker", timeWave_3+1.5f)
		,new ENEMYCONFIG("Hunter", timeWave_3+3),new ENEMYCONFIG("Hunter", timeWave_3+4.5f)
		,new ENEMYCONFIG("Hunter", timeWave_3+6f)
	};

	public Transform NormalParent, TankerParent, HunterParent;
	public PatrolRoute PatrolRoot;

	private List<GameObject> TankDefenseList = new List<GameObject>();

	private float timerWave=0,timerTank=0;

	void Start ()
	{
		// The spawn count is set before base.Start runs.
		maxQ = ConfigEnemy.Count;
		base.Start ();

		foreach (ENEMYCONFIG config in ConfigEnemy)
		{
			StartCoroutine(InitTankEnemy(config.GetTime(), config.GetName()));
		}

		StartCoroutine(EndDefense());
	}
	IEnumerator EndDefense()
	{
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < TankDefenseList.Count; i++)
		{
			GameObject tank = TankDefenseList[i];
			// A destroyed Unity object compares equal to null. RemoveAt(i--) steps back so the
			// element shifted into slot i is checked next.
			if(tank == null)
				TankDefenseList.RemoveAt(i--);
		}
		// The coroutine restarts itself, so the pruning repeats every second.
		StartCoroutine(EndDefense());
	}
	

	IEnumerator InitTankEnemy(float waitTime, string enemyName)
	{
		yield return new WaitForSeconds(waitTime);
		GameObject TempEnemy = Instantiate(Resources.Load("Prefabs/Tank/Enemy/" + enemyName, typeof(GameObject))) as GameObject;
		TankDefenseList.Add(TempEnemy);
		TankEnemyController Enemy = TempEnemy.GetComponent<TankEnemyController>();
		Enemy.EtankType = TANK_TYPE.TOWER;
		TempEnemy.transform.parent = NormalParent;
		TempEnemy.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		TempEnemy.GetComponent<PatrolController>().route = PatrolRoot;
	}

	IEnumerator SpawnTank()
	{
		yield return new WaitForSeconds(timerTank);
	}

}
