/*
 * Runs the start countdown and the two lane timers every frame. Start picks Race when an object
 * named CPU exists and FreeStyle otherwise, and Update calls whichever is stored in the which
 * delegate. Both count startTime down and light three lamps at 2.25, 1.5 and 0.75 seconds and the
 * fourth at zero, when both go flags turn on; Kill then shows Go! for one second and hides the
 * countdown. The static left flag picks which lane's time is shown.
 */
using UnityEngine;
using System.Collections;


public class RaceControl : MonoBehaviour {

public float startTime = 3;
public float rightTime;
public float leftTime;
public bool dq;
public bool winL;
public bool winR;
public bool[] go;
public UILabel countDown;
public GameObject[] countDownLights;
public UILabel yourTime;
public delegate void ev();
public ev which;
public GameObject bracket;

static public bool left;
public bool quit;

public int randomThumb;
public bool thumbTaken;

public void Start () {
	if(Options.fullVersion == false && Application.loadedLevelName != "FreestyleMultiplayer")
	{
		AdMob.destroyBanner();
		AdMob.createBanner("ADMOB_BANNER_UNIT_ID_ANDROID", "ADMOB_BANNER_UNIT_ID_IOS", AdMobBanner.Phone_320x50, AdMobLocation.TopLeft);
	}
	go = new bool[2];
	if(GameObject.Find("CPU"))
		which = Race;
	else
		which = FreeStyle;
}

public void Update () {
	which();
}

public void Race() {
	if(!go[0] && !go[1] && startTime > 0 && !bracket.activeSelf) {
	
	if(Everyplay.IsSupported() && Initializer.recordingSupported && !Everyplay.IsRecording())
	{
		Everyplay.StartRecording();
		Everyplay.TakeThumbnail();
		randomThumb = Random.Range(1, 8);
	}

		if(countDownLights[0].transform.parent.gameObject.activeSelf == false)
			countDownLights[0].transform.parent.gameObject.SetActive(true);
		startTime -= 1 * Time.deltaTime;
		// CeilToInt rounds up, so 2.4 seconds left shows 3.
		countDown.text = "" + Mathf.CeilToInt(startTime);
		// The else-if chain lights at most one lamp per frame, so a long frame that drops
		// startTime from 2.3 to 0.7 lights lamps 0, 1 and 2 over three frames.
		if(startTime <= 2.25f && countDownLights[0].activeSelf == false)
			countDownLights[0].SetActive(true);
		else if (startTime <= 1.5f && countDownLights[1].activeSelf == false)
			countDownLights[1].SetActive(true);
		else if (startTime <= 0.75f && countDownLights[2].activeSelf == false)
			countDownLights[2].SetActive(true);
		if(startTime <= 0) {
		//lights
			countDownLights[3].SetActive(true);
			go[0] = true;
			go[1] = true;
		}
	}
	else {
	//race
		if(dq == false && winR == false && go[0])
			rightTime += 1 * Time.deltaTime;
		if(dq == false && winL == false && go[1])
			leftTime += 1 * Time.deltaTime;
		
		// randomThumb is 1 to 7 here, since the integer Random.Range excludes its maximum, so one
		// extra thumbnail comes once rightTime passes it.
		if(thumbTaken == false && randomThumb < rightTime && Everyplay.IsRecording())
		{
			Everyplay.TakeThumbnail();
			thumbTaken = true;
		}
		
		// This repeats each frame until Kill hides the label a second later.
		if(countDown.gameObject.activeSelf && !bracket.activeSelf && go[0] && go[1])
			StartCoroutine(Kill());
		
		if (left && go[1])
			yourTime.text = leftTime.ToString("f3");
		else if (!left && go[0])
			yourTime.text = rightTime.ToString("f3");
	}
}

public void FreeStyle() {
		if(!go[0] && !go[1] && startTime > 0) {
		//if still waiting for scores to be sent then wait
		if(IntroMultiplayer._isGameInProgress && !LiveScore.ready)
			return;
		
		if(Everyplay.IsSupported() && Initializer.recordingSupported && !Everyplay.IsRecording())
		{
			Everyplay.StartRecording();
			Everyplay.TakeThumbnail(); //thumbnail of first frame
			// Here randomThumb is 10 to 89; RaceTimer compares it with seconds remaining, not
			// elapsed.
			randomThumb = Random.Range(10, 90);
		}
		
		startTime -= 1 * Time.deltaTime;
		if(startTime <= 2.25f && countDownLights[0].activeSelf == false)
			countDownLights[0].SetActive(true);
		else if (startTime <= 1.5f && countDownLights[1].activeSelf == false)
			countDownLights[1].SetActive(true);
		else if (startTime <= 0.75f && countDownLights[2].activeSelf == false)
			countDownLights[2].SetActive(true);
		if(startTime <= 0) {
		//lights
			countDownLights[3].SetActive(true);
			go[0] = true;
			go[1] = true;
		}
	}
	else if (countDownLights[0].transform.parent.gameObject.activeSelf)
		StartCoroutine(Kill());
}

public IEnumerator Kill() {
	if(countDown)
		countDown.text = "Go!";
	yield return new WaitForSeconds(1);
	if(countDown)
		countDown.gameObject.SetActive(false);
	countDownLights[0].transform.parent.gameObject.SetActive(false);
}
}
