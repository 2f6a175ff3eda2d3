// Stand-in for the SimplePool object-pool script: parked instances are reused per prefab.
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool
{
	// Parked (inactive) instances of each prefab.
	static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();

	/// <summary>A parked instance of prefab made active at pos/rot, or a new instance.</summary>
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		Stack<GameObject> parked;
		if (!pools.TryGetValue(prefab, out parked))
		{
			parked = new Stack<GameObject>();
			pools[prefab] = parked;
		}
		GameObject obj = null;
		while (obj == null && parked.Count > 0) obj = parked.Pop();   // skips instances destroyed meanwhile
		if (obj == null)
		{
			obj = Object.Instantiate(prefab, pos, rot);
			obj.AddComponent<SimplePoolMember>().prefab = prefab;
			return obj;
		}
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>Parks an instance the pool made; destroys any other object.</summary>
	public static void Despawn(GameObject obj)
	{
		SimplePoolMember member = obj.GetComponent<SimplePoolMember>();
		if (member == null)
		{
			Object.Destroy(obj);
			return;
		}
		obj.SetActive(false);
		pools[member.prefab].Push(obj);
	}
}

/// <summary>Remembers the prefab a pooled instance was made from.</summary>
class SimplePoolMember : MonoBehaviour
{
	public GameObject prefab;
}
