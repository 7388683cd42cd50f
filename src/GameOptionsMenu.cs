/*
 * Runs the game options screen, keeping shared Options values, saved PlayerPrefs entries and the
 * menu's widgets in step. Enter shows the panel, attaches the widget handlers and fills the
 * widgets from Options, and Exit hides the panel and detaches the same handlers. The sound,
 * vibrate and control-type handlers change Options and then call SaveOptions to store them.
 * Submitting a name also rewrites that name into a started career season's racer list.
 */
using UnityEngine;

using System.Collections;

[System.Serializable]
public class GameOptionsMenu : State
{
	public GameObject gameOptionsMenu;
	public UIToggle[] checks;
	public UIPopupList controlType;
	public AudioListener listener;
	public UISlider bar;
	public UILabel sensivityLabel;
	public UIInput nameInput;

	public GameOptionsMenu()
	{
		id = MenuState.GameOptions;
	}

	/// <summary>
	/// Nothing here needs multiple frames, so an empty enumerator is returned right away. checks[0]
	/// is the vibrate toggle and checks[1] is the sound toggle, matching the indexes that
	/// SaveOptions and ConfigureOptions use.
	/// </summary>
	public override IEnumerator Enter()
	{
		gameOptionsMenu.SetActive(true);
		EventDelegate.Add(controlType.onChange, OnSelectionChange);
		EventDelegate.Add(checks[0].onChange, ChangeVibrate);
		EventDelegate.Add(checks[1].onChange, ChangeSound);
		EventDelegate.Add(nameInput.onSubmit, OnSubmit);
		ConfigureOptions();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	/// <summary>
	/// Removes exactly the handlers that Enter added, so they do not stay attached while the menu
	/// is hidden.
	/// </summary>
	public override void Exit()
	{
		gameOptionsMenu.SetActive(false);
		EventDelegate.Remove(controlType.onChange, OnSelectionChange);
		EventDelegate.Remove(checks[0].onChange, ChangeVibrate);
		EventDelegate.Remove(checks[1].onChange, ChangeSound);
		EventDelegate.Remove(nameInput.onSubmit, OnSubmit);
	}

	public virtual void SaveOptions()
	{
		PlayerPrefsX.SetBool("useVibrate", checks[0].value);
		Options.useVibrate = checks[0].value;
		PlayerPrefs.SetInt("useController", Options.useController);
		PlayerPrefsX.SetBool("useSound", checks[1].value);
		Options.useSound = checks[1].value;
		// Sound is all or nothing: the global volume becomes 0 when sound is off and 1 when it is
		// on.
		AudioListener.volume = (!Options.useSound) ? 0 : 1;
	}

	public virtual void ConfigureOptions()
	{
		checks[0].value = Options.useVibrate;
		checks[1].value = Options.useSound;
		checks[2].value = PlayerPrefsX.GetBool("useReflections", true);
		// A controller value other than 0, 1 or 2 leaves the popup showing whatever it already
		// had.
		switch (Options.useController)
		{
		case 0:
			controlType.value = "Tilt & Touch";
			break;
		case 1:
			controlType.value = "Touch";
			break;
		case 2:
			controlType.value = "Controller";
			break;
		}
	}

	public virtual void ChangeSound()
	{
		Options.useSound = UIToggle.current.value;
		SaveOptions();
	}

	public virtual void ChangeVibrate()
	{
		Options.useVibrate = UIToggle.current.value;
		SaveOptions();
	}

	public virtual void OnSelectionChange()
	{
		string controller = UIPopupList.current.value;
		if (controller == "Tilt & Touch")
		{
			Options.useController = 0;
			bar.gameObject.SetActive(true);
			// Converts sensitivity to a slider position, the inverse of SetSensitivity; for
			// example, sensitivity 2 gives (2 - 1) * 0.5 = 0.5.
			bar.value = (Options.sensitivity - 1) * 0.5f;
			sensivityLabel.enabled = true;
		}
		else if (controller == "Touch")
		{
			Options.useController = 1;
			bar.gameObject.SetActive(false);
			sensivityLabel.enabled = false;
		}
		else if (controller == "Controller")
		{
			Options.useController = 2;
			bar.gameObject.SetActive(false);
			sensivityLabel.enabled = false;
		}
		SaveOptions();
	}

	public virtual void SetSensitivity()
	{
		// Maps the slider's 0 to 1 range onto sensitivity 1 to 3; for example, 0.5 gives 1 + 1 =
		// 2.
		Options.sensitivity = 1 + bar.value * 2;
		PlayerPrefs.SetFloat("sensitivity", Options.sensitivity);
	}

	public virtual void ChangeReflections()
	{
		PlayerPrefsX.SetBool("useReflections", UIToggle.current.value);
	}

	public virtual void OnSubmit()
	{
		string inputData = UIInput.current.value;
		inputData = inputData.Trim();
		// A name that is empty or only whitespace is ignored, leaving the stored name unchanged.
		if (!string.IsNullOrEmpty(inputData))
		{
			Options.playerName = inputData;
			PlayerPrefs.SetString("playerName", Options.playerName);
			if (Options.seasonStarted)
			{
				// Every index whose stored player id equals 9 gets the new name at the same index
				// of the racer array, and then Options.seasonRacers is reloaded from storage.
				for (int i = 0; i < PlayerPrefsX.GetIntArray("careerSeasonPlayerId").Length; i++)
				{
					if (PlayerPrefsX.GetIntArray("careerSeasonPlayerId")[i] == 9)
					{
						string[] tempArray = PlayerPrefsX.GetStringArray("careerSeasonRacers");
						tempArray[i] = Options.playerName;
						PlayerPrefsX.SetStringArray("careerSeasonRacers", tempArray);
						Options.seasonRacers = PlayerPrefsX.GetStringArray("careerSeasonRacers", "None", 10);
					}
				}
			}
		}
	}
}
