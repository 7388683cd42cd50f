/*
 * Holding the brake calls Drive.Brake every physics step; releasing it, or disabling the component
 * while held, calls Drive.Released once.
 */
using UnityEngine;

[System.Serializable]
public class Brake : MonoBehaviour 
{
	public bool go = false;
	
	public Drive drive;
	
	
	public virtual void OnPress (bool isPressed)
	{
		if (enabled)
		{
			go = isPressed;
		
			if (!isPressed)
				drive.Released();
		}
	}
	
	public virtual void FixedUpdate ()
	{
		if (go)
			drive.Brake();
	}
	
	public virtual void OnDisable ()
	{
		if (!go)
			return;
		
		go = false;
		drive.Released();
		
	}
}
