using System.IO;
using UnityEngine;

/// <summary>
/// The single-player level menu: browse the Amateur (0-9), Semi-Pro (10-24) and Pro (25-54)
/// levels with their preview, see which are locked, and play one. A level opens once the one
/// before it is passed; past the Amateur levels the full version is needed too.
/// </summary>
[System.Serializable]
public class TrackMenu : MonoBehaviour
{
	public GameObject currentTrack;
	public GameObject[] levels;
	public UIPopupList levelType;
	public UILabel levelText;
	public UILabel bestScore;
	public GameObject locked;
	public GameObject loading;
	public GameObject buyFull;
	int levelNumber;
	int maxLevel = 9;
	int addLevel;

	public virtual void OnEnable()
	{
		EventDelegate.Add(levelType.onChange, OnSelectionChange);
	}

	public virtual void OnDisable()
	{
		EventDelegate.Remove(levelType.onChange, OnSelectionChange);
	}

	public virtual void Start()
	{
		LoadTrack(0);
	}

	public virtual void OnSelectionChange()
	{
		switch (UIPopupList.current.value)
		{
			case "Amateur":
				maxLevel = 9;
				addLevel = 0;
				break;
			case "Semi-Pro":
				maxLevel = 14;
				addLevel = 10;
				break;
			case "Pro":
				maxLevel = 29;
				addLevel = 25;
				break;
		}
		levelNumber = 0;
		LoadTrack(addLevel);
	}

	public virtual void LevelRight()
	{
		levelNumber = levelNumber < maxLevel ? levelNumber + 1 : 0;
		LoadTrack(addLevel + levelNumber);
	}

	public virtual void LevelLeft()
	{
		levelNumber = levelNumber > 0 ? levelNumber - 1 : maxLevel;
		LoadTrack(addLevel + levelNumber);
	}

	public static bool Locked(int level)
	{
		return (level > 0 && !Options.levels[level - 1]) || (level >= 10 && !Options.fullVersion);
	}

	/// <summary>Reads the level's TrackConfig into Options and shows its preview, as CustomCreator does.</summary>
	public virtual void LoadTrack(int level)
	{
		string[] config = XmlSeason.GetTrackConfig(level.ToString());
		if (currentTrack != null)
			Destroy(currentTrack.gameObject);
		Options.SetLevel(config);
		currentTrack = (GameObject)Instantiate(levels[Options.currentLevel], levels[Options.currentLevel].transform.position, levels[Options.currentLevel].transform.rotation);
		LightmapData[] lightmaps = new LightmapData[1];
		lightmaps[0] = new LightmapData();
		lightmaps[0].lightmapFar = Resources.Load("LightMaps/Level" + Options.currentLevel + "/LightmapFar-0", typeof(Texture2D)) as Texture2D;
		LightmapSettings.lightmaps = lightmaps;
		levelText.text = (Options.race ? "Race " : "Freestyle ") + (levelNumber + 1);
		bestScore.text = Options.race ? "" : Options.bestScores[Options.currentLevel].ToString("f2");
		locked.SetActive(Locked(Options.currentLevel));
		buyFull.SetActive(!Options.fullVersion && Options.currentLevel >= 10);
	}

	public virtual void Play()
	{
		if (Locked(Options.currentLevel))
			return;
		Options.careerRace = false;
		Options.seasonRace = false;
		loading.SetActive(true);
		Application.LoadLevel(Options.TrackScene);
	}

	/// <summary>What a paid full-version purchase does.</summary>
	public virtual void BuyFull()
	{
		Options.fullVersion = true;
		PlayerPrefsX.SetBool("fullVersion", true);
		LoadTrack(Options.currentLevel);
	}
}
