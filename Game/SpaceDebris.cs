/*
 * Pooled debris that tumbles at a random rate, rerolled on each spawn, and returns itself to the
 * pool after lifespan seconds.
 */
using UnityEngine;
using System.Collections;

public class SpaceDebris : MonoBehaviour 
{
	public Transform myTransform;	
	public Vector3 angle;
	public float lifespan = 30.0f;
	
	void Awake ()
	{        
		myTransform = transform;
		angle = new Vector3(Random.Range(0,8),Random.Range(0,8),Random.Range(0,8));
	}
	
	void OnSpawned()
	{	
		angle = new Vector3(Random.Range(0,8),Random.Range(0,8),Random.Range(0,8));
		StartCoroutine(TimedDespawn());		
	}
	
	IEnumerator TimedDespawn()
	{
		yield return new WaitForSeconds(lifespan);	
		PoolManager.Pools["GameController"].Despawn(myTransform);
	}	
	void Update () 
	{
		// Per-axis rates of 0 to 7, times 5, give up to 35 degrees per second.
		myTransform.Rotate(angle * Time.deltaTime * 5.0f);				
	}
}
