/*
 * Fills the career info screen from saved career data. Enter shows the four panels and then runs
 * the season, sponsor and prestige setup in that order. Setting up the season does more than fill
 * labels: for the upcoming race it loads the season file and copies the race's prize, entry fee,
 * prestige, stadium, track and opponent strength into the shared Options. Exit only hides the
 * panels.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
public class InfoMenu : State
{
	public GameObject driverMenu;
	public GameObject truckMenu;
	public GameObject seasonInfo;
	public GameObject seasonStandings;
	public GameObject raceButton;
	public UILabel track;
	public UILabel type;
	public UILabel racePay;
	public UILabel entryFee;
	public UILabel sponsorName;
	public UILabel racesLeft;
	public UILabel eventPay;
	public UILabel driverName;
	public UILabel prestige;
	public UILabel nextLevel;
	public UILabel currentLevel;
	public UISlider prestigeSlider;
	public UISlider engineBar;
	public UISlider tireBar;
	public UISlider fSuspBar;
	public UISlider rSuspBar;

	public InfoMenu()
	{
		id = MenuState.Info;
	}

	public override IEnumerator Enter()
	{
		driverMenu.SetActive(true);
		truckMenu.SetActive(true);
		seasonInfo.SetActive(true);
		seasonStandings.SetActive(true);
		SetupSeasonInfo();
		SetupSponsorInfo();
		SetupPrestigeInfo();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public override void Exit()
	{
		driverMenu.SetActive(false);
		truckMenu.SetActive(false);
		seasonInfo.SetActive(false);
		seasonStandings.SetActive(false);
	}

	public virtual void SetupSeasonInfo()
	{
		// The race button is hidden when the race number has reached the stored season length,
		// when no season length is stored (it reads as 0), or when no career mode is owned.
		if (Options.seasonRaceNum == PlayerPrefs.GetInt("careerSeasonLength") || PlayerPrefs.GetInt("careerSeasonLength", 0) == 0 || !Options.careerModeOwned[0] && !Options.careerModeOwned[1] && !Options.careerModeOwned[2]) raceButton.SetActive(false);
		else raceButton.SetActive(true);
		// Truck damage bars are filled only if at least one career mode is owned. Otherwise the
		// truck panel that Enter just showed is hidden again.
		if (Options.careerModeOwned[0] || Options.careerModeOwned[1] || Options.careerModeOwned[2]) SetTruckStatus();
		else truckMenu.SetActive(false);
		if (Options.seasonRaceNum == PlayerPrefs.GetInt("careerSeasonLength") || PlayerPrefs.GetInt("careerSeasonLength", 0) == 0)
		{
			track.text = "Season Ended";
			racePay.text = "N/A";
			type.text = "N/A";
			entryFee.text = "N/A";
		}
		else
		{
			// Loads the season by its stored name and uses Options.seasonRaceNum as the index into
			// its race list, so that number must be below the list's length.
			XmlSeason info = XmlSeason.Load(PlayerPrefs.GetString("careerSeasonName"));
			track.text = info.Races[Options.seasonRaceNum].raceName;
			type.text = info.Races[Options.seasonRaceNum].type;
			Options.prestige = info.Races[Options.seasonRaceNum].prestige;
			racePay.text = "$" + info.Races[Options.seasonRaceNum].pay;
			Options.prize = info.Races[Options.seasonRaceNum].pay;
			entryFee.text = "$" + info.Races[Options.seasonRaceNum].entryFee;
			Options.entryFee = info.Races[Options.seasonRaceNum].entryFee;
			// The track config is read by position: 0 is the stadium, 1 is the track, 3 is the
			// race flag, 4 is the level, and 5 to 8 hold the pairs that bound opponent strength.
			string[] config = XmlSeason.GetTrackConfig(info.Races[Options.seasonRaceNum].trackNumber.ToString());
			Options.selectedStadium = int.Parse(config[0]);
			Options.selectedTrack = int.Parse(config[1]);
			Options.race = bool.Parse(config[3]);
			Options.currentLevel = int.Parse(config[4]);
			// Blends each opponent level between its two config bounds by the stored season
			// strength; for example, bounds 0.2 and 0.6 with strength 0.5 give 0.4.
			Options.opponentLevel[0] = Mathf.Lerp(float.Parse(config[5]), float.Parse(config[7]), PlayerPrefs.GetFloat("careerSeasonStrength"));
			Options.opponentLevel[1] = Mathf.Lerp(float.Parse(config[6]), float.Parse(config[8]), PlayerPrefs.GetFloat("careerSeasonStrength"));
		}
	}

	/// <summary>
	/// The sponsor data is read as name, pay per event and races left. A sponsor counts only while
	/// races left parses above zero. Otherwise the labels show none and the selected truck is reset
	/// to 0.
	/// </summary>
	public virtual void SetupSponsorInfo()
	{
		if (UnityScript.Lang.UnityBuiltins.parseInt(Options.careerModeSponsor[2]) > 0)
		{
			sponsorName.text = Options.careerModeSponsor[0];
			eventPay.text = "$" + Options.careerModeSponsor[1];
			racesLeft.text = Options.careerModeSponsor[2];
		}
		else
		{
			sponsorName.text = "None";
			eventPay.text = "$0";
			racesLeft.text = "0";
			Options.selectedTruck = 0;
		}
	}

	public virtual void SetupPrestigeInfo()
	{
		driverName.text = Options.playerName;
		prestige.text = Options.careerModePrestige.ToString();
		currentLevel.text = Options.prestigeLevel.ToString();
		Prestige level = new Prestige();
		// levels[n] is the prestige needed to pass level n, and it is shown as the next target.
		nextLevel.text = level.levels[Options.prestigeLevel].ToString();
		// The slider shows progress within the current level. For example, with levels[0] = 100,
		// levels[1] = 300, level 1 and prestige 200, it gives (200 - 100) / (300 - 100) = 0.5. The
		// float cast stops the division from truncating when the values are integers.
		if (Options.prestigeLevel > 0) prestigeSlider.value = (float)(Options.careerModePrestige - level.levels[Options.prestigeLevel - 1]) / (level.levels[Options.prestigeLevel] - level.levels[Options.prestigeLevel - 1]);
		else prestigeSlider.value = (float)Options.careerModePrestige / level.levels[Options.prestigeLevel];
	}

	/// <summary>
	/// Each bar reflects one damage slot in order: engine, tires, front suspension and rear
	/// suspension.
	/// </summary>
	public virtual void SetTruckStatus()
	{
		engineBar.value = Options.careerModeDamage[0];
		tireBar.value = Options.careerModeDamage[1];
		fSuspBar.value = Options.careerModeDamage[2];
		rSuspBar.value = Options.careerModeDamage[3];
	}
}
