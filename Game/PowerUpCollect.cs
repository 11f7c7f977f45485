/*
 * Pooled pickup that spins, pulls toward the player and calls MetalUp on contact before returning
 * to the pool. If it is not collected, a timer started on spawn despawns it after lifespan
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class PowerUpCollect : MonoBehaviour
{
	public AudioClip myPowerUp;
	public GameObject target;
	private Transform myTransform;
	private GameMechanic _gameMechanic;
	public float lifespan = 20.0f;
	public float warningDistance = 35;
	private float speed = 10.0f;
	// Use this for initialization

	void Awake()
	{
		GameObject go = GameObject.Find("GameController");
		_gameMechanic = go.GetComponent<GameMechanic> ();
		myTransform = transform;
	}
	
	void OnSpawned()
	{
		target = GameObject.FindGameObjectWithTag("Player");
		StartCoroutine(TimedDespawn());
		StartCoroutine(MoveToPlayer());
	}
	// Update is called once per frame
	void Update () 
	{
		myTransform.Rotate(Vector3.right * Time.deltaTime * 60.0f);
	}
	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.CompareTag("Player"))
		{			
			_gameMechanic.MetalUp();				
			AudioSource.PlayClipAtPoint(myPowerUp, Camera.main.transform.position);
			PoolManager.Pools["GameController"].Despawn(myTransform);
		}
	}
	IEnumerator TimedDespawn()
	{
		yield return new WaitForSeconds(lifespan);
		PoolManager.Pools["GameController"].Despawn(myTransform);
	}
	IEnumerator MoveToPlayer()
	{
		while(target != null)
		{
			float distance = (target.transform.position - myTransform.position).sqrMagnitude;
			
			if(distance < warningDistance * warningDistance)
			{
				// Lerp closes the fraction speed * deltaTime of the remaining gap, so the pull
				// slows as it nears the ship: at 60 frames per second about a sixth of the gap
				// closes each frame, once within 35 units.
				myTransform.position = Vector3.Lerp(myTransform.position, target.transform.position, speed * Time.deltaTime);
			}
			yield return null;
		}
	}	
}
