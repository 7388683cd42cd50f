using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The career's season options: browse the seasons of the season list and sign up for one. The
/// list is Resources/SeasonList, or the copy the Initializer downloaded ("name,strength" a line).
/// </summary>
[System.Serializable]
public class SeasonOptionsMenu : State
{
	public GameObject seasonMenu;
	public UILabel seasonName;
	public UILabel seasonLength;
	public UILabel seasonStrength;
	public GameObject signUpButton;

	string[] seasons;
	int index;

	public SeasonOptionsMenu()
	{
		id = MenuState.SeasonOptions;
	}

	public override IEnumerator Enter()
	{
		seasonMenu.SetActive(true);
		string list = File.Exists(Application.persistentDataPath + "/SeasonList.txt")
			? File.ReadAllText(Application.persistentDataPath + "/SeasonList.txt")
			: ((TextAsset)Resources.Load("SeasonList")).text;
		seasons = list.Replace("\r", "").Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		ShowSeason();
		yield break;
	}

	public override void Exit()
	{
		seasonMenu.SetActive(false);
	}

	public virtual void NextSeason()
	{
		index = index < seasons.Length - 1 ? index + 1 : 0;
		ShowSeason();
	}

	public virtual void LastSeason()
	{
		index = index > 0 ? index - 1 : seasons.Length - 1;
		ShowSeason();
	}

	void ShowSeason()
	{
		string[] season = seasons[index].Split(',');
		seasonName.text = season[0];
		seasonLength.text = XmlSeason.Load(season[0]).Races.Count + " races";
		seasonStrength.text = season[1];
		// A season that is still running must be finished before the next sign-up.
		signUpButton.SetActive(!SeasonRunning);
	}

	static bool SeasonRunning
	{
		get { return Options.seasonStarted && Options.seasonRaceNum < PlayerPrefs.GetInt("careerSeasonLength", 0); }
	}

	/// <summary>
	/// Signs up for the shown season: its name, length and strength, and its ten racers (the
	/// player, id 9, among nine CPU drivers) are saved; the first race comes next.
	/// </summary>
	public virtual void SignUp()
	{
		string[] season = seasons[index].Split(',');
		PlayerPrefs.SetString("careerSeasonName", season[0]);
		PlayerPrefs.SetInt("careerSeasonLength", XmlSeason.Load(season[0]).Races.Count);
		PlayerPrefs.SetFloat("careerSeasonStrength", float.Parse(season[1]));
		string[] racers = new string[10];
		int[] ids = new int[10];
		int[] points = new int[10];
		for (int i = 0; i < 9; i++)
		{
			racers[i] = Tournament.cpuNames[i];
			ids[i] = i;
		}
		racers[9] = Options.playerName;
		ids[9] = 9;
		PlayerPrefsX.SetStringArray("careerSeasonRacers", racers);
		PlayerPrefsX.SetIntArray("careerSeasonPlayerId", ids);
		PlayerPrefsX.SetIntArray("careerSeasonPoints", points);
		Options.seasonRacers = racers;
		Options.seasonStarted = true;
		Options.seasonRaceNum = 0;
		PlayerPrefs.SetInt("seasonRaceNum", 0);
		signUpButton.SetActive(false);

		MenuController controller = (MenuController)GetComponent(typeof(MenuController));
		if (PlayerPrefsX.GetBool("newCareer", true))
		{
			controller.helpLabel.text = "Great! Now go to the sponsor menu and sign a sponsor.";
			controller.helpMenu.SetActive(true);
			controller.stateNum += 1;
		}
	}
}
