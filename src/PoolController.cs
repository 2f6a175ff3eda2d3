/*
 * Recycles bullet objects through one shared static list: InitBullet reuses the oldest parked
 * bullet at the given point or instantiates the prefab when none is parked, and AddPool parks a
 * finished one. Start must run first, since it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolController : MonoBehaviour {

	public static List<GameObject> Bullet;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
		Bullet = new List<GameObject>();
	}

	public static GameObject InitBullet (GameObject PbfBullet, Transform point)
	{
		if (Bullet.Count > 0) {
			GameObject parked = Bullet [0];
			parked.transform.localPosition = point.position;  
			parked.transform.localRotation = point.rotation;  
			Bullet.RemoveAt (0);
            return parked;
		}
		else
        {
            return Instantiate(PbfBullet, point.position, point.rotation);
        }
	}

    public static void AddPool(GameObject GODone)
    {
        Bullet.Add(GODone);
        // Cleared so a reused bullet starts without its old motion.
        GODone.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        GODone.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GODone.transform.localPosition = new Vector3(1000, 1000, 1000);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
