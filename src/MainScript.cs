using System.Collections;
using UnityEngine;

/// <summary>
/// The single-player menu's camera script: the points labels, the yes/no question that the truck
/// menu's purchases wait on, and what the owns-all purchase unlocks.
/// </summary>
[System.Serializable]
public class MainScript : MonoBehaviour
{
	public bool buy;
	public UILabel[] labels;
	public GameObject noPoints;
	public GameObject question;
	bool answered;

	public virtual void Start()
	{
		labels[4].text = Options.points.ToString("f0");
	}

	/// <summary>Shows the question and waits for Yes or No; buy holds the answer.</summary>
	public virtual IEnumerator Answer()
	{
		answered = false;
		buy = false;
		question.SetActive(true);
		while (!answered)
			yield return null;
		question.SetActive(false);
	}

	public virtual void Yes()
	{
		buy = true;
		answered = true;
	}

	public virtual void No()
	{
		buy = false;
		answered = true;
	}

	public virtual void CloseNoPoints()
	{
		noPoints.SetActive(false);
	}

	/// <summary>After the full_upgrades purchase: every body and paint is owned, and shown at once.</summary>
	public virtual void OwnsAll()
	{
		for (int i = 0; i < Options.ownedBodies.Length; i++)
			Options.ownedBodies[i] = true;
		for (int i = 0; i < Options.ownedTrucks.Length; i++)
		{
			for (int j = 0; j < Options.ownedTrucks[i].Length; j++)
				Options.ownedTrucks[i][j] = true;
			PlayerPrefsX.SetBoolArray("Trucks" + (i + 1), Options.ownedTrucks[i]);
		}
		PlayerPrefsX.SetBoolArray("ownedBodies", Options.ownedBodies);
		labels[4].text = Options.points.ToString("f0");
	}
}
