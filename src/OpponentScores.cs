using System.Collections;
using UnityEngine;

/// <summary>
/// The freestyle result: three CPU opponents score within the level's opponent range
/// (Options.opponentLevel), or in a multiplayer run the room's final board shows; the run is
/// placed among them and its score is added to the points.
/// </summary>
[System.Serializable]
public class OpponentScores : MonoBehaviour
{
	public Scoring scoring;
	public UILabel[] names;
	public UILabel[] scores;
	public UILabel place;
	public UILabel pointsLabel;
	public UILabel added;
	public LiveScore liveScore;

	public virtual IEnumerator AddPoints()
	{
		int finish;
		int count;
		if (IntroMultiplayer._isGameInProgress)
		{
			// The room's final board: the host's sorted players, or the order the host sent.
			count = LiveScore.ids.Count;
			finish = 0;
			for (int i = 0; i < count; i++)
				if ((LiveScore.isHost ? liveScore.playerInfo[i].playerId : LiveScore.ids[i]) == LiveScore.myId)
					finish = i + 1;
			for (int i = 0; i < names.Length; i++)
			{
				names[i].text = i < count ? liveScore.playerNames[i].text : "";
				scores[i].text = i < count ? liveScore.scoreLabels[i].text : "";
			}
		}
		else
		{
			count = 4;
			// Row 0 is the player's; the rows are sorted by score and the player's is kept by its index.
			int[] rows = { 0, 1, 2, 3 };
			float[] results = new float[4];
			results[0] = scoring.total;
			for (int i = 1; i < 4; i++)
				results[i] = Mathf.Round(Random.Range(Options.opponentLevel[0], Options.opponentLevel[1]));
			System.Array.Sort(results, rows, System.Collections.Generic.Comparer<float>.Create(HighestFirst));
			finish = System.Array.IndexOf(rows, 0) + 1;
			for (int i = 0; i < 4; i++)
			{
				names[i].text = rows[i] == 0 ? Options.playerName : Tournament.cpuNames[rows[i] - 1];
				scores[i].text = results[i].ToString("f0");
			}
		}
		place.text = "Finished " + finish + " of " + count;
		PlayerPrefs.SetInt("totalGames", PlayerPrefs.GetInt("totalGames", 0) + 1);
		if (finish == 1)
			PlayerPrefs.SetInt("totalWins", PlayerPrefs.GetInt("totalWins", 0) + 1);
		// A won run outside a season or career passes the level, as a won tournament does.
		if (finish == 1 && !Options.seasonRace && !Options.careerRace)
		{
			Options.levels[Options.currentLevel] = true;
			PlayerPrefsX.SetBoolArray("levels", Options.levels);
		}
		if (Options.seasonRace)
			Season.EventRaced();
		if (Options.careerRace)
		{
			CareerResults.Record(finish);
			yield break;
		}
		int earned = (int)Mathf.Round(scoring.total) * Options.doublePoints;
		added.text = "+" + earned;
		// The points count up on screen, then are saved.
		int start = Options.points;
		for (float t = 0; t < 1; t += Time.deltaTime)
		{
			pointsLabel.text = (start + (int)(earned * t)).ToString();
			yield return null;
		}
		Options.points = start + earned;
		pointsLabel.text = Options.points.ToString();
		PlayerPrefs.SetInt("points", Options.points);
	}

	int HighestFirst(float a, float b)
	{
		return b.CompareTo(a);
	}
}
