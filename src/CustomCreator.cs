/*
 * Drives an editor for a custom season that is stored under the "Custom1" and "Custom1Info" keys
 * through PlayerPrefsX. scheduleEditor holds three strings per event (city, prize, then "Race" or
 * "FreeStyle"), and scheduleInfo holds one track level per event, so event n lives at
 * scheduleEditor[n*3] to [n*3+2] and at scheduleInfo[n]. The level picker adds a tier offset to a
 * level number within the tier and passes the sum to LoadTrack, which writes the chosen track into
 * the static Options that AddEvent and SaveEdit later read. While menus[4] is active the editor is
 * in edit mode, and adding an event saves over the selected one.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CustomCreator : MonoBehaviour
{
	public string cityName;
	
	public int prizeAmount;
	
	public string raceType;
	
	private int levelNumber;
	
	private Season season;
	
	private int maxLevel;
	
	private int addLevel;
	
	private TrackMenu trackMenu;

	public int eventNum;
	
	public UILabel levelText;

	public string[] scheduleEditor;
	
	public string[] scheduleInfo;

	public GameObject editButton;
	
	public GameObject removeButton;
	
	public GameObject addButton;
	
	public UILabel cityState;

	public UILabel prizeLabel;

	public GameObject[] menus;
	
	public GameObject mainBack;
	
	public UILabel eventText;
	
	public UILabel editEventText;

	public UILabel addOrEdit;

	public UIPopupList levelType;

	public UIInput addCity;

	public UIInput addPrize;
	
	public UIInput editCity;
	
	public UIInput editPrize;
	
	public void OnEnable()
	{
		// OnDisable removes these same five handlers.
		EventDelegate.Add(levelType.onChange, OnSelectionChange);
		EventDelegate.Add(addCity.onChange, OnSubmit);
		EventDelegate.Add(addPrize.onChange, Prize);
		EventDelegate.Add(editCity.onChange, OnSubmit);
		EventDelegate.Add(editPrize.onChange, Prize);
		season = (Season)GameObject.Find("Season").GetComponent(typeof(Season));
		trackMenu = (TrackMenu)transform.root.GetComponent(typeof(TrackMenu));
		// Each enable resets the picker to the first level and reloads the saved schedule.
		levelNumber = 0;
		raceType = "Amateur";
		cityName = string.Empty;
		maxLevel = 9;
		season.seasonName = "Custom1";
		LoadSeason();
	}
	
	public void OnDisable()
	{
		EventDelegate.Remove(levelType.onChange, OnSelectionChange);
		EventDelegate.Remove(addCity.onChange, OnSubmit);
		EventDelegate.Remove(addPrize.onChange, Prize);
		EventDelegate.Remove(editCity.onChange, OnSubmit);
		EventDelegate.Remove(editPrize.onChange, Prize);
	}
	
	public void LevelRight()
	{
		// Steps forward through the tier and wraps from maxLevel back to 0. For example, with
		// Semi-Pro (addLevel 10, maxLevel 14), stepping from 14 wraps to 0 and loads track 10.
		if (levelNumber < maxLevel)
			levelNumber++;
		else
			levelNumber = 0;
		levelText.text = "" + (levelNumber + 1);
		LoadTrack(addLevel + levelNumber);
	}
	
	public void LevelLeft()
	{
		// Steps backward and wraps from 0 to maxLevel, so the 1-based label cycles through every
		// level of the tier.
		if (levelNumber > 0)
			levelNumber--;
		else
			levelNumber = maxLevel;
		levelText.text = "" + (levelNumber + 1);
		LoadTrack(addLevel + levelNumber);
	}
	
	public void OnSelectionChange()
	{
		var selection = UIPopupList.current.value;
		// The tiers cover Amateur levels 0 to 9, Semi-Pro levels 10 to 24 and Pro levels 25 to 54.
		// Any other value keeps the previous range.
		switch (selection)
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
		
		// In edit mode the current level is kept, so picking a tier does not replace the event's
		// track.
		if (!menus[4].activeSelf)
		{
			levelNumber = 0;
			levelText.text = "" + (levelNumber + 1);
			LoadTrack(addLevel + levelNumber);
		}
	}
	
	public void OnSubmit()
	{
		cityName = UIInput.current.value;
	}
	
	public void Prize()
	{
		var input = UIInput.current.value;
		int parsed;
		// Input that is not a number resets the prize to 25. Values above 50 are clamped to 50 and
		// the label is rewritten. Any other number, including zero or a negative one, is kept as
		// typed.
		if (int.TryParse(input, out parsed))
		{
			if (int.Parse(input) > 50)
			{
				prizeAmount = 50;
				prizeLabel.text = "50";
			}
			else
			{
				prizeAmount = int.Parse(input);
			}
		}
		else
		{
			prizeAmount = 25;
			prizeLabel.text = "25";
		}
	}
	
	/// <summary>
	/// The parameter hides the levelNumber field and is the absolute track index. Only the first
	/// line of TrackConfig/&lt;n&gt; is read, as comma-separated fields: field 0 is the stadium,
	/// field 1 the track, field 3 the race flag and field 4 an index into trackMenu.levels. Field 2
	/// is not read.
	/// </summary>
	public void LoadTrack(int levelNumber)
	{
		var configAsset = (TextAsset)Resources.Load("TrackConfig/" + levelNumber);
		var reader = new StringReader(configAsset.text);
		var line = reader.ReadLine();
		var config = line.Split(',');
		reader.Close();
		
		// The current track is destroyed before its replacement is instantiated, so only one track
		// is in the scene at a time.
		Destroy(trackMenu.currentTrack.gameObject);
		
		Options.selectedStadium = int.Parse(config[0]);
		Options.selectedTrack = int.Parse(config[1]);
		Options.race = bool.Parse(config[3]);
		Options.currentLevel = int.Parse(config[4]);
		
		trackMenu.currentTrack = (GameObject)Instantiate(trackMenu.levels[Options.currentLevel], trackMenu.levels[Options.currentLevel].transform.position, trackMenu.levels[Options.currentLevel].transform.rotation);
		
		// A single lightmap slot is filled from LightMaps/Level<currentLevel>/LightmapFar-0.
		var lightmaps = new LightmapData[1];
		for (var i = 0; i < 1; i++)
		{
			lightmaps[i] = new LightmapData();
			lightmaps[i].lightmapFar = Resources.Load("LightMaps/Level" + Options.currentLevel + "/LightmapFar-" + i, typeof(Texture2D)) as Texture2D;
		}
		
		LightmapSettings.lightmaps = lightmaps;
	}
	
	public void LoadSeason()
	{
		scheduleEditor = PlayerPrefsX.GetStringArray("Custom1");
		scheduleInfo = PlayerPrefsX.GetStringArray("Custom1Info");
		season.ShowSchedule("Custom1");
		// The edit and remove buttons appear only when the schedule holds at least one event.
		if (scheduleInfo.Length > 0)
			ShowButtons(true);
		else
			ShowButtons(false);
	}
	
	public void SaveSeason()
	{
		PlayerPrefsX.SetStringArray("Custom1", scheduleEditor);
		PlayerPrefsX.SetStringArray("Custom1Info", scheduleInfo);
		season.ShowSchedule("Custom1");
		// Saving always resets the selected event to the first one.
		eventNum = 0;
	}
	
	public void EventRight()
	{
		// Wraps within the number of events, and both event labels show the position 1-based.
		if (eventNum < scheduleInfo.Length - 1)
			eventNum++;
		else
			eventNum = 0;
		eventText.text = "" + (1 + eventNum);
		editEventText.text = "" + (1 + eventNum);
		season.ShowEdit();
	}
	
	public void EventLeft()
	{

		if (eventNum > 0)
			eventNum--;
		else
			eventNum = scheduleInfo.Length - 1;
		eventText.text = "" + (1 + eventNum);
		editEventText.text = "" + (1 + eventNum);
		season.ShowEdit();
	}
	
	public void AddEvent()
	{
		// In edit mode the add button acts as "Save Edit" and overwrites the selected event.
		if (menus[4].activeSelf)
		{
			SaveEdit();
			return ;
		}
		List<string> editorList, infoList;
		// The saved arrays are reused only when scheduleEditor holds at least one full three-field
		// event. Otherwise the new event starts a fresh schedule.
		if (scheduleEditor.Length > 2)
		{
			editorList = new List<string>(scheduleEditor);
			infoList = new List<string>(scheduleInfo);
		}
		else
		{
			editorList = new List<string>();
			infoList = new List<string>();
		}
		editorList.Add(cityName);
		editorList.Add(prizeAmount.ToString());
		if (Options.race)
			editorList.Add("Race");
		else
			editorList.Add("FreeStyle");
		infoList.Add(Options.currentLevel.ToString());
		scheduleEditor = editorList.ToArray();
		scheduleInfo = infoList.ToArray();
		// Fifteen events is the cap: reaching it returns to the main menu and hides the add
		// button.
		if (scheduleInfo.Length == 15)
		{
			menus[1].SetActive(false);
			menus[0].SetActive(true);
			addButton.SetActive(false);
		}
		SaveSeason();
		ShowButtons(true);
	}
	
	public void EditEvent()
	{
		menus[0].SetActive(false);
		menus[1].SetActive(true);
		eventNum = 0;
		editEventText.text = "1";
		menus[4].SetActive(true);
		addOrEdit.text = "Save Edit";
		season.ShowEdit();
	}
	
	public void EditInfo()
	{

		// Fills the form from the selected event. The tier comes from Options.currentLevel, so
		// that value must already refer to this event's track. For example, level 12 gives
		// Semi-Pro with label 3 and levelNumber 2.
		cityState.text = scheduleEditor[eventNum * 3];
		cityName = scheduleEditor[eventNum * 3];
		prizeLabel.text = scheduleEditor[eventNum * 3 + 1];
		prizeAmount = int.Parse(scheduleEditor[eventNum * 3 + 1]);
		if (Options.currentLevel < 10)
		{
			levelType.value = "Amateur";
			levelText.text = "" + (Options.currentLevel + 1);
			levelNumber = Options.currentLevel;
		}
		else if (Options.currentLevel > 9 && Options.currentLevel < 25)
		{
			levelType.value = "Semi-Pro";
			levelText.text = "" + (Options.currentLevel - 10 + 1);
			levelNumber = Options.currentLevel - 10;
		}
		else
		{
			levelType.value = "Pro";
			levelText.text = "" + (Options.currentLevel - 25 + 1);
			levelNumber = Options.currentLevel - 25;
		}
	}
	
	public void SaveEdit()
	{
		// Overwrites the selected event's three fields and its level in place, so the event count
		// does not change.
		scheduleEditor[eventNum * 3] = cityName;
		scheduleEditor[eventNum * 3 + 1] = prizeAmount.ToString();
		if (Options.race)
			scheduleEditor[eventNum * 3 + 2] = "Race";
		else
			scheduleEditor[eventNum * 3 + 2] = "FreeStyle";
		scheduleInfo[eventNum] = Options.currentLevel.ToString();
		SaveSeason();
	}
	
	public void RemoveEvent()
	{
		menus[0].SetActive(false);
		menus[3].SetActive(true);
		eventNum = 0;
		eventText.text = "1";
	}
	
	public void RemoveTheEvent()
	{
		var editorList = new List<string>(scheduleEditor);
		var infoList = new List<string>(scheduleInfo);
		// Removing at the same index three times deletes the whole triple, because each removal
		// shifts the next field down. For example, eventNum 1 removes the original indices 3, 4
		// and 5.
		editorList.RemoveAt(eventNum * 3);
		editorList.RemoveAt(eventNum * 3);
		editorList.RemoveAt(eventNum * 3);
		infoList.RemoveAt(eventNum);
		scheduleEditor = editorList.ToArray();
		scheduleInfo = infoList.ToArray();
		SaveSeason();
		ShowButtons(true);
		if (scheduleInfo.Length > 0)
			ShowButtons(true);
		else
			ShowButtons(false);
		if (scheduleInfo.Length < 15)
			addButton.SetActive(true);
		else
			addButton.SetActive(false);
		ToCustomMain();
	}
	
	public void ShowButtons(bool show)
	{
		editButton.SetActive(show);
		removeButton.SetActive(show);
	}
	
	public void AddMenu()
	{
		cityState.text = "Enter City, State";
		prizeLabel.text = "Enter Max Prize";
		prizeAmount = 25;
		// Passes whether the main menu is showing: if it is, the main menu is hidden and the form
		// in menus[1] is shown.
		MenuChange(menus[0].activeSelf);
		addOrEdit.text = "Add Event";
		menus[4].SetActive(false);
	}
	
	public void MenuChange(bool change)
	{
		menus[0].SetActive(!change);
		menus[1].SetActive(change);
	}
	
	public void ToSeasonMain()
	{
		mainBack.SetActive(true);
		// Deactivating this object triggers OnDisable, which unhooks the input handlers.
		gameObject.SetActive(false);
		menus[2].SetActive(true);
	}
	
	public void ToCustomMain()
	{
		menus[0].SetActive(true);
		menus[1].SetActive(false);
		menus[2].SetActive(false);
		menus[3].SetActive(false);
		if (scheduleInfo.Length == 15)
			addButton.SetActive(false);
		else
			addButton.SetActive(true);
		season.ShowSchedule("Custom1");
	}
}
