/*
 * Moves the player to a new random sky and station when they fly through the portal while it is
 * open. OpenPortal opens it by showing the swirls and playing the "portal" clip forward. It closes
 * it by playing the same clip backward and hiding the swirls, and b_isOpen records which state it
 * is in.
 */
using UnityEngine;
using System.Collections;

public class Portal : MonoBehaviour
{
	public UIBuild _uiBuild;
	public GameObject spaceStation;	
	public CubeRadar _cubeRadar;
	public GameMechanic _gameMechanic;	
	                                          //For portal start stop      
	public bool portal_isOpen{ get{return b_isOpen;} set {b_isOpen = value;}}
	private int i_cSky;
	private bool b_isOpen;
	public GameObject[] go_Swirls;
	void Awake() 
	{

	}
	// Use this for initialization
	void Start () 
	{

	}
	
	/// <summary>
	/// Acts only once the game has started; the overload below runs the same steps without that
	/// check.
	/// </summary>
	public void OpenPortal(bool open)
	{
		if(_gameMechanic.gameStarted)
		{
			if(open)
			{
				b_isOpen = true;
				//open
				foreach(GameObject go in go_Swirls)
				{
					go.GetComponent<SlowRotate>().enabled = true;
					go.active = true;
				}
				animation["portal"].speed = 1.0f;			
				animation.Play("portal");
			}
			else
			{
				b_isOpen = false;
				animation["portal"].speed = -1.0f;	
				animation.Play("portal");
				foreach(GameObject go in go_Swirls)
				{
					go.GetComponent<SlowRotate>().enabled = false;
					go.active = false;
				}			
			}
		}
	}
	public void OpenPortal(bool open, bool Started)
	{
		if(open)
		{
			b_isOpen = true;
			//open
			foreach(GameObject go in go_Swirls)
			{
				go.GetComponent<SlowRotate>().enabled = true;
				go.active = true;
			}
			animation["portal"].speed = 1.0f;			
			animation.Play("portal");
		}
		else
		{
			b_isOpen = false;
			animation["portal"].speed = -1.0f;	
			animation.Play("portal");
			foreach(GameObject go in go_Swirls)
			{
				go.GetComponent<SlowRotate>().enabled = false;
				go.active = false;
			}			
		}
	}
	
	IEnumerator OnTriggerEnter(Collider trigger)
	{
		if (trigger.gameObject.CompareTag("Player")&& b_isOpen)
		{
       		Camera.mainCamera.GetComponent<Skybox>().material = _uiBuild.quadrantSky[GetRnd(0, _uiBuild.quadrantSky.Length-1, "sky")];
			spaceStation.GetComponent<SpaceStation>().SelectStation(GetRnd(0, spaceStation.GetComponent<SpaceStation>()._stations.Length -1, "station"));
			yield return new WaitForSeconds(2.0f);
			// The delayed close goes through the one-argument overload, so it is skipped if the
			// game is no longer started by then.
			OpenPortal(false);	
		}
	}
	/// <summary>
	/// Integer Random.Range excludes max, giving min..max-1, and raising any value at or above the
	/// current index skips that index. With four skies and current sky 1, Range(0,3) gives 0, 1 or
	/// 2, mapped to 0, 2 or 3.
	/// </summary>
	private int GetRnd(int min, int max, string type)
	{
		int i = 0;
		switch(type)
		{
		case "sky":
			i = Random.Range(min, max);
			if(i>=i_cSky)
				i++;
		// Only the sky pick is remembered here, starting at 0; the station branch reads the
		// current index from SpaceStation.
		i_cSky = i;
			break;
		case "station":
			i = Random.Range(min, max);
			if(i>=spaceStation.GetComponent<SpaceStation>().currentStation)
				i++;
			break;
		}
		return i;
	}
}
