using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The single-player seasons: shows a season's schedule (a built-in season from its XML
/// schedule, a custom one from the PlayerPrefsX arrays CustomCreator writes) and races its events
/// in order; a won season race pays (1 + seasonRaceNum) * doublePoints through CheckPoint.Win.
/// </summary>
[System.Serializable]
public class Season : MonoBehaviour
{
	public string seasonName;
	public UITextList schedule;
	public UILabel nextEvent;
	public CustomCreator creator;
	public GameObject loading;
	// The season being raced and its event count carry over the race scenes.
	static string racing;
	static int eventCount;

	/// <summary>One event a row: city or race name, prize, type ("Race" or "FreeStyle") and level.</summary>
	public static List<string[]> Events(string name)
	{
		List<string[]> events = new List<string[]>();
		if (name.StartsWith("Custom"))
		{
			string[] info = PlayerPrefsX.GetStringArray(name);
			string[] levels = PlayerPrefsX.GetStringArray(name + "Info");
			for (int i = 0; i < levels.Length && i * 3 + 2 < info.Length; i++)
				events.Add(new string[] { info[i * 3], info[i * 3 + 1], info[i * 3 + 2], levels[i] });
		}
		else
			foreach (Race race in XmlSeason.Load(name).Races)
				events.Add(new string[] { race.raceName, race.pay.ToString(), race.type, race.trackNumber.ToString() });
		return events;
	}

	public virtual void Start()
	{
		if (racing != null)
			Select(racing);
	}

	public virtual void ShowSchedule(string name)
	{
		schedule.lines.Clear();
		List<string[]> events = Events(name);
		for (int i = 0; i < events.Count; i++)
			schedule.Add((i + 1) + ". " + events[i][0] + "  " + events[i][2] + "  Level " + (int.Parse(events[i][3]) + 1) + "  Prize " + events[i][1]);
		if (name == racing && Options.seasonRaceNum < events.Count)
			nextEvent.text = "Next: " + (Options.seasonRaceNum + 1) + ". " + events[Options.seasonRaceNum][0];
		else
			nextEvent.text = events.Count + " events";
	}

	/// <summary>A season button: its schedule is shown and chosen for racing.</summary>
	public virtual void Select(string name)
	{
		seasonName = name;
		if (name != racing)
			Options.seasonRaceNum = 0;
		ShowSchedule(name);
	}

	/// <summary>The event CustomCreator is editing: its level is loaded and shown in the editor.</summary>
	public virtual void ShowEdit()
	{
		creator.LoadTrack(int.Parse(creator.scheduleInfo[creator.eventNum]));
		creator.EditInfo();
	}

	/// <summary>Races the season's next event: its TrackConfig sets the level, race or freestyle.</summary>
	public virtual void Race()
	{
		List<string[]> events = Events(seasonName);
		if (seasonName != racing || Options.seasonRaceNum >= events.Count)
			Options.seasonRaceNum = 0;
		if (events.Count == 0)
			return;
		racing = seasonName;
		eventCount = events.Count;
		string[] config = XmlSeason.GetTrackConfig(events[Options.seasonRaceNum][3]);
		Options.SetLevel(config);
		Options.seasonRace = true;
		Options.careerRace = false;
		loading.SetActive(true);
		Application.LoadLevel(Options.TrackScene);
	}

	/// <summary>After a season event: the next one follows; after the last the season is over.</summary>
	public static void EventRaced()
	{
		Options.seasonRaceNum++;
		if (Options.seasonRaceNum >= eventCount)
			racing = null;
	}
}
