using UnityEngine;

/// <summary>
/// Builds the freestyle stadium as RaceBuilder builds a race track, and leads from the finish
/// menu to the result against the CPU opponents.
/// </summary>
[System.Serializable]
public class StadiumBuilder : MonoBehaviour
{
	public GameObject[] prefabSmall;
	public GameObject[] prefabLarge;
	public Scoring scoring;
	public GameObject finished;
	public GameObject topMenu;
	public GameObject pointsAdder;
	public GameObject mainButton;
	public OpponentScores opponentScores;

	public virtual void Start()
	{
		GameObject[] tracks = Options.selectedStadium == 0 ? prefabSmall : prefabLarge;
		GameObject track = tracks[Options.selectedTrack];
		Instantiate(track, track.transform.position, track.transform.rotation);
		LightmapData[] lightmaps = new LightmapData[1];
		lightmaps[0] = new LightmapData();
		lightmaps[0].lightmapFar = Resources.Load("LightMaps/Level" + Options.currentLevel + "/LightmapFar-0", typeof(Texture2D)) as Texture2D;
		LightmapSettings.lightmaps = lightmaps;
	}

	/// <summary>The finish menu's Next button.</summary>
	public virtual void Next()
	{
		scoring.Save();
		finished.SetActive(false);
		topMenu.SetActive(true);
		pointsAdder.SetActive(true);
		mainButton.SetActive(true);
		StartCoroutine(opponentScores.AddPoints());
	}

	/// <summary>Back to the menu the run was started from.</summary>
	public virtual void Menu()
	{
		Time.timeScale = 1;
		Application.LoadLevel(Options.careerRace ? "Career" : "Main");
	}
}
