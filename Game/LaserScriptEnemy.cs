/*
 * Handles enemy laser spawns. Each spawn schedules a pool despawn after lifespan seconds and picks
 * a texture by game type. Outside "normal" mode, the laser also gets a torque spin.
 */
using UnityEngine;
using System.Collections;

public class LaserScriptEnemy: MonoBehaviour
{
	
	public Texture retroTexture;
	public Texture normalTexture;
	
	private GameMechanic _gameMechanic;

	public float lifespan = 3f;

	void Awake()
	{
		
		
		// Looks up GameController once in Awake so each spawn can read gameType.
		GameObject gameController = GameObject.Find("GameController");
		
		_gameMechanic = gameController.GetComponent<GameMechanic>();
		
		
	}

	public void OnSpawned()
	{
		StartCoroutine(TimedDespawn());
		if (_gameMechanic.gameType == "normal") {
			renderer.material.mainTexture = normalTexture;
		} else {
			renderer.material.mainTexture = retroTexture;
			rigidbody.AddTorque(Vector3.forward * 10);
		}
	}

	private IEnumerator TimedDespawn()
	{
		yield return new WaitForSeconds(lifespan);
		PoolManager.Pools["GameController"].Despawn(transform);
	}
}
