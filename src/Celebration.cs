/*
 * Stages the finish celebration: it hides the active camera, locks each wheel, stops the
 * rigidbody, moves the vehicle onto the FinishPosition object and swaps in the celebration driver
 * model.
 */
using UnityEngine;

[System.Serializable]
public class Celebration : MonoBehaviour {

	public GameObject driver;
	public GameObject celebrationDriver;
	public Camera lastCam;
	
	public CameraSwitch camSwitch;
	
	public virtual void Celebrate ()
	{
		
		// Outside a race, the camera to hide is CameraSwitch's current view; in a race lastCam
		// keeps its existing value.
		if (!Options.race)
			lastCam = camSwitch.cameras[Options.view];
		
		Transform end = GameObject.Find("FinishPosition").transform;
		
		Drive drive = (Drive)GetComponent(typeof(Drive));
		
		lastCam.enabled = false;
		foreach (WheelCollider w in drive.wheels)
		{
			if (w == null)
				continue;
			
			w.brakeTorque = 10000;
			w.motorTorque = 0;
				
		}
		rigidbody.velocity = Vector3.zero;
		transform.position = end.position;
		transform.rotation = end.rotation;
		
		driver.SetActive(false);
		celebrationDriver.SetActive(true);

	}
}
