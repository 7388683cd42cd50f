/*
 * Runs startup work on an object that persists across scenes. It stores Everyplay's readiness to
 * record in a static flag that other components read, sets up PlayGameServices toasts and silent
 * sign-in, and starts a download coroutine. The coroutine probes the server for up to ten seconds
 * and fills the loading bar by elapsed time. It gives up with a status message if the probe times
 * out or returns no text, and otherwise saves the season list, the sponsor file and the schedule
 * files into persistentDataPath.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Initializer : MonoBehaviour
{
	[NonSerialized]
	public static bool recordingSupported;

	public void  ReadyToRecord( bool  ready )
	{
		recordingSupported = ready;
	}

	public void  OnEnable()
	{
		Everyplay.ReadyForRecording += ReadyToRecord;
		StartCoroutine(GetOnlineFiles());
		PlayGameServices.setAchievementToastSettings(GPGToastPlacement.Bottom, 50);
		PlayGameServices.setWelcomeBackToastSettings(GPGToastPlacement.Bottom, 50);
		PlayGameServices.attemptSilentAuthentication();
		Everyplay.SetLowMemoryDevice(true);
		DontDestroyOnLoad(this.gameObject);
	}

	public void  OnApplicationFocus( bool  focus )
	{
		// Silent sign-in is attempted again each time the app regains focus.
		if ( focus==true ) PlayGameServices.attemptSilentAuthentication();
	}

	public IEnumerator  GetOnlineFiles () 
	{
		var loadingMessages = new String[]{"Preparing the fireworks", "Airing the tires", "Checking atmospheric pressure", "Tuning the carburetor", "Cleaning the seats", "Parking truck hauler", "Tuning the suspension", "Putting rod back in block", "Burning hand on exhaust", "Fixing body damage", "Preping crush cars", "Counting ticket sales", "Contacting sponsors", "Generating seasons", "Completing track setup"};
		var progressBar = (UISlider)GameObject.Find("Loading").GetComponent(typeof(UISlider));
		// This request starts before the probe and runs alongside it. It is only awaited after the
		// probe succeeds.
		var download = new WWW("http://www.truckdata.example/MTM/Seasons.txt");
		var statusLabel = (UILabel)GameObject.Find("Status").GetComponent(typeof(UILabel));
		var startTime = Time.realtimeSinceStartup;
		var fadeTexture = GameObject.Find("Texture");
		statusLabel.text = "Connecting to server";
		var serverCheck = new WWW("http://www.truckdata.example/");
		while (!serverCheck.isDone)
		{
			progressBar.value = ((Time.realtimeSinceStartup - startTime) / 10);
			// After ten seconds without a reply the bar is full and loading stops.
			if (Time.realtimeSinceStartup - startTime > 10)
			{
				statusLabel.text = "Could not connect to server.";
				// Every fade-out waits until at most one TweenAlpha remains on the texture, so it
				// does not overlap another alpha tween.
				while (fadeTexture.GetComponents(typeof(TweenAlpha)).Length > 1)
				{
					yield return null;
				}
				TweenAlpha.Begin(fadeTexture, 1.5f, 0);
				yield break ;
			}
			else
			{
				yield return null;
			}
			
		}
		if (String.IsNullOrEmpty(serverCheck.text))
		{
			statusLabel.text = "Could not connect to server.";
			while (fadeTexture.GetComponents(typeof(TweenAlpha)).Length > 1)
			{
				yield return null;
			}
			TweenAlpha.Begin(fadeTexture, 1.5f, 0);
			yield break ;
		}
		else
		{
			statusLabel.text = loadingMessages[UnityEngine.Random.Range(0, loadingMessages.Length)];
			yield return download;

		}
		
		// An empty response leaves any copy saved earlier on disk in place.
		if (download.bytes.Length > 0)
			System.IO.File.WriteAllBytes(Application.persistentDataPath + "/SeasonList.txt", download.bytes);
		
		download = new WWW("http://www.truckdata.example/MTM/Sponsors.xml");
		
		yield return download;
		
		if (download.bytes.Length > 0)
			System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Sponsors.xml", download.bytes);
		
		var scheduleFiles = new String[]{"Short1.xml", "EasternTiger.xml", "WesternTiger.xml", "USTigerTour.xml", "LionUS.xml", "LionNA.xml", "LionEurope.xml", "LionUSEurope.xml", "CheetahNA.xml", "CheetahSA.xml", "CheetahEurope.xml", "CheetahAsia.xml", "CheetahWorld1.xml", "CheetahWorld2.xml"};
		if (!Directory.Exists(Application.persistentDataPath + "/Schedules"))
			Directory.CreateDirectory(Application.persistentDataPath + "/Schedules");
		var index = 0;
		while (index < scheduleFiles.Length)
		{
			var scheduleDownload = new WWW("http://www.truckdata.example/MTM/Schedules/" + scheduleFiles[index]);
			// The bar shows the progress of the current file only, so it restarts for each
			// schedule.
			while (!scheduleDownload.isDone)
			{
				progressBar.value = scheduleDownload.progress;
				yield return null;
			}
			progressBar.value = scheduleDownload.progress;
			if (scheduleDownload.bytes.Length > 0)
				System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Schedules/" + scheduleFiles[index], scheduleDownload.bytes);
			index++;
		}
		while (fadeTexture.GetComponents(typeof(TweenAlpha)).Length > 1)
		{
			yield return null;
		}
		// Reports the total time since the coroutine began, probe included, to two decimals.
		statusLabel.text = "Completed download in " + (Time.realtimeSinceStartup - startTime).ToString("f2") + " seconds.";
		TweenAlpha.Begin(fadeTexture, 1.5f, 0);
		yield return null;
	}
}
