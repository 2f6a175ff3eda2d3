/*
 * Polls its particle system every half second after each enable; once it and its children are
 * dead, it destroys the GameObject unless OnlyDeactivate is set.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour {
	public bool OnlyDeactivate;
	
	void OnEnable() {
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive () {
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true)) {
				if(OnlyDeactivate) { 
				}
				else
					GameObject.Destroy(this.gameObject);
				break;
			}
		}
	}
}
