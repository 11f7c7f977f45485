/*
 * A pooled bomb spins on spawn and waits lifespan seconds. Then it spawns an explosion and clears
 * tagged objects within 60 units before returning itself to the pool. Each cleared object is
 * unregistered from the radar and the Projectiles collidable list, despawned, and scored into
 * GameMechanic with the multiplier. Helper coroutines leave behind smaller asteroids,
 * collectables, debris or power-ups. The work is spread out at one object per fixed update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombScript : MonoBehaviour
{
    public GameObject smlAsteroid;
    public GameObject sml_RetroAsteroid;
    public GameObject sml_Collects;
    public ParticleEmitter Explosion;
    public Transform debris;
    public GameObject powerUp;
    public AudioClip myExplosionAudio;
    public Texture retroTexture;
    public Texture normalTexture;
    public float lifespan;
    private GameMechanic _gameMechanic;
    private CubeRadar _cubeRadar;
    private Transform myTransform;
    private GameObject _gameController;
    public Projectiles _projectiles;


    void Start()
    {
        // GameController and RadarSystem are looked up by name, so both must exist when the bomb
        // starts.
        _gameController = GameObject.Find("GameController");
        _gameMechanic = _gameController.GetComponent<GameMechanic>();
        _cubeRadar = GameObject.Find("RadarSystem").GetComponent<CubeRadar>();
        _projectiles = _gameController.GetComponent<Projectiles>();
            
    }

    public void OnSpawned()
    {
        myTransform = transform;
        // The countdown starts on every spawn, so a reused bomb gets a fresh lifespan.
        StartCoroutine(TimedDespawn());
        rigidbody.AddTorque(Vector3.right*1000);
    }

    public void OnDespawned()
    {
        
    }

    private IEnumerator TimedDespawn()
    {
        
        yield return new WaitForSeconds(lifespan);
        PoolManager.Pools["GameController"].Spawn(Explosion, myTransform.position, Quaternion.identity);
        // Yielding on the nested coroutine holds the despawn until every object in range has been
        // handled.
        yield return StartCoroutine(CheckObjects(myTransform.position));
            
        Debug.Log("Goodbye");
        PoolManager.Pools["GameController"].Despawn(myTransform);
            
    
    }
    
    private IEnumerator CheckObjects(Vector3 pos)
    {
        // Every collider within 60 units is visited; ones without a matching tag fall to default.
        Collider[] objects = Physics.OverlapSphere(pos, 60);
        foreach (var myObject in objects)
        {   
            switch (myObject.gameObject.tag)
            {
                case "la":
                    // The spawning coroutines run on GameMechanic, so the bomb's own despawn does
                    // not stop them partway.
                    _gameMechanic.StartCoroutine(BuildFragments(myObject.transform.position));
                    // Unregistering before Despawn stops the radar and the collidable list from
                    // keeping a reference to a pooled object.
                    _cubeRadar.RemoveRadarBlip(myObject.gameObject);
                    _projectiles.RemoveCollidable(myObject.gameObject);
                    PoolManager.Pools["GameController"].Despawn(myObject.transform);
                    // Only la objects lower the _gm_Asteroids count.
                    _gameMechanic._gm_Asteroids--;
                    _gameMechanic.myScore += _gameMechanic._lrgAsteroidScore * _gameMechanic.myMultipler;
                    break;
                case "sa":
                    _projectiles.RemoveCollidable(myObject.gameObject);
                    PoolManager.Pools["GameController"].Despawn(myObject.transform);
                    _gameMechanic.myScore += _gameMechanic._smlAsteroidScore * _gameMechanic.myMultipler;
                    break;
                case "eo":
                   _gameMechanic.StartCoroutine(CollectableFrags(myObject.transform.position));
                    // rnd runs from 2 to 63; its multiples of 4 are 4 through 60, so 15 of the 62
                    // values, about one in four, add power-ups.
                    int rnd = Random.Range(2,64);
                if(rnd % 4 ==0)
                {
                    _gameMechanic.StartCoroutine(PowerUps(myObject.transform.position));
                }
                    _projectiles.RemoveCollidable(myObject.gameObject);
                    _cubeRadar.RemoveRadarBlip(myObject.gameObject);
                    PoolManager.Pools["GameController"].Despawn(myObject.transform);
                    PoolManager.Pools["GameController"].Spawn(debris, myObject.transform.position, Quaternion.identity);
                    // The BasicEnemy component stays attached after Despawn, so its scoreValue can
                    // still be read here.
                    _gameMechanic.EnemyHit("enemyOne", myObject.GetComponent<BasicEnemy>().scoreValue);
                    break;
                default:
                    break;
            }
            // This runs for every collider in range, tagged or not.
            _gameMechanic.ScoreUpdate();
             
            // Waiting one fixed update per object spreads a large clear over several physics
            // steps.
            yield return new WaitForFixedUpdate();
        }
    }
    
    private IEnumerator BuildFragments( Vector3 pos)
    {
        
        // Range(2,4) gives 2 or 3, and the inclusive loop bound adds one, so 3 or 4 fragments
        // spawn.
        int rAsteroids = Random.Range(2,4);

        for (int i = 0; i <= rAsteroids; i++)
        {
            if (_gameMechanic.gameType == "normal")
            {
                PoolManager.Pools["GameController"].Spawn(smlAsteroid.transform, pos, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["GameController"].Spawn(sml_RetroAsteroid.transform, pos, Quaternion.identity);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator CollectableFrags(Vector3 pos)
    {
        // Range gives 4 to 9, and the inclusive bound turns that into 5 to 10 collectables, each
        // within 3 units of the enemy's position.
        int rCollects = Random.Range(4,10);
        
        for (int i = 0; i <= rCollects; i++)
        {
            Vector3 randomOffset = Random.insideUnitSphere*3;
            if (_gameMechanic.gameType == "normal")
            {
                PoolManager.Pools["GameController"].Spawn(sml_Collects.transform, pos + randomOffset, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["GameController"].Spawn(sml_Collects.transform, pos + randomOffset, Quaternion.identity);
            }

            yield return new WaitForFixedUpdate();
        }
    }
    
    private IEnumerator PowerUps(Vector3 pos)
    {
        // As with the collectables, this spawns 5 to 10 power-ups scattered within 3 units.
        int rCollects = Random.Range(4, 10);

        for (int i = 0; i <= rCollects; i++)
        {
            Vector3 randomOffset = Random.insideUnitSphere * 3;
            if (_gameMechanic.gameType == "normal")
            {
                PoolManager.Pools["GameController"].Spawn(powerUp.transform, pos + randomOffset, Quaternion.identity);
            }
            else
            {
                PoolManager.Pools["GameController"].Spawn(powerUp.transform, pos + randomOffset, Quaternion.identity);
            }

            yield return new WaitForFixedUpdate();
        }
    }
}
