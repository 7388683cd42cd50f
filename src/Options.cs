using System.Collections;
using UnityEngine;

/// <summary>
/// The game's settings and saved values, each loaded from and saved to the PlayerPrefs key the
/// menus already write. Load() serves single player and multiplayer, CareerLoad()/CareerNew() the
/// career.
/// </summary>
public class Options
{
	public static int useController;
	public static float sensitivity = 1;
	public static bool useVibrate = true;
	public static bool useSound = true;
	public static string playerName = "Player";
	public static string gPlusId;
	public static int view;

	public static int points;
	public static bool fullVersion;
	public static bool ownsAll;
	public static int doublePoints = 1;
	public static bool[] levels = new bool[55];
	public static float[] bestScores = new float[55];
	public static float totalDist;

	public static int selectedTruck;
	public static int selectedBody;
	public static Color rimColor = Color.white;
	public static Texture[][] truckPaint = new Texture[5][];
	public static bool[][] ownedTrucks = new bool[5][];
	public static bool[] ownedBodies = new bool[5];

	// The level being played, as read from its TrackConfig.
	public static int currentLevel;
	public static int selectedStadium;
	public static int selectedTrack;
	public static bool race;
	public static float[] opponentLevel = new float[2];

	/// <summary>
	/// Sets the level from its TrackConfig line: 0 stadium, 1 track, 3 race flag, 4 level, 5 and 6
	/// the opponents' range.
	/// </summary>
	public static void SetLevel(string[] config)
	{
		selectedStadium = int.Parse(config[0]);
		selectedTrack = int.Parse(config[1]);
		race = bool.Parse(config[3]);
		currentLevel = int.Parse(config[4]);
		opponentLevel[0] = float.Parse(config[5]);
		opponentLevel[1] = float.Parse(config[6]);
	}

	/// <summary>The scene of the level set above: the race scene or the freestyle scene.</summary>
	public static string TrackScene
	{
		get { return race ? "Race" : "Freestyle"; }
	}

	public static bool careerRace;
	public static bool seasonRace;
	public static int seasonRaceNum;
	public static bool seasonStarted;
	public static string[] seasonRacers = new string[10];
	public static int prize;
	public static int entryFee;
	public static int prestige;

	public static int careerModeMoney;
	public static bool[] careerModeOwned = new bool[3];
	public static float[] careerModeDamage = { 1, 1, 1, 1 };
	public static int[] careerModeUpgrades = new int[4];
	public static string[] careerModeSponsor = new string[6];
	public static int careerModePrestige;
	public static int prestigeLevel;
	public static int selectedChassis;
	public static float frontStiff = 1;
	public static float rearStiff = 1;
	public static int[] engineLevel = new int[4];
	public static int[] frontSuspLevel = new int[4];
	public static int[] rearSuspLevel = new int[4];
	public static int tireLevel;

	/// <summary>The settings every mode shares.</summary>
	static void LoadSettings()
	{
		useController = PlayerPrefs.GetInt("useController", 0);
		sensitivity = PlayerPrefs.GetFloat("sensitivity", 1);
		useVibrate = PlayerPrefsX.GetBool("useVibrate", true);
		useSound = PlayerPrefsX.GetBool("useSound", true);
		if (PlayerPrefs.HasKey("playerName")) playerName = PlayerPrefs.GetString("playerName");
		totalDist = PlayerPrefs.GetInt("totalDist", 0);
		careerRace = false;
		seasonRace = false;
	}

	/// <summary>Single player and multiplayer: settings, points, purchases, levels and the truck.</summary>
	public static IEnumerator Load()
	{
		LoadSettings();
		points = PlayerPrefs.GetInt("points", 0);
		fullVersion = PlayerPrefsX.GetBool("fullVersion", false);
		ownsAll = PlayerPrefsX.GetBool("ownsAll", false);
		doublePoints = PlayerPrefs.GetInt("doublePoints", 1);
		levels = PlayerPrefsX.GetBoolArray("levels", false, 55);
		bestScores = PlayerPrefsX.GetFloatArray("bestScores", 0, 55);
		selectedTruck = PlayerPrefs.GetInt("selectedTruck", 0);
		selectedBody = PlayerPrefs.GetInt("selectedBody", 0);
		rimColor = PlayerPrefsX.GetColor("rimColor", Color.white);
		// The first body and the first paint of each body come with the game.
		ownedBodies = PlayerPrefsX.GetBoolArray("ownedBodies", false, 5);
		ownedBodies[0] = true;
		for (int i = 0; i < 5; i++)
		{
			int paints = truckPaint[i] != null ? truckPaint[i].Length : 1;
			ownedTrucks[i] = PlayerPrefsX.GetBoolArray("Trucks" + (i + 1), false, paints);
			ownedTrucks[i][0] = true;
		}
		yield break;
	}

	/// <summary>The career's saved state; a career race follows.</summary>
	public static void CareerLoad()
	{
		LoadSettings();
		careerRace = true;
		careerModeMoney = PlayerPrefs.GetInt("careerModeMoney", 0);
		careerModeOwned = PlayerPrefsX.GetBoolArray("careerModeOwned", false, 3);
		selectedChassis = PlayerPrefs.GetInt("careerSelectedChassis", 0);
		selectedTruck = PlayerPrefs.GetInt("careerSelectedTruck", 0);
		selectedBody = PlayerPrefs.GetInt("careerSelectedBody", 0);
		rimColor = PlayerPrefsX.GetColor("careerRimColor", Color.white);
		frontStiff = PlayerPrefs.GetFloat("careerFrontStiff", 1);
		rearStiff = PlayerPrefs.GetFloat("careerRearStiff", 1);
		careerModeSponsor = PlayerPrefsX.GetStringArray("careerModeSponsor", "0", 6);
		careerModePrestige = PlayerPrefs.GetInt("careerModePrestige", 0);
		prestigeLevel = PlayerPrefs.GetInt("prestigeLevel", 0);
		seasonStarted = PlayerPrefs.GetInt("careerSeasonLength", 0) > 0;
		seasonRaceNum = PlayerPrefs.GetInt("seasonRaceNum", 0);
		seasonRacers = PlayerPrefsX.GetStringArray("careerSeasonRacers", "None", 10);
	}

	/// <summary>
	/// A new career: the old career's keys are cleared, the money follows the difficulty chosen
	/// (careerModeDifficulity: Easy 0.2, Med 0.1, Hard 0), no truck, sponsor or season. Owning
	/// everything starts the player with a Tiger at race level.
	/// </summary>
	public static void CareerNew(bool ownsAll)
	{
		PlayerPrefsX.SetBool("careerStarted", true);
		PlayerPrefsX.SetBool("newCareer", true);
		PlayerPrefs.SetInt("careerModeMoney", (int)(50000 * (1 + PlayerPrefs.GetFloat("careerModeDifficulity", 0) * 5)));
		PlayerPrefsX.SetBoolArray("careerModeOwned", new bool[] { ownsAll, ownsAll, ownsAll });
		PlayerPrefs.SetInt("careerSelectedChassis", 0);
		PlayerPrefs.SetInt("careerSelectedTruck", 0);
		PlayerPrefs.SetInt("careerSelectedBody", 0);
		PlayerPrefsX.SetColor("careerRimColor", Color.white);
		PlayerPrefs.SetFloat("careerFrontStiff", 1);
		PlayerPrefs.SetFloat("careerRearStiff", 1);
		foreach (var truck in new[] { "Tiger", "Lion", "Cheetah" })
			PlayerPrefsX.SetFloatArray("careerMode" + truck, new float[] { 1, 1, 1, 1 });
		int upgrade = ownsAll ? 2 : 0;
		foreach (var truck in new[] { "tiger", "lion", "cheetah" })
			PlayerPrefsX.SetIntArray(truck + "Upgrades", new int[] { upgrade, upgrade, upgrade, upgrade });
		PlayerPrefsX.SetStringArray("careerModeSponsor", new string[] { "", "0", "0", "0", "0", "0" });
		PlayerPrefsX.SetBool("sponsorSigned", false);
		PlayerPrefsX.SetBoolArray("completedGoals", new bool[3]);
		foreach (var key in new[] { "sponsorPoints", "sponsorWins", "careerModePrestige", "prestigeLevel", "seasonRaceNum", "careerSeasonLength" })
			PlayerPrefs.SetInt(key, 0);
		PlayerPrefs.SetFloat("sponsorAvgFinish", 0);
		PlayerPrefs.SetFloat("sponsorRacesCompleted", 0);
		PlayerPrefs.SetString("careerSeasonName", "");
		PlayerPrefsX.SetStringArray("careerSeasonRacers", new string[0]);
		PlayerPrefsX.SetIntArray("careerSeasonPlayerId", new int[0]);
		CareerLoad();
	}

	/// <summary>A multiplayer freestyle run: no career, no season, no tournament.</summary>
	public static void MultiplayerFreestyle()
	{
		race = false;
		careerRace = false;
		seasonRace = false;
	}
}
