using System.Collections;
using UnityEngine;

/// <summary>
/// The bracket of a race level: the player (id 9) meets three CPU racers, one heat a round, and a
/// won final passes the level and pays the tournament points. Each heat is a fresh load of the
/// race scene; the static fields carry the bracket from one heat to the next. A season race or a
/// career race is a single heat.
/// </summary>
[System.Serializable]
public class Tournament : MonoBehaviour
{
	public static string[] racers;
	public static int[] ids;
	public static int round;
	public static int retrys;
	public static int tournPoints;
	// Set when the scene is loaded again for the next heat or a retry; any other load starts a new
	// tournament.
	static bool nextHeat;

	// The CPU racers, as TruckBuilderCPU dresses them.
	public static string[] cpuNames = { "Arctic Thunder", "Sick Trick", "Stinger", "The Reptile", "Construction Zone", "Zeus", "Bumble Bee", "Mud Slinger", "T-Wrecks", "Tornado", "Pyro", "Hat Trick" };

	public int[][] racePairing = { new int[] { 0, 1 }, new int[] { 0, 2 }, new int[] { 0, 3 } };
	public GameObject buyPoints;
	public GameObject levelPass;
	public GameObject retryMenu;
	public UILabel retryLabel;
	public GameObject finishMenu;
	public GameObject bracket;
	public UILabel[] bracketNames;
	public RaceControl control;
	public CPUDrive cpu;
	public Celebration celebration;
	public TournamentDamage damage;
	bool deciding;
	bool newTournament;

	public static int Rounds
	{
		get { return Options.seasonRace || Options.careerRace ? 1 : 3; }
	}

	bool PlayerWon
	{
		get { return RaceControl.left ? control.winL : control.winR; }
	}

	public virtual void Awake()
	{
		newTournament = !nextHeat;
		nextHeat = false;
		if (newTournament)
		{
			int first = Options.currentLevel % (cpuNames.Length - 2);
			racers = new string[] { Options.playerName, cpuNames[first], cpuNames[first + 1], cpuNames[first + 2] };
			ids = new int[] { 9, 0, 1, 2 };
			round = Rounds == 1 ? 2 : 0;
			retrys = 0;
			tournPoints = 0;
		}
		// The player takes the left lane in even rounds and the right lane in odd ones.
		RaceControl.left = round % 2 == 0;
		// The countdown waits while the bracket shows.
		ShowBracket();
	}

	public virtual IEnumerator Start()
	{
		// Waits a frame so TournamentDamage has found the truck.
		yield return null;
		if (newTournament)
			damage.Reset();
		else
			damage.SetupRace();
		// Career opponents are matched to the player's engine.
		if (Options.careerRace)
			cpu.Engine();
		Transform spawn = GameObject.Find("Spawn").transform;
		GameObject truck = GameObject.Find("Truck 1");
		truck.transform.position = spawn.position;
		truck.transform.rotation = spawn.rotation;
		yield return new WaitForSeconds(3);
		bracket.SetActive(false);
	}

	public virtual void ShowBracket()
	{
		for (int i = 0; i < bracketNames.Length; i++)
			bracketNames[i].text = i < 3 - Rounds ? "" : racers[racePairing[i][0]] + " vs " + racers[racePairing[i][1]] + (i < round ? "  Won" : (i == round ? "  Next" : ""));
		bracket.SetActive(true);
	}

	/// <summary>
	/// Runs after every heat result: a won heat moves the player on (the final wins the
	/// tournament), a lost one offers a retry, which costs points after the first one.
	/// </summary>
	public virtual IEnumerator CheckWin()
	{
		if (deciding)
			yield break;
		deciding = true;
		yield return new WaitForSeconds(2);
		yield return StartCoroutine(damage.SetDamage());
		if (PlayerWon)
		{
			round++;
			if (round < 3)
			{
				ShowBracket();
				yield return new WaitForSeconds(3);
				NextHeat();
			}
			else
				Won();
		}
		else
			Lost();
		deciding = false;
	}

	void Won()
	{
		if (!Options.seasonRace && !Options.careerRace)
		{
			Options.levels[Options.currentLevel] = true;
			PlayerPrefsX.SetBoolArray("levels", Options.levels);
			PlayerPrefs.SetInt("tournamentsWon", PlayerPrefs.GetInt("tournamentsWon", 0) + 1);
		}
		Options.points += tournPoints;
		PlayerPrefs.SetInt("points", Options.points);
		if (Options.seasonRace)
			Season.EventRaced();
		if (Options.careerRace)
			CareerResults.Record(1);
		celebration.Celebrate();
		finishMenu.SetActive(true);
	}

	void Lost()
	{
		if (Options.seasonRace || Options.careerRace)
		{
			if (Options.seasonRace)
				Season.EventRaced();
			if (Options.careerRace)
				CareerResults.Record(2);
			finishMenu.SetActive(true);
			return;
		}
		// The level pass is offered from the third retry on; a retry after the first costs 10 points.
		if (retrys >= 3)
			levelPass.SetActive(true);
		if (retrys > 0 && Options.points < 10)
		{
			buyPoints.SetActive(true);
			return;
		}
		retryLabel.text = retrys == 0 ? "Retry" : "Retry: 10 points";
		retryMenu.SetActive(true);
	}

	/// <summary>The retry button: the lost heat is raced again, for points after the first retry.</summary>
	public virtual void Retry()
	{
		if (retrys > 0)
		{
			Options.points -= 10;
			PlayerPrefs.SetInt("points", Options.points);
		}
		retrys++;
		NextHeat();
	}

	void NextHeat()
	{
		nextHeat = true;
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
	}
}
