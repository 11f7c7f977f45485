/*
 * Moves a pooled asteroid through a sphere of radius aRadius around the origin, tumbling as it
 * goes, and turns it back toward the centre whenever it drifts outside. Spawning places it and
 * registers it with the shared Projectiles collidable list. Despawning takes it off that list and
 * off GameMechanic's asteroids-in-play list.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    public float aRadius;

    private GameObject _gameController;
    private GameMechanic _gameMechanic;
    private ParticleEmitter go_PE;

    private Transform myTransform;
    private Vector3 _rot;
    private Vector3 _myForward;
    private float _mySpeed;
    private float sqrLen;

    private float _SqrMaxRadius;
    private Vector3 _heading;
    private bool _redirecting;
    private Vector3 _oldHeading;
    private Vector3 _newHeading;
    private float _redirectTime = 6f;

    public Projectiles _projectiles;
    
    private void Awake()
    {
        _gameController = GameObject.Find("GameController");
        _gameMechanic = _gameController.GetComponent<GameMechanic>();
        _projectiles = _gameController.GetComponent<Projectiles>();

        go_PE = GameObject.Find("Warps").GetComponent<ParticleEmitter>();
        myTransform = transform;
    }

    private void Start()
    {
    }

    private void OnSpawned()
    {
        // The same random vector sets both the start point and the spin rate applied in Update.
        _rot = Random.insideUnitSphere * aRadius;
        _heading = Random.insideUnitSphere*aRadius;
        _mySpeed = Random.Range(0.1f, 1.5f);
        _SqrMaxRadius = aRadius*aRadius;
        myTransform.position = _rot;
        _projectiles.AddCollidable(gameObject);
    }

    void OnDespawned()
    {
        _gameMechanic._asteroidsInPlay.Remove(myTransform);
        _projectiles.RemoveCollidable(gameObject);
    }

   
    private void Update()
    {
        // Comparing squared distances avoids a square root; the limit was squared on spawn to
        // match.
        var sqrLen = (Vector3.zero - myTransform.position).sqrMagnitude;
        if (!_redirecting && sqrLen > _SqrMaxRadius)
        {
            _redirecting = true;
            _redirectTime = 0f;
            _oldHeading = _heading;
            // The negated position points from the asteroid back at the origin.
            _newHeading = -myTransform.position;
        }

        if (_redirecting)
        {
            _redirectTime += Time.deltaTime;
            if (_redirectTime >= 6)
            {
                _redirectTime = 6;
                _redirecting = false;
            }
      
            // Lerp clamps its factor to 0..1, so the heading reaches the new one after one second,
            // but _redirecting stays set for six seconds and blocks another turn until then.
            _heading = Vector3.Lerp(_oldHeading, _newHeading, _redirectTime);
        }
       
        transform.position += _heading.normalized*_mySpeed*Time.deltaTime;
        transform.rotation *= Quaternion.Euler(_rot*Time.deltaTime/2);
    }

    private void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];
        // The bounce reflects the asteroid's forward axis off the first contact's normal.
        _heading = Vector3.Reflect(myTransform.forward, contact.normal);
    }
}
