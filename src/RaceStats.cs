using UnityEngine;

/// <summary>
/// Adds up play time and distance while the menu object is active, and adds them to the saved
/// totals.
/// </summary>
public class RaceStats : MonoBehaviour {

public float gameTime;
public float dist;
public Vector3 lastFrame;
Transform myTran;

public GameObject menu;

public void Start () {
	myTran = transform;
	lastFrame = myTran.position;
}

public void Update () {
	if(menu.activeSelf) {
		gameTime += 1 * Time.deltaTime;
		dist += Vector3.Distance(myTran.position, lastFrame);
	}
	// Updated every frame, so distance moved while the menu is inactive is never added.
	lastFrame = myTran.position;
}

public void Save() {
	Options.totalDist += dist;
	PlayerPrefs.SetFloat("totalTime",PlayerPrefs.GetFloat("totalTime",0) + gameTime);
	// The distance total is stored as an int, so fractions are lost on each save.
	PlayerPrefs.SetInt("totalDist", (int)Options.totalDist);
}
}
