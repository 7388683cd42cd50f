using System.Collections;
using UnityEngine;

/// <summary>
/// The freestyle result: three CPU opponents score within the level's opponent range
/// (Options.opponentLevel), the run is placed among them and its score is added to the points.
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
	public int finish;

	public virtual IEnumerator AddPoints()
	{
		string[] rows = { Options.playerName, "Arctic Thunder", "Sick Trick", "Stinger" };
		float[] results = new float[4];
		results[0] = scoring.total;
		for (int i = 1; i < 4; i++)
			results[i] = Mathf.Round(Random.Range(Options.opponentLevel[0], Options.opponentLevel[1]));
		System.Array.Sort(results, rows, System.Collections.Generic.Comparer<float>.Create((a, b) => b.CompareTo(a)));
		finish = System.Array.IndexOf(rows, Options.playerName) + 1;
		for (int i = 0; i < 4; i++)
		{
			names[i].text = rows[i];
			scores[i].text = results[i].ToString("f0");
		}
		place.text = "Finished " + finish + " of 4";
		PlayerPrefs.SetInt("totalGames", PlayerPrefs.GetInt("totalGames", 0) + 1);
		if (finish == 1)
			PlayerPrefs.SetInt("totalWins", PlayerPrefs.GetInt("totalWins", 0) + 1);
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
}
