/*
 * Non-pooled pickup that spins, gives one extra life when the player touches it, and destroys
 * itself after ten seconds if it is not collected.
 */
using UnityEngine;

public class PowerUpLives : MonoBehaviour
{
	public AudioClip myPowerUp;
	private Transform myTransform;
	
    // Use this for initialization
    void Start ()
    { 
		// Scheduled in Start, so each instance lasts ten seconds from its creation.
		Invoke("DelayedDetonate", 10);
		myTransform = transform;		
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
			GameObject.Find("GameController").GetComponent<GameMechanic>().AddLives(1);
			AudioSource.PlayClipAtPoint(myPowerUp, Camera.main.transform.position);
			Destroy(gameObject);
		}
	}

	void DelayedDetonate()
	{
		Destroy(gameObject);
	}
}
