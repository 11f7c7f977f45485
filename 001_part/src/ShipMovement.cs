/*
 * Turns the ship from one of three inputs, checked in order: keyboard axes, mouse axes, or device
 * tilt. Each frame, horizontal input yaws and banks the ship and vertical input pitches it. The
 * angles build up in rotX, rotY and rotZ and are applied on top of the rotation captured at Start.
 */
using UnityEngine;

public class ShipMovement : MonoBehaviour
{
	public bool keyboardControls = true;
	public bool mouseControls;
	public float accY;
	public float accZ;
	public float calY;
	public float calZ;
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
			deltaX = Input.acceleration.x;
			deltaY = Input.acceleration.y;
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
