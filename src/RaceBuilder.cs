/*
 * Builds the selected track when the race scene starts and links it to the CPU driver and both
 * checkpoints, then handles leaving the race. Start picks the small or large track list by
 * stadium, instantiates the chosen track at its stored pose, loads one far lightmap for the
 * current level, and fills in waypoints, spawn lanes and triggers before each Setup call. Quit and
 * Menu first restore normal time scale.
 */
using UnityEngine;


public class RaceBuilder : MonoBehaviour {

private GameObject[] tracks;

public CPUDrive cpu;
public CheckPoint[] cPoints;

public GameObject menu;

RaceControl rc;
Tournament tourn;

public GameObject[] prefabSmall;
public GameObject[] prefabLarge;

public void Start () {
	switch(Options.selectedStadium)
	{
	case 0:
		tracks = prefabSmall;
		break;
	case 1:
		tracks = prefabLarge;
		break;
	}
	
	GameObject track = Instantiate(tracks[Options.selectedTrack], tracks[Options.selectedTrack].transform.position, tracks[Options.selectedTrack].transform.rotation) as GameObject;
	//set current lightmaps
	LightmapData[] newLightmaps = new LightmapData[1];
	
	for (int i = 0; i < 1; i++) {
		newLightmaps[i] = new LightmapData();
		newLightmaps[i].lightmapFar = Resources.Load("LightMaps/Level" + Options.currentLevel + "/LightmapFar-" + i, typeof(Texture2D)) as Texture2D;
	}
	LightmapSettings.lightmaps = newLightmaps;
	
	cpu.containers[0] = track.transform.Find("WaypointsL").gameObject;
	cpu.containers[1] = track.transform.Find("WaypointsR").gameObject;
	
	cpu.spawns[0] = tracks[Options.selectedTrack].transform.Find("LaneLeft");
	cpu.spawns[1] = tracks[Options.selectedTrack].transform.Find("LaneRight");
	
	cPoints[0].checkCont = tracks[Options.selectedTrack].transform.Find("Triggers");
	// Both checkpoints share one trigger container, assigned before either Setup runs.
	cPoints[1].checkCont = cPoints[0].checkCont;
	
	cPoints[0].Setup();
	cPoints[1].Setup();
	
	cpu.Setup();
	
	rc = GetComponent(typeof(RaceControl)) as RaceControl;
	tourn = GetComponent(typeof(Tournament)) as Tournament;
	
}

public void Quit() {
	Time.timeScale = 1;
	menu.SetActive(false);
	// The side opposite to RaceControl.left is marked as the winner before CheckWin runs.
	if(RaceControl.left)
		rc.winR = true;
	else
		rc.winL = true;
	rc.go[0] = false;
	rc.go[1] = false;
	rc.quit = true;
	StartCoroutine(tourn.CheckWin());
}

public void Menu() {
	Time.timeScale = 1;
	if(Options.careerRace)
		Application.LoadLevel("Career");
	else
		Application.LoadLevel("Main");
}
}
