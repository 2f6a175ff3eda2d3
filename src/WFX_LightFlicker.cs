/*
 * Toggles its Light repeatedly, holding each state until time seconds of frame time pass: with
 * 0.05 and 0.02-second frames, three frames.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {
	public float time = 0.05f;
	private float timer;
	// Use this for initialization
	void Start () {
		timer = time;
		StartCoroutine("Flicker");
	}

	IEnumerator Flicker () {
		while(true) {
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
			do {
				timer-=Time.deltaTime;
				yield return null;
			} while (timer > 0);
			timer = time;
		}
	}
}
