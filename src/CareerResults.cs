using UnityEngine;

/// <summary>
/// Records a career race or freestyle event once it is over: the truck's wear, the prize and
/// prestige (a share by place), the sponsor's pay and goals, the season standings and race number,
/// and at the season's end the season stats.
/// </summary>
public static class CareerResults
{
	/// <summary>Season points by place in an event of the ten season racers.</summary>
	public static readonly int[] placePoints = { 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };

	public static void Record(int finish)
	{
		Drive drive = (Drive)GameObject.Find("Truck 1").GetComponent(typeof(Drive));
		drive.SaveDamage();

		Options.careerModeMoney += Options.prize / finish;
		Options.careerModePrestige += Options.prestige / finish;
		Prestige prestige = new Prestige();
		while (Options.prestigeLevel < prestige.levels.Length - 1 && Options.careerModePrestige >= prestige.levels[Options.prestigeLevel])
			Options.prestigeLevel++;
		PlayerPrefs.SetInt("careerModePrestige", Options.careerModePrestige);
		PlayerPrefs.SetInt("prestigeLevel", Options.prestigeLevel);

		int position = Standings(finish);
		if (finish == 1)
			PlayerPrefs.SetInt("seasonEventWins", PlayerPrefs.GetInt("seasonEventWins", 0) + 1);
		Sponsor(finish, position);

		Options.seasonRaceNum++;
		PlayerPrefs.SetInt("seasonRaceNum", Options.seasonRaceNum);
		if (Options.seasonRaceNum >= PlayerPrefs.GetInt("careerSeasonLength", 0))
		{
			PlayerPrefs.SetInt("seasonsCompleted", PlayerPrefs.GetInt("seasonsCompleted", 0) + 1);
			if (position == 1)
				PlayerPrefs.SetInt("seasonChampionships", PlayerPrefs.GetInt("seasonChampionships", 0) + 1);
		}
		PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
	}

	/// <summary>
	/// The player takes the event place finish; the other racers fill the other places at random.
	/// Racers, ids and points are kept sorted by points; returns the player's position.
	/// </summary>
	public static int Standings(int finish)
	{
		string[] racers = PlayerPrefsX.GetStringArray("careerSeasonRacers");
		int[] ids = PlayerPrefsX.GetIntArray("careerSeasonPlayerId");
		int[] points = PlayerPrefsX.GetIntArray("careerSeasonPoints", 0, racers.Length);
		int[] places = new int[racers.Length];
		int next = 1;
		foreach (int i in Shuffled(racers.Length))
		{
			if (next == finish)
				next++;
			places[i] = ids[i] == 9 ? finish : next++;
		}
		for (int i = 0; i < racers.Length; i++)
			points[i] += placePoints[places[i] - 1];
		int[] order = new int[racers.Length];
		for (int i = 0; i < order.Length; i++)
			order[i] = i;
		System.Array.Sort(order, MostPointsFirst);
		string[] sortedRacers = new string[racers.Length];
		int[] sortedIds = new int[racers.Length];
		int[] sortedPoints = new int[racers.Length];
		int position = 0;
		for (int i = 0; i < order.Length; i++)
		{
			sortedRacers[i] = racers[order[i]];
			sortedIds[i] = ids[order[i]];
			sortedPoints[i] = points[order[i]];
			if (sortedIds[i] == 9)
				position = i + 1;
		}
		PlayerPrefsX.SetStringArray("careerSeasonRacers", sortedRacers);
		PlayerPrefsX.SetIntArray("careerSeasonPlayerId", sortedIds);
		PlayerPrefsX.SetIntArray("careerSeasonPoints", sortedPoints);
		Options.seasonRacers = sortedRacers;
		return position;

		// Most points first; equal points keep their saved order.
		int MostPointsFirst(int a, int b)
		{
			return points[b] != points[a] ? points[b].CompareTo(points[a]) : a.CompareTo(b);
		}
	}

	static int[] Shuffled(int count)
	{
		int[] order = new int[count];
		for (int i = 0; i < count; i++)
			order[i] = i;
		for (int i = count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int t = order[i];
			order[i] = order[j];
			order[j] = t;
		}
		return order;
	}

	/// <summary>The sponsor pays per event, counts the contract down and tracks its three goals.</summary>
	static void Sponsor(int finish, int position)
	{
		int racesLeft = UnityScript.Lang.UnityBuiltins.parseInt(Options.careerModeSponsor[2]);
		if (!PlayerPrefsX.GetBool("sponsorSigned", false) || racesLeft <= 0)
			return;
		Options.careerModeMoney += UnityScript.Lang.UnityBuiltins.parseInt(Options.careerModeSponsor[1]);
		Options.careerModeSponsor[2] = (racesLeft - 1).ToString();
		PlayerPrefsX.SetStringArray("careerModeSponsor", Options.careerModeSponsor);
		if (finish == 1)
			PlayerPrefs.SetInt("sponsorWins", PlayerPrefs.GetInt("sponsorWins", 0) + 1);
		PlayerPrefs.SetInt("sponsorPoints", position);
		PlayerPrefs.SetFloat("sponsorAvgFinish", PlayerPrefs.GetFloat("sponsorAvgFinish", 0) + finish);
		PlayerPrefs.SetFloat("sponsorRacesCompleted", PlayerPrefs.GetFloat("sponsorRacesCompleted", 0) + 1);
		bool[] goals = PlayerPrefsX.GetBoolArray("completedGoals", false, 3);
		goals[0] = position <= UnityScript.Lang.UnityBuiltins.parseInt(Options.careerModeSponsor[3]);
		goals[1] = PlayerPrefs.GetInt("sponsorWins", 0) >= UnityScript.Lang.UnityBuiltins.parseInt(Options.careerModeSponsor[4]);
		goals[2] = PlayerPrefs.GetFloat("sponsorAvgFinish", 0) / PlayerPrefs.GetFloat("sponsorRacesCompleted", 1) <= float.Parse(Options.careerModeSponsor[5]);
		PlayerPrefsX.SetBoolArray("completedGoals", goals);
		if (racesLeft - 1 <= 0)
			PlayerPrefsX.SetBool("sponsorSigned", false);
	}
}
