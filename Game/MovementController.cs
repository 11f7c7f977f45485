/*
 * Steers every registered enemy through two coroutines that StartMe launches. CheckAndMove runs
 * each frame over the whole queue: it warns, aims, fires, turns, wraps far enemies back toward the
 * centre and moves them forward. MoveThemAll rotates the queue and sphere-casts ahead of one enemy
 * at a time to bounce it off obstacles. Both loops are do-while on gameStarted, so each makes one
 * pass even when the flag is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovementController: MonoBehaviour
{
	/// <summary>
	/// Per-enemy state: a cached BasicEnemy script, a steering target, the last squared distance to
	/// the player and a wrap-check countdown.
	/// </summary>
	public class EnemyMover
	{
		public GameObject enemy;
		public Quaternion targetRotation;
		public BasicEnemy enemyScript;
		public float distance;
		public int framecount;
	}

	const float _LookFramerate = 20;

	const float _LookDistance = 3.5f;
	const float _CorrectionSpeed = 2;
	
	public float _radius;

	public Queue<EnemyMover> _myEnemies = new Queue<EnemyMover>();
	public GameObject _player;
	public BasicEnemy _enemyScript;
	
	public GameMechanic _gameMechanic;
	
	public ParticleEmitter go_PE;

	public void StartMe()
	{
		
		go_PE = GameObject.Find("Warps").GetComponent<ParticleEmitter>();
		
		_player = GameObject.FindGameObjectWithTag("Player");
		StartCoroutine(CheckAndMove());
		StartCoroutine(MoveThemAll());
	}

	public void AddEnemy(GameObject go_enemy)
	{
		EnemyMover em = new EnemyMover();
		em.enemy = go_enemy;
		em.targetRotation = go_enemy.transform.rotation;
		em.enemyScript = go_enemy.GetComponent<BasicEnemy>();
		_myEnemies.Enqueue(em);
	}

	private IEnumerator CheckAndMove()
	{
		do
		{

			foreach (EnemyMover em in _myEnemies)
			{
				
				if (_player != null){
				
				// Distances stay squared and are compared against squared ranges, so no square
				// root is taken.
				em.distance = (_player.transform.position - em.enemy.transform.position).sqrMagnitude;

				if (em.distance < em.enemyScript.warningDistance * em.enemyScript.warningDistance)
				{
					
						if (em.enemy.renderer.isVisible) {
							em.enemyScript.m_reticle.transform.renderer.enabled = false;
							
							// playOnce limits Warning to once per entry into the warning range and
							// resets on leaving it.
							if (!em.enemyScript.playOnce) {
								em.enemyScript.Warning();
								em.enemyScript.playOnce = true;
							}
							
						}
					}
				else
				{
					em.enemyScript.m_reticle.transform.renderer.enabled = true;
					em.enemyScript.playOnce = false;
				}
				
				if (em.distance < em.enemyScript.withinRange * em.enemyScript.withinRange && em.enemy.renderer.isVisible)
				{
					
					em.enemyScript.fireCountDown += Time.deltaTime;

					em.targetRotation = Quaternion.LookRotation(_player.transform.position - em.enemy.transform.position, em.enemy.transform.up);
					// Example: wantsToFire 1.5 at level 5 gives a 1.0-second firing interval,
					// clamped between 0.1 and 2 seconds.
					if (em.enemyScript.fireCountDown > Mathf.Clamp(em.enemyScript.wantsToFire - (_gameMechanic.lvl / 10f), 0.1f, 2f))
					{
						em.enemyScript.Fire();
						em.enemyScript.fireCountDown = 0;
					}
					
					
					
				}
				
				}

			
			// With no player, enemies ease back toward the identity rotation.
			if (_player != null){
				em.enemy.transform.rotation = Quaternion.Slerp(em.enemy.transform.rotation, em.targetRotation, Time.deltaTime*_CorrectionSpeed);
			} else{
				em.enemy.transform.rotation = Quaternion.Slerp(em.enemy.transform.rotation, Quaternion.identity, Time.deltaTime*_CorrectionSpeed);
			}
				
				// The post-decrement check means a reset to 20 fires again 22 frames later, when
				// the count reaches −1.
				if (em.framecount-- < 0)
				{
					em.framecount = (int)_LookFramerate;
					float sqrLen = (Vector3.zero - em.enemy.transform.position).sqrMagnitude;
					// Beyond this squared distance from the origin, the enemy jumps to the
					// opposite side at 0.9 scale. For example, (200,0,200) has 80000 and moves to
					// (−180,0,−180), with a particle burst at each end if visible.
					if(sqrLen > 62400) {
						if (em.enemy.renderer.isVisible) {
							go_PE.Emit(em.enemy.transform.position, Vector3.zero, 150, 1, Color.white);
						}
						em.enemy.transform.position = -em.enemy.transform.position * 0.9f;
						if (em.enemy.renderer.isVisible) {
							go_PE.Emit(em.enemy.transform.position, Vector3.zero, 150, 1, Color.white);
						}
					}
				}
				// Example: speed 2 at level 10 moves 2 + 10/5 = 4 units per second, clamped
				// between 1 and 6.
				em.enemy.transform.position += em.enemy.transform.forward * Time.deltaTime * Mathf.Clamp(em.enemyScript.speed + (_gameMechanic.lvl / 5f), 1, 6);

			}
			yield return null;
		} while(_gameMechanic.gameStarted);
	}

	private IEnumerator MoveThemAll()
	{
		do
		{
			if (_myEnemies.Count > 0)
			{
				// Moving the head to the tail means each pass probes the next enemy in turn.
				EnemyMover em = _myEnemies.Dequeue();
				_myEnemies.Enqueue(em);
				RaycastHit[] hits = Physics.SphereCastAll(em.enemy.transform.position, 1.5f, em.enemy.transform.forward * 10, _LookDistance);
				if (hits.Length > 0)
				{
					Vector3 normal = Vector3.zero;
					Vector3 pos = Vector3.zero;
					foreach (RaycastHit rh in hits)
					{
						Debug.DrawLine(em.enemy.transform.position, rh.point, Color.red, 2f);
						Debug.DrawLine(rh.point, rh.point + rh.normal, Color.red, 2f);
						pos += rh.point;
						normal += rh.normal;
					}
					normal /= hits.Length;
					pos /= hits.Length;
					Debug.DrawLine(em.enemy.transform.position, pos, Color.green, 4f);
					Debug.DrawLine(pos, pos + normal, Color.green, 4f);

					// The forward direction is reflected off the averaged normal of all hits,
					// turning the enemy away from what lies ahead.
					em.targetRotation = Quaternion.LookRotation(Vector3.Reflect (em.enemy.transform.forward, normal), em.enemy.transform.up);
				}

				// After each probe, the loop waits 10 to 20 seconds before the next enemy is
				// examined.
				yield return new WaitForSeconds(UnityEngine.Random.Range(10f, _LookFramerate));
			} else
				yield return null;
		} while(_gameMechanic.gameStarted);
	}

	public void ClearEnemy()
	{
		_myEnemies.Clear();
	}

	/// <summary>
	/// Queue has no removal by item, so it rebuilds the queue, dropping every entry whose enemy is
	/// ToRemove.
	/// </summary>
	public void RemoveEnemy(GameObject ToRemove)
	{
		Queue <EnemyMover> myQueue = new Queue<EnemyMover>();
		
		foreach (EnemyMover em in _myEnemies) {
			if (em.enemy != ToRemove) {
				myQueue.Enqueue(em);
			}
		}
		_myEnemies = myQueue;
	}
}
