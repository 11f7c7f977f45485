/*
 * Pooled small asteroid that drifts along a fixed heading while spinning, and bounces off
 * colliders. It registers with the projectile manager so bullets can hit it, and wraps to the far
 * side when it strays too far from the game controller. After lifespan seconds it unregisters,
 * explodes with sound if on screen, and returns to the pool.
 */
using UnityEngine;
using System.Collections;

public class SmlAsteroid : MonoBehaviour
{
	public float aRadius;
	private float distance;
	public float warningDistance;
	public ParticleEmitter Explosion;
	public ParticleEmitter go_PE;
	public AudioClip ExplosionAudio;
	private Transform target;	
	private Transform myTransform;
	private bool playOnce;
	private SpaceShip _spaceShip;
	public float msgDelay;		
	private float msgCountDown;
	private int frameCount;
	private GameObject _gameController;
	public Projectiles _projectileManager;
	private Vector3 _rot;
	private Vector3 _myForward;
	private int _mySpeed;
	private float sqrLen;
	public float lifespan = 20.0f;
	// Use this for initialization

	void Awake ()
    {	
		_gameController = GameObject.Find("GameController");		
		_projectileManager = _gameController.GetComponent<Projectiles>();
		go_PE = GameObject.Find("Warps").GetComponent<ParticleEmitter>();
		myTransform = transform;
    }
    
	void OnSpawned()
	{
		frameCount = 0;
		StartCoroutine(TimedDespawn());
		// One random vector sets both the starting orientation and the spin rate. The heading is
		// fixed from that orientation, and speed is 3 to 23 because integer Random.Range excludes
		// its maximum.
		_rot = Random.insideUnitSphere * aRadius;
		myTransform.rotation = Quaternion.Euler(_rot);
		_myForward = myTransform.forward;
		_mySpeed = Random.Range(3,24);
		_projectileManager.AddCollidable(this.gameObject); 			
	}
	void OnDespawned()
	{
		_projectileManager.RemoveCollidable(this.gameObject);
	}	
	IEnumerator TimedDespawn()
	{
		yield return new WaitForSeconds(lifespan);	
		_projectileManager.RemoveCollidable(this.gameObject);	
		if(transform.renderer.isVisible)
		{
			PoolManager.Pools["GameController"].Spawn(Explosion, myTransform.position, Quaternion.identity);
			AudioSource.PlayClipAtPoint(ExplosionAudio, Camera.main.transform.position);	
		}
		PoolManager.Pools["GameController"].Despawn(transform);
	}
    // Update is called once per frame
    void Update ()
    {   
		myTransform.Rotate(_rot * Time.deltaTime * 0.25f);
		myTransform.position += _myForward * _mySpeed * Time.deltaTime;
		// The distance check runs every 32 frames: the counter is reset to 30 and fires only after
		// it has been decremented past zero.
		if (frameCount-- < 0)
		{
			frameCount = 30;											
			sqrLen = (_gameController.transform.position - myTransform.position).sqrMagnitude;
			// Beyond just under 250 units, the asteroid is mirrored through the world origin and
			// pulled in by 0.9, so (260,0,0) becomes (-234,0,0).
			if  (sqrLen > 62400.0f)
			{	
				if(renderer.isVisible)
				{
					go_PE.Emit(myTransform.position, Vector3.zero, 70.0f, 1.0f, Color.white);
				}
				myTransform.position =  -myTransform.position * 0.9f;
				if(renderer.isVisible)
				{
					go_PE.Emit(myTransform.position, Vector3.zero, 70.0f, 1.0f, Color.white);					
				}
				
			}
		}		
	}
	
	void OnCollisionEnter(Collision collision)
	{        		
		ContactPoint contact = collision.contacts[0];
		_myForward = Vector3.Reflect(_myForward, contact.normal);
	}
}
