/*
 * Drives an opponent car along a chain of waypoint transforms. Setup picks a randomized torque, a
 * start spawn and a waypoint set according to RaceControl.left. Each FixedUpdate then waits on the
 * matching control.go flag. Once that flag is set, Steer aims the wheels at the current waypoint
 * and picks Accelerate, Released or Brake by how sharp the turn is. Those three set the motor
 * torque and the engine sound, while Engine sets torque separately from Options.engineLevel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CPUDrive : MonoBehaviour 
{
	
	public WheelCollider[]wheels;
	public float torque;
	
	public AudioClip[] sounds;
	
	public Transform[]wayPoints;
	
	public GameObject[] containers;
	
	public int currentWaypoint;
	
	public RaceControl control;
	
	public Transform[] spawns;
	
	public SmoothFollow smoothFollow;
	
	public float accel;
	public float forceNeeded;
	public float distance;
	public Vector3 lastPos;
	public float lapTime;
	
	public void Setup()
	{
		torque = Random.Range(Options.opponentLevel[0],Options.opponentLevel[1]);
		// Rounds to two decimals, e.g. 10.4567 becomes 10.46.
		torque = (Mathf.Round(torque * 100))/100;
		if(RaceControl.left == true)
		{
			transform.position = spawns[1].position;
			transform.rotation = spawns[1].rotation;
			// spawns[2] takes the spawn point this car did not use.
			spawns[2].position = spawns[0].position;
			spawns[2].rotation = spawns[0].rotation;
			wayPoints = containers[1].GetComponentsInChildren<Transform>();
			
		}
		else
		{
			
			transform.position = spawns[0].position;
			transform.rotation = spawns[0].rotation;		
			spawns[2].position = spawns[1].position;
			spawns[2].rotation = spawns[1].rotation;
			
			wayPoints = containers[0].GetComponentsInChildren<Transform>();
		}
		smoothFollow.Set();
		// Starts at 1 because GetComponentsInChildren also returns the container's own transform
		// at index 0.
		currentWaypoint = 1;
	}
	
	public void FixedUpdate()
	{
		if(RaceControl.left == true)
		{
			
			if(control.go[0] == true)	
				Steer();
			else
			{
				// Before the go flag is set, backward movement gets negative torque and any other
				// state coasts.
				if(transform.InverseTransformDirection(rigidbody.velocity).z < 0)
					StartCoroutine(Brake());	
				else
					Released();
			}
		}
		else
		{
			if(control.go[1] == true)
				Steer();
			else
			{	
				
				if(transform.InverseTransformDirection(rigidbody.velocity).z < 0)
					StartCoroutine(Brake());	
				else
					Released();
			}
		}
		
	}
	
	public void Steer()
	{
		// Uses the car's own height, so only the horizontal offset to the waypoint counts.
		Vector3 localPoint = transform.InverseTransformPoint(new Vector3(wayPoints[currentWaypoint].position.x, transform.position.y, wayPoints[currentWaypoint].position.z));
		
		
		
		float steer = Mathf.Clamp(localPoint.x/-localPoint.magnitude, -1f, 1f);
		// E.g. a waypoint at local (0,0,-20) gives steer 0 and throttle 1, so the car accelerates
		// fully; at (-10,0,-10) steer is about 0.71 and the car brakes. A steer of exactly 0.2
		// falls through to Brake.
		float throttle = (-localPoint.z / localPoint.magnitude)-Mathf.Abs(steer);
		
		if(Mathf.Abs(steer) < 0.2f)
			StartCoroutine(Accelerate(throttle));
		else if(Mathf.Abs(steer) > 0.2f && Mathf.Abs(steer) < 0.7f)
			Released();
		else
			StartCoroutine(Brake());

		
		steer*=50;
		
		for(int i = 0; i < wheels.Length;i++)
		{
			if(wheels[i] == null)
				continue;
			
			// Wheels 0 and 1 turn by steer (up to ±50 degrees) and the rest turn the opposite way.
			if(i<2)
				wheels[i].steerAngle = steer;
			else
				wheels[i].steerAngle = -steer;
		}
		
		
		if(localPoint.magnitude < 10)
		{
			currentWaypoint ++;
			if(currentWaypoint == wayPoints.Length)
			{
				// At the last waypoint the index stays put instead of running past the array.
				currentWaypoint = wayPoints.Length-1;
				Released();
				
			}
			
			
		}
		
	}

	public IEnumerator Accelerate(float throttle)
	{
		for(int i = 0;i < wheels.Length;i++)
		{
			// Wheels that are holding brake torque are left untouched.
			if(wheels[i] == null || wheels[i].brakeTorque != 0)
				continue;
			wheels[i].motorTorque = torque * throttle;
		} 
		if(audio.clip != sounds[1] || audio.isPlaying == false)
		{
			audio.clip = sounds[1];
			audio.pitch = 0.7f;
			audio.Play();
		}
		// Pitch rises by 0.01 per second, so going from 0.7 to 1 takes about 30 seconds.
		while(audio.pitch != 1)
		{
			audio.pitch = Mathf.MoveTowards(audio.pitch, 1, 0.01f * Time.deltaTime);
			yield return null;
			
		}
		
	}
	
	public void Released()
	{ 
		for(int i =0;i<wheels.Length;i++)
		{
			if(wheels[i] == null || wheels[i].brakeTorque != 0)
				continue;
			wheels[i].motorTorque = 0;
		}
		if(audio.clip != sounds[0] || audio.isPlaying == false)
		{
			audio.clip = sounds[0];
			audio.pitch = 1;
			audio.Play();
		}
	}
	
	
	public IEnumerator Brake()
	{
		// Both branches reverse the torque; only forward motion also restarts the engine sound
		// ramp.
		if(transform.InverseTransformDirection(rigidbody.velocity).z > 0)
		{
			for(int i = 0;i < wheels.Length;i++)
			{
				if(wheels[i] == null || wheels[i].brakeTorque != 0)
					continue;
				wheels[i].motorTorque = -torque;
			}
			if(audio.clip != sounds[1] || audio.isPlaying == false)
			{
				audio.clip = sounds[1];
				audio.pitch = 0.7f;
				audio.Play();
			}
			while(audio.pitch != 1)
			{
				audio.pitch = Mathf.MoveTowards(audio.pitch, 1, 0.01f * Time.deltaTime);
				yield return null;
				
			}
		}
		else
		{
			for(int i =0;i<wheels.Length;i++)
			{
				if(wheels[i] == null || wheels[i].brakeTorque != 0)
					continue;
				wheels[i].motorTorque = -torque;
			}
		}
		
		
		
		
		
	}	
	
	public void Engine()
	{
		var tempEngineSum = 0;
		for(int i = 0; i<Options.engineLevel.Length;i++)
			tempEngineSum += Options.engineLevel[i];
		// Takes a quarter of the sum, truncated, so a sum of 10 gives 2 and a torque of 10.26. The
		// values climb by 0.13 per step up to 14 at 31, and any result above 31 leaves torque
		// unchanged.
		tempEngineSum = (int)(tempEngineSum * 0.25f);
		
		switch(tempEngineSum)
		{
		case 0: torque = 10;
			break;
		case 1: torque = 10.13f;
			break;
		case 2: torque = 10.26f;
			break;
		case 3: torque = 10.39f;
			break;
		case 4: torque = 10.52f;
			break;
		case 5: torque = 10.65f;
			break;
		case 6: torque = 10.78f;
			break;
		case 7: torque = 10.91f;
			break;
		case 8: torque = 11.04f;
			break;
		case 9: torque = 11.17f;
			break;
		case 10: torque = 11.3f;
			break;
		case 11: torque = 11.43f;
			break;
		case 12: torque = 11.56f;
			break;
		case 13: torque = 11.69f;
			break;
		case 14: torque = 11.82f;
			break;
		case 15: torque = 11.95f;
			break;
		case 16: torque = 12.08f;
			break;
		case 17: torque = 12.21f;
			break;
		case 18: torque = 12.34f;
			break;
		case 19: torque = 12.47f;
			break;
		case 20: torque = 12.6f;
			break;
		case 21: torque = 12.73f;
			break;
		case 22: torque = 12.86f;
			break;
		case 23: torque = 12.99f;
			break;
		case 24: torque = 13.12f;
			break;
		case 25: torque = 13.25f;
			break;
		case 26: torque = 13.38f;
			break;
		case 27: torque = 13.51f;
			break;
		case 28: torque = 13.64f;
			break;
		case 29: torque = 13.77f;
			break;
		case 30: torque = 13.9f;
			break;
		case 31: torque = 14;
			break;
		}
	}
	
	public void Main(){}
}
