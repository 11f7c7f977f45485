/*
 * Places a pooled alien enemy at a random point within 180 units of the origin and keeps it in the
 * main Projectiles collidable list while spawned. Fire and Warning are public actions: Fire
 * launches a shot through the separate alien projectile manager and plays its sound, and Warning
 * plays an alert.
 */
using UnityEngine;

public class BasicEnemy : MonoBehaviour
{
    public float distance;
    public Transform laserEnemy;
    public AudioClip laserEnemyFire;
    public AudioClip enemyWarning;
    public GameObject enemyExplosion;
    public GameObject powerUp;
    public GameObject trails;
    public GameObject m_reticle;
    public Transform debris;
    public GameObject engine;
    private GameObject myTrail;

    public Texture retroTexture;
    public Texture normalTexture;
    private Texture normalThrustTexture;
    public Texture retroThrustTexture;
    private GameObject player;
    public Transform target; //Target to aim for
    public float speed; //Speed of enemy
    public float warningDistance;
    public float withinRange;
    public float scoreValue;

    public float wantsToFire;
    public float fireCountDown;
    public float projectile_velocity;
    public bool playOnce;
    private SpaceShip _spaceShip;
    public Projectiles _alienProjectileManager;
    public Projectiles _projectileManager;

    private Transform myTransform;

    private void Awake()
    {
        _alienProjectileManager = GameObject.Find("AlienProjectiles").GetComponent<Projectiles>();
        _projectileManager = GameObject.Find("GameController")
            .GetComponent<Projectiles>();
    }
    
    private void OnSpawned()
    {
        _projectileManager.AddCollidable(gameObject);
        // myTransform is cached only here, so Fire depends on the enemy having spawned first.
        myTransform = transform;
        myTransform.position = Random.insideUnitSphere * 180f;
    }

    private void OnDespawned()
    {
        _projectileManager.RemoveCollidable(gameObject);
    }

    public void Fire()
    {
         
        // The shot starts 1.5 units ahead of the nose and travels along the enemy's forward axis
        // at projectile_velocity.
        _alienProjectileManager.Create(myTransform.position + (myTransform.forward * 1.5f),
                      myTransform.forward*projectile_velocity,2,3);
        // The clip plays at the main camera's position rather than at the enemy's.
        AudioSource.PlayClipAtPoint(laserEnemyFire, Camera.mainCamera.transform.position);
    }

    public void Warning()
    {
        // Like Fire's sound, but at three-quarter volume.
        AudioSource.PlayClipAtPoint(enemyWarning, Camera.mainCamera.transform.position, 0.75f);
    }
}
