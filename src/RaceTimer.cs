/*
 * Counts the race time down once RaceControl's first go flag is set, showing whole seconds on this
 * object's label, and when it runs out finishes the race once: it tells Scoring, checks the high
 * score, swaps the in-game menu for the finish menu, and in multiplayer sends the score to the
 * other players. It also drives the pause options: the popup and the three toggles are bound to
 * handlers in OnEnable and unbound in OnDisable, and each change is written to PlayerPrefs.
 * gameMenu entries 0 to 2 are the per-control menus picked by Options.useController.
 */
using UnityEngine;
using System.Collections;


public class RaceTimer : MonoBehaviour {

public GameObject menu;

public float raceTime = 120;
UILabel timeText;
public GameObject cont;

public Scoring scoring;
public GameObject finishMenu;
public bool finished;
public GameObject[] gameMenu;
public UICamera cam;

public RaceControl control;

public GameObject highScore;

public UIToggle[] checks;

public UILabel label;
public UISlider bar;
public UIPopupList controlType;

public GameObject gShare;
public LiveScore liveScore;
public bool takeThumb;

public IEnumerator Start () {
	timeText = GetComponent(typeof(UILabel)) as UILabel;
	scoring = GameObject.Find("Truck 1").GetComponent(typeof(Scoring)) as Scoring;
	
	// A missing reflections setting defaults to on; SetReflections reads it back one frame later,
	// after the yield.
	checks[2].value = PlayerPrefsX.GetBool("useReflections", true);
	gameMenu[Options.useController].SetActive(true);
	yield return null;
	SetReflections();
}

public void OnEnable () {
	EventDelegate.Add(controlType.onChange, OnSelectionChange);
	EventDelegate.Add(checks[0].onChange, ChangeVibrate);
	EventDelegate.Add(checks[1].onChange, ChangeSound);
	EventDelegate.Add(checks[2].onChange, ChangeReflections);
}

public void OnDisable () {
	EventDelegate.Remove(controlType.onChange, OnSelectionChange);
	EventDelegate.Remove(checks[0].onChange, ChangeVibrate);
	EventDelegate.Remove(checks[1].onChange, ChangeSound);
	EventDelegate.Remove(checks[2].onChange, ChangeReflections);
}

public void Update () {
	// raceTime at or below zero, including after Quit sets it to zero, falls through to the finish
	// branch once go[0] is true.
	if(raceTime > 0 && control.go[0]) {
		raceTime -= 1 * Time.deltaTime;
		timeText.text = "" + raceTime.ToString("f0");
		// One thumbnail is taken when the seconds remaining drop below randomThumb, e.g. at 45
		// seconds left for a value of 45.
		if(takeThumb == false && raceTime < control.randomThumb && Everyplay.IsRecording())
		{
			Everyplay.TakeThumbnail();
			takeThumb = true;
		}
	}
	else if(!finished && control.go[0]) {
		finished = true;
		scoring.Finished();
		highScore.SetActive(false);
		HighScore();
		gameMenu[Options.useController].SetActive(false);
		gameMenu[3].SetActive(false);
		UICamera.selectedObject = finishMenu.transform.FindChild("Next").gameObject;
		
		if(!Options.fullVersion) {
			AdMob.requestInterstital("ADMOB_INTERSTITIAL_UNIT_ID_ANDROID", "ADMOB_INTERSTITIAL_UNIT_ID_IOS");
			PlayerPrefs.SetInt("gamesWithAds", PlayerPrefs.GetInt("gamesWithAds", 0) + 1);
		}
		
		if(IntroMultiplayer._isGameInProgress) {
			StartCoroutine(liveScore.WaitingForFinish());
			// The message is the text score; followed by the estimated score, sent over the
			// unreliable channel.
			byte[] byteData = System.Text.Encoding.UTF8.GetBytes("score;" + scoring.estScore);
			GPGMultiplayer.sendUnreliableRealtimeMessageToAll(byteData);
			// The host sends no message to itself, so it marks its own entry as finished, with its
			// score, here.
			if (LiveScore.isHost) {
				for(int i = 0; i < liveScore.playerInfo.Count; i++) {
					if(liveScore.playerInfo[i].playerId == LiveScore.host) {
						liveScore.playerInfo[i].finished = true;
						liveScore.playerInfo[i].score = scoring.estScore;
					}
				}
			}
		}
	}
}

public void HighScore() {
	// Only a strictly higher total replaces the stored best for this level, and the whole array is
	// saved again.
	if(scoring.total > Options.bestScores[Options.currentLevel])
	{
		Options.bestScores[Options.currentLevel] = scoring.total;
		highScore.SetActive(true);
		PlayerPrefsX.SetFloatArray("bestScores", Options.bestScores);
	}
	
	if(PlayGameServices.isSignedIn())
		gShare.SetActive(true);
}

public void Quit() {
	// Quitting takes a tenth of the remaining race time off timeLeft, e.g. 50 seconds left takes
	// off 5.
	scoring.timeLeft = scoring.timeLeft - (raceTime / 10);
	raceTime = 0;
	menu.SetActive(false);
	Time.timeScale = 1;
}

public void QuitMulti ()
{
	scoring.timeLeft = scoring.timeLeft - (raceTime / 10);
	raceTime = 0;
	menu.SetActive(false);
	Time.timeScale = 1;
	
	if(LiveScore.isHost)
	{
		byte[] byteData = System.Text.Encoding.UTF8.GetBytes("hostQuit");
		GPGMultiplayer.sendUnreliableRealtimeMessageToAll(byteData);
	}
}

public void OptionsMenu() {
	if(gameMenu[5].activeSelf) {
		gameMenu[5].SetActive(false);
		gameMenu[4].SetActive(true);
	}
	else {
		gameMenu[4].SetActive(false);
		gameMenu[5].SetActive(true);
		checks[0].value = Options.useVibrate;
		checks[1].value = Options.useSound;
		// These strings must match the cases in OnSelectionChange, which maps them back to the
		// index.
		switch(Options.useController)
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
}

public void ChangeSound () {
	Options.useSound = UIToggle.current.value;
	SaveOptions();
}


public void ChangeVibrate () {
	Options.useVibrate = UIToggle.current.value;
	SaveOptions();
}


public void ChangeReflections()
{
	PlayerPrefsX.SetBool("useReflections", UIToggle.current.value);
	SetReflections();
}

public void SetReflections()
{
	GameObject cabs = GameObject.FindGameObjectWithTag("Cabs");
	if(!PlayerPrefsX.GetBool("useReflections", true))
		cabs.renderer.material.shader = Shader.Find("Mobile/VertexLit");
	else
		cabs.renderer.material.shader = Shader.Find("RedDotGames/Mobile/Car Paint Low Detail");
}

public void SaveOptions () {
	PlayerPrefsX.SetBool("useVibrate", Options.useVibrate);
	PlayerPrefs.SetInt ("useController", Options.useController);
	PlayerPrefsX.SetBool("useSound", Options.useSound);
	AudioListener.volume = Options.useSound ? 1 : 0;
}

public void OnSelectionChange () {
	// The old menu is hidden before useController changes and the new one is shown after, so only
	// one control menu is active.
	gameMenu[Options.useController].SetActive(false);
	switch (UIPopupList.current.value) {
	case "Tilt & Touch":
		Options.useController = 0;
		//tilt bar
		bar.gameObject.SetActive(true);
		// Maps sensitivity 1 to 3 onto the bar's 0 to 1, the inverse of SetSensitivity: 2 gives
		// 0.5.
		bar.value = (Options.sensitivity-1)*0.5f;
		label.enabled = true;
		break;
	case "Touch":
		Options.useController = 1;
		bar.gameObject.SetActive(false);
		label.enabled = false;
		break;
	case "Controller":
		Options.useController = 2;
		bar.gameObject.SetActive(false);
		label.enabled = false;
		break;
	}
	gameMenu[Options.useController].SetActive(true);
	SaveOptions();
}

public void SetSensitivity () {
	//this is called onchange of tilt
	Options.sensitivity = 1 + bar.value*2;
	PlayerPrefs.SetFloat ("sensitivity", Options.sensitivity);
}

	
public void GPlusShare()
{
	string levelType = null;
	int levelNum = 0;
	// Global level numbers split into tiers: 0 to 9 is Amateur 1 to 10, 10 to 24 is Semi-Pro 1 to
	// 15, and above 24 is Pro, so level 12 reports Semi-Pro 3.
	if(Options.currentLevel <= 9)
	{
		levelType = "Amateur";
		levelNum = Options.currentLevel + 1;
	}
	else if (Options.currentLevel >= 10 && Options.currentLevel <= 24) {
		levelType = "Semi-Pro";
		levelNum = Options.currentLevel - 9;
	}
	else if (Options.currentLevel > 24) {
		levelType = "Pro";
		levelNum = Options.currentLevel - 24;
	}
	PlayGameServices.showShareDialog("I just scored a " + scoring.total.ToString("f2") + " in " + levelType + " level " + levelNum + " in Monster Truck Mayhem.", "http://truckgame.example/2_3_Monster-Truck-Mayhem.html");
}
}
