/*
 * Cycles through a camera array. Start fills slot 3 with the TVCam camera, waits one frame, then
 * enables the camera at Options.view; each click disables that camera and enables the next,
 * wrapping back to zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraSwitch : MonoBehaviour {
	
	public Camera[] cameras;
	
	public virtual IEnumerator Start ()
	{
		cameras[3] = GameObject.Find("TVCam").GetComponent(typeof(Camera)) as Camera;
		yield return null;
		cameras[Options.view].enabled = true;
	}
	
	public virtual void OnClick()
	{
		if (Options.view + 1 == cameras.Length)
		{
			cameras[Options.view].enabled = false;
			Options.view = 0;
			cameras[Options.view].enabled = true;
		}
		else
		{
			cameras[Options.view].enabled = false;
			Options.view++;
			cameras[Options.view].enabled = true;
		}
	}
}
