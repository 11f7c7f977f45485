/*
 * In oldSkool mode the object is flattened to half size and its rotation is frozen. It leaves play
 * either through DelayedDetonate or when a Projectile-tagged object hits it.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour
{
    private GameMechanic _gameMechanic;
    private CubeRadar _cuberadar;
    
    private void Start()
    {
        GameObject gC = GameObject.Find("GameController");
        _gameMechanic = gC.GetComponent<GameMechanic>();
        _cuberadar = GameObject.Find("RadarSystem").GetComponent<CubeRadar>();
        
        if (_gameMechanic.gameType == "oldSkool")
        {
            transform.localScale = new Vector3(0.5f,0.5f,1);
            rigidbody.constraints =
            RigidbodyConstraints.FreezeRotation;
        }

    }


    public void DelayedDetonate()
    {
        // The blip is removed before Despawn, so the radar stops tracking the object before it
        // goes back to the pool.
        _cuberadar.RemoveRadarBlip(gameObject);
        PoolManager.Pools["GameController"].Despawn(transform);
    }

    void OnCollisionEnter(Collision collision)
    {
    if (collision.gameObject.CompareTag("Projectile"))
        {
            DelayedDetonate();
        }
    }
}
