using System.Collections;
using UnityEngine;

/// <summary>
/// The career hub: holds the menu states (indexed by MenuState), enters the first one, switches
/// states on the tab buttons, answers the warning dialogs, walks a new career through its help
/// steps and starts the season race that InfoMenu prepared.
/// </summary>
[System.Serializable]
public class MenuController : MonoBehaviour
{
	public static bool yes;

	public State[] stateList;
	public State currentState;
	public UILabel helpLabel;
	public GameObject helpMenu;
	public int stateNum;
	// The warning dialogs whose yes/no buttons close them.
	public GameObject[] dialogs;
	public UILabel cashLabel;
	public GameObject loading;

	public virtual void Start()
	{
		cashLabel.text = "$" + Options.careerModeMoney;
		// The selected truck's wear, upgrades and part levels, as the shop sets them.
		if (Options.careerModeOwned[0] || Options.careerModeOwned[1] || Options.careerModeOwned[2])
			((ShopMenu)stateList[(int)MenuState.Shop]).UpdateTruck();
		ChangeState(stateList[(int)MenuState.Info], null);
		// A new career is shown the help step it has reached: buy a truck, sign up for a season,
		// sign a sponsor (ShowRoomMenu, SeasonOptionsMenu and SponsorMenu move it on).
		if (PlayerPrefsX.GetBool("newCareer", true))
		{
			if (!Options.careerModeOwned[0] && !Options.careerModeOwned[1] && !Options.careerModeOwned[2])
			{
				stateNum = 0;
				helpLabel.text = "Welcome to your career!  Head to the show room and buy your first truck.";
			}
			else if (PlayerPrefs.GetInt("careerSeasonLength", 0) == 0)
			{
				stateNum = 1;
				helpLabel.text = "Good Job! Head down to season options and sign up for your first season.";
			}
			else
			{
				stateNum = 2;
				helpLabel.text = "Great! Now go to the sponsor menu and sign a sponsor.";
			}
			helpMenu.SetActive(true);
		}
	}

	public virtual void ChangeState(State newState, GameObject menu)
	{
		if (currentState != null)
			currentState.Exit();
		currentState = newState;
		if (menu != null)
			UICamera.selectedObject = menu;
		StartCoroutine(currentState.Enter());
	}

	/// <summary>A tab button: the state named by the button's argument (a MenuState name).</summary>
	public virtual void Tab(string state)
	{
		ChangeState(stateList[(int)System.Enum.Parse(typeof(MenuState), state)], null);
	}

	public virtual void Yes()
	{
		yes = true;
		CloseDialogs();
	}

	public virtual void No()
	{
		yes = false;
		CloseDialogs();
	}

	void CloseDialogs()
	{
		foreach (GameObject dialog in dialogs)
			dialog.SetActive(false);
	}

	public virtual void CloseHelp()
	{
		helpMenu.SetActive(false);
	}

	/// <summary>
	/// The go-to-track button: the entry fee is charged and the prepared season event is loaded
	/// (the race scene or the freestyle scene, as its TrackConfig says).
	/// </summary>
	public virtual void GoToTrack()
	{
		Options.careerModeMoney -= Options.entryFee;
		PlayerPrefs.SetInt("careerModeMoney", Options.careerModeMoney);
		Options.careerRace = true;
		Options.seasonRace = false;
		loading.SetActive(true);
		Application.LoadLevel(Options.TrackScene);
	}
}
