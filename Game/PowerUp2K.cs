/*
 * Pooled pickup that spins and drifts toward the player once close enough. On contact it adds 2000
 * to the score, refreshes the score display and returns itself to the pool. OnSpawned starts the
 * pull and a lifetime timer that despawns it if it is never collected.
 */
using UnityEngine;
using System.Collections;

public class PowerUp2K : MonoBehaviour
{
	private GameMechanic _gameMechanic;
	private UIBuild _uiBuild;
	public AudioClip myPowerUp;
	public GameObject target;
	private Transform myTransform;
	public float lifespan = 20.0f;
	public float warningDistance = 25;
    // Use this for initialization

    void Awake ()
    {	
		_gameMechanic = GameObject.Find("GameController").GetComponent<GameMechanic>();
		_uiBuild = GameObject.Find("UIManager").GetComponent<UIBuild>();
    }
   
	void OnSpawned()
	{
		// Looked up on every spawn because pooled instances are reused.
		target = GameObject.FindGameObjectWithTag("Player");
		myTransform = transform;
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
			float GMscore = _gameMechanic.myScore;
			GMscore += 2000.0f;		
			AudioSource.PlayClipAtPoint(myPowerUp, Camera.main.transform.position);

			_gameMechanic.myScore = GMscore;
			_uiBuild.ScoreDisplay(GMscore);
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
			
			// Comparing squared distances avoids a square root; with the default 25 the pull
			// starts inside 625 squared units and then moves at a constant 8 units per second.
			if(distance < warningDistance * warningDistance)
			{
				float speed = 8.0f;					
				myTransform.position = Vector3.MoveTowards(myTransform.position, target.transform.position, speed * Time.deltaTime);
			}
			yield return null;
		}
	}
}
