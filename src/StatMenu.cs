/*
 * Stats screen: Enter shows the panel and fills every label from lifetime totals kept in
 * PlayerPrefs, each read with a default of 0 so a fresh profile shows zeros. Float totals show one
 * decimal and integer counts none. It returns an empty enumerator, so the state is entered at
 * once; Exit only hides the panel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StatMenu : State 
{
	public GameObject statMenu;
	
	public UILabel pointNum;
	public UILabel distNum;
	public UILabel games;
	public UILabel timePlayed;
	
	public UILabel air;
	public UILabel wheelie;
	public UILabel doughnut;
	public UILabel stoppie;
	public UILabel pogo;
	public UILabel backflip;
	public UILabel barrel;
	public UILabel cars;
	
	public UILabel freeWins;
	public UILabel tournWins;
	public UILabel raceWins;
	
	public UILabel seasons;
	public UILabel seasonWins;
	public UILabel seasonChamp;
	
	public StatMenu()
	{
		id = MenuState.Stats;
	}
	
	public override IEnumerator Enter ()
	{
		statMenu.SetActive(true);

		pointNum.text = PlayerPrefs.GetFloat("totalPoints", 0).ToString("f1");
		// Distance is multiplied by 0.000621, about the miles in one metre, so a stored 16100
		// shows "10.0 MI".
		distNum.text = (PlayerPrefs.GetInt("totalDist", 0) * 0.000621f).ToString("f1") + " MI";
		air.text = PlayerPrefs.GetFloat("totalAir", 0).ToString("f1");
		wheelie.text = PlayerPrefs.GetFloat("totalWheelie", 0).ToString("f1");
		doughnut.text = PlayerPrefs.GetFloat("totalDough", 0).ToString("f1");
		stoppie.text = PlayerPrefs.GetFloat("totalStop", 0).ToString("f1");
		pogo.text = PlayerPrefs.GetInt("totalPogo", 0).ToString("f0");
		backflip.text = PlayerPrefs.GetInt("totalBackflips", 0).ToString("f0");
		barrel.text = PlayerPrefs.GetInt("totalBarrel", 0).ToString("f0");
		cars.text = PlayerPrefs.GetInt("totalCrushed", 0).ToString("f0");
		
		games.text = PlayerPrefs.GetInt("totalGames", 0).ToString("f0");
		freeWins.text = PlayerPrefs.GetInt("totalWins", 0).ToString("f0");
		
		// Seconds played are split into hours, zero-padded minutes and zero-padded seconds: 3725
		// seconds gives 1 hour, 2 minutes and 5 seconds, shown as "1:02:05".
		float totalTime = PlayerPrefs.GetFloat("totalTime", 0);
		int hours = (int)Mathf.Floor(totalTime/3600);
		int min = (int)((totalTime - hours*3600)/60);
		string minStr = min >= 10 ? min.ToString() : "0" + min;
		int secs = (int)(totalTime - (hours*3600 + min*60));
		string secStr = secs >= 10 ? secs.ToString() : "0" + secs;
		
		timePlayed.text = hours + ":" + minStr + ":" + secStr;
		
		tournWins.text = PlayerPrefs.GetInt("tournamentsWon", 0).ToString("f0");
		raceWins.text = PlayerPrefs.GetInt("racesWon", 0).ToString("f0");
		
		seasons.text = PlayerPrefs.GetInt("seasonsCompleted", 0).ToString("f0");
		seasonWins.text = PlayerPrefs.GetInt("seasonEventWins", 0).ToString("f0");
		seasonChamp.text = PlayerPrefs.GetInt("seasonChampionships", 0).ToString("f0");
		
		return new object[0].GetEnumerator();
	}
	
	public override void Exit ()
	{
		statMenu.SetActive(false);
	}
}
