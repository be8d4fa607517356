/*
 * Plays all its particle systems as soon as it is created, then destroys its own object after
 * destroyTime seconds.
 */
using UnityEngine;
using System.Collections;

public class FingerTouchAnim : GameClass {
	
	public float destroyTime;
	
	public ParticleSystem[] particleSystems;
	
	// Use this for initialization
	void Awake () {
		StartCoroutine(DestroyIEnumerator());
		for(int i = 0 ; i < particleSystems.Length ; i++)
		{
			particleSystems[i].Play();
		}
	}
		
	IEnumerator DestroyIEnumerator () {
		yield return new WaitForSeconds(destroyTime);
		Destroy(gameObject);
	}
}
