/*
 * Sets up the player's truck at start and handles in-race buttons. Pause freezes time, pauses
 * Everyplay recording and shows the menu. PauseMulti only shows or hides the menu. Reset puts a
 * nearly stopped truck back at Spawn and takes 5 from timeLeft.
 */
using UnityEngine;

[System.Serializable]
public class TruckBuilder : MonoBehaviour {

	public Material myMat;
	public GameObject[] bodies;
	public Texture[] trucks;
	public Material rims;

	public GameObject menu;

	private RaceControl rc;

	/// <summary>
	/// Dresses the player's truck from the saved body, paint and rim colour, as TruckBuilderCPU
	/// dresses the CPU, and finds the scene's RaceControl.
	/// </summary>
	public void Start()
	{
		rc = (RaceControl)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(RaceControl));
		bodies[Options.selectedBody].SetActive(true);
		trucks = Options.truckPaint[Options.selectedBody];
		myMat.SetTexture("_MainTex", trucks[Options.selectedTruck]);
		rims.color = Options.rimColor;
	}

	public void Pause()
	{
		// Does nothing once either side has won, or when time is stopped while the menu is hidden.
		if (rc != null && (rc.winR || rc.winL) || (Time.timeScale == 0 && !menu.activeSelf))
			return;
		// Any scale other than 1 takes the resume branch and is set back to 1.
		if (Time.timeScale == 1)
		{
			Time.timeScale = 0;
			if (!Everyplay.IsPaused())
				Everyplay.PauseRecording();
			UICamera.selectedObject = menu.transform.GetChild(0).gameObject;
		
		}
		else
		{
			Time.timeScale = 1;
			if (Everyplay.IsPaused())
				Everyplay.ResumeRecording();
		}
		menu.SetActive(!menu.activeSelf);
	}

	public void Reset()
	{
		GameObject truck = GameObject.Find("Truck 1");
		// Only a truck moving at 1 unit per second or less can be reset.
		if (truck.rigidbody.velocity.magnitude > 1)
			return;
		truck.transform.position = GameObject.Find("Spawn").transform.position;
		truck.transform.rotation = GameObject.Find("Spawn").transform.rotation;
		Scoring scoring = (Scoring)truck.GetComponent(typeof(Scoring));
		scoring.timeLeft -= 5;
		scoring.Text("[FF0000]Reset Truck -5 points[-]");
   		scoring.ScoreEst();
	}

	public void PauseMulti()
	{
		if (rc != null)
		if (rc.winR || rc.winL)
			return;
		UICamera.selectedObject = menu.transform.GetChild(0).gameObject;
		menu.SetActive(!menu.activeSelf);
	}
}
