/*
 * Moves an engine sound through four clips as speed changes: accelerating raises the pitch toward
 * 1.0 and then moves to the next clip, while decelerating does the reverse.
 */
using UnityEngine;

[System.Serializable]
public class SoundManager : MonoBehaviour {

	public AudioClip[] sounds;
	
	public int audioSelection;
	
	
	public float perspectivePitch;

	public SoundManager()
	{
		this.perspectivePitch = 0.5f;
	}

	public void OnAccel()
	{
		if(audioSelection == 0)
		{
			audioSelection = 1;
			SwitchSound();
		}
		if(perspectivePitch < 1.0f)
		{
			perspectivePitch += 0.01f;
			audio.pitch = perspectivePitch;
		}
		else
		{
			// At clip index 3 the pitch stops rising, so sounds needs at least four clips.
			if(audioSelection < 3)
			{
			
				audioSelection++;
				SwitchSound();
				perspectivePitch = 0.5f;	
			}
		}	
	}
    
	public void OnDecel()
	{
		if(perspectivePitch > 0.5f)
		{
			perspectivePitch -= 0.01f;
			audio.pitch = perspectivePitch;
		}
		else
		{
			if(audioSelection > 0)
			
			{
				audioSelection--;
				SwitchSound();
				// Only the field changes here; the source keeps its old pitch until the next
				// OnDecel call writes 1.99.
				perspectivePitch = 2.0f;
			}
		}
	}
	
	public void SwitchSound() //change sound based on speed increases, pitches between speeds
	{
		audio.clip = sounds[audioSelection];
		audio.Play();
	}
}
