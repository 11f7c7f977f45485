/*
 * Turns the ship from one of three inputs, checked in order: keyboard axes, mouse axes, or device
 * tilt. Each frame, horizontal input yaws and banks the ship and vertical input pitches it. The
 * angles build up in rotX, rotY and rotZ and are applied on top of the rotation captured at Start.
 * The ship's actions are public calls for the HUD buttons: Fire, ThrustOn and ThrustOff, HyperJump
 * to a free random place, and BangBomb; Invunerable, sent at each level start, lets alien shots
 * pass through it for a few seconds.
 */
using UnityEngine;
using System.Collections;

public class SpaceShip : MonoBehaviour
{
	public bool keyboardControls = true;
	public bool mouseControls;
	public float accY;
	public float accZ;
	public float calY;
	public float calZ;
	public float projectileVelocity = 80.0f;
	public AudioClip fireSound;
	public float thrustSpeed = 15.0f;
	public GameObject bomb;
	public float invunerableTime = 3.0f;
	float maxTilt = 180.0f;
	float tiltScale = 60.0f;
	float tiltRange = 360.0f;
	float maxTurn = 360.0f;
	float turnScale = 120.0f;
	float turnRange = 360.0f;
	float maxBank = 90.0f;
	float bankScale = 60.0f;
	float returnSpeed = 40.0f;
	float bankRange = 20.0f;
	float rotX;
	float rotY;
	float rotZ;
	float deltaX;
	float deltaY;
	float mouseScale = 1.0f;
	Quaternion originalRot = Quaternion.identity;
	bool thrusting;
	Projectiles _projectiles;
	Projectiles _alienProjectiles;
	GameMechanic _gameMechanic;
	UIBuild _uiBuild;
	ParticleEmitter go_PE;
	
	void Awake()
	{
		GameObject gameController = GameObject.Find("GameController");
		_projectiles = gameController.GetComponent<Projectiles>();
		_gameMechanic = gameController.GetComponent<GameMechanic>();
		_alienProjectiles = GameObject.Find("AlienProjectiles").GetComponent<Projectiles>();
		_uiBuild = GameObject.Find("UIManager").GetComponent<UIBuild>();
		go_PE = GameObject.Find("Warps").GetComponent<ParticleEmitter>();
		// The HUD buttons act on the ship UIBuild holds, and alien shots hit only what is
		// registered with them, so each new ship hands itself to both.
		_uiBuild.ResetShip(gameObject);
		_alienProjectiles.AddCollidable(gameObject);
	}
	
	void OnDestroy()
	{
		if (_alienProjectiles)
			_alienProjectiles.RemoveCollidable(gameObject);
	}
	
	public void Update()
	{
		if (keyboardControls) 
		{
			deltaX = Input.GetAxis("Horizontal");		
			deltaY = -Input.GetAxis("Vertical");
		} 
		else if (mouseControls) 
		{
			deltaX = Input.GetAxis("Mouse X") * mouseScale;			
			deltaY = Input.GetAxis("Mouse Y") * mouseScale;
		} 
		else 
		{
			// Pitch tilt is measured from the calibrated rest, and both axes are scaled by the
			// sensitivity setting, whose default multiplier of 3 gives a scale of 1.
			float m = _uiBuild.multiplier / 3.0f;
			deltaX = Input.acceleration.x * m;
			deltaY = (Input.acceleration.y - calY) * m;
		}	
		if (!Mathf.Approximately(deltaX, 0.0f))
		{			
			// Banking is held within 20 degrees either way while turning. With no horizontal input
			// it eases back to level at 40 degrees per second, and the clamp stops it at zero:
			// rotZ 5 over a 0.2 s frame gives -3, clamped to 0.
			rotZ = ClampAngle(rotZ - ClampAngle(deltaX * bankScale, 
			                                    -maxBank, maxBank) * Time.deltaTime, -bankRange, bankRange);
		}
		else
		{			
			if (rotZ > 0.0f)
				rotZ = ClampAngle(rotZ - Time.deltaTime * returnSpeed, 0.0f, 
				                  bankRange);
			else
				rotZ = ClampAngle(rotZ + Time.deltaTime * returnSpeed, -bankRange, 0.0f);
		}
		// ClampAngle wraps values past 360 either way before clamping, so yaw wraps around: 359
		// plus 2 gives 361, which becomes 1.
		rotY = ClampAngle(rotY + ClampAngle(deltaX * turnScale, -maxTurn, maxTurn) 
		                  * Time.deltaTime, -turnRange, turnRange);
		rotX = ClampAngle(rotX - ClampAngle(deltaY * tiltScale, -maxTilt, 
		                                    maxTilt) * Time.deltaTime, -tiltRange, tiltRange);
		// In LandscapeRight orientation, yaw and bank are mirrored.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) 
		{		
			transform.localRotation = Quaternion.Euler(rotX, -rotY, -rotZ) * 
				originalRot;
			
		} 				
		else 
		{	        
			transform.localRotation = Quaternion.Euler(rotX, rotY, rotZ) * originalRot;
		}
		if (thrusting)
			transform.position += transform.forward * thrustSpeed * Time.deltaTime;
    }
	
	public void Fire()
	{
		_projectiles.Create(transform.position + (transform.forward * 1.5f),
		                    transform.forward * projectileVelocity, 2, 3);
		AudioSource.PlayClipAtPoint(fireSound, Camera.main.transform.position);
	}
	
	public void ThrustOn()
	{
		thrusting = true;
	}
	
	public void ThrustOff()
	{
		thrusting = false;
	}
	
	public void HyperJump()
	{
		go_PE.Emit(transform.position, Vector3.zero, 70.0f, 1.0f, Color.white);
		transform.position = _gameMechanic.GetVectors();
		go_PE.Emit(transform.position, Vector3.zero, 70.0f, 1.0f, Color.white);
	}
	
	public void BangBomb()
	{
		if (_gameMechanic.myBombs > 0)
		{
			PoolManager.Pools["GameController"].Spawn(bomb.transform, transform.position, Quaternion.identity);
			_gameMechanic.myBombs -= 1;
			_uiBuild.BombDisplay(_gameMechanic.myBombs);
		}
	}
	
	public void Invunerable()
	{
		StartCoroutine(InvunerableFor(invunerableTime));
	}
	
	IEnumerator InvunerableFor(float seconds)
	{
		_alienProjectiles.RemoveCollidable(gameObject);
		yield return new WaitForSeconds(seconds);
		_alienProjectiles.AddCollidable(gameObject);
	}
	
	public void CalibrateAccelerometer()
	{
		calY = Input.acceleration.y;
		calZ = Input.acceleration.z;
	}
	
	public void Start()
	{
		CalibrateAccelerometer();
		if (rigidbody)
			rigidbody.freezeRotation = true;
		originalRot = transform.localRotation;
	}
	
	static float ClampAngle(float angle,float min,float max)
	{		
		while (angle < -360) 		
			angle += 360;		
		while (angle > 360)		
			angle -= 360;		
		return Mathf.Clamp(angle, min, max);
	}
}
