/*
 * Runs a truck customisation menu that lets the player preview paint textures and body models
 * before committing them. The previewed choice is held in tempTruck and tempBody, while the
 * committed choice lives in the shared static Options fields. Committing either applies an owned
 * item directly, or asks main.Answer and spends points to buy it. Purchases and selections are
 * written to PlayerPrefs through Save. OnDisable, ResetBody and closing the body panel put the
 * preview back to the committed state, so an uncommitted browse leaves no trace.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TruckMenu : MonoBehaviour
{
	/// <summary>
	/// Paint textures for the body being previewed; every body change swaps in that body's
	/// Options.truckPaint row.
	/// </summary>
	private Texture[] trucks;

	public Material paintJob;

	public GameObject loading;

	public bool rot;

	public GameObject[] bodies;

	public Material rims;

	public GameObject[] optionsMenu;

	/// <summary>
	/// Previewed paint index into trucks; it only reaches Options.selectedTruck through SetTruck or
	/// SetBody.
	/// </summary>
	private int tempTruck;

	/// <summary>
	/// Previewed index into bodies and Options.truckPaint; it only reaches Options.selectedBody
	/// through SetBody.
	/// </summary>
	private int tempBody;

	public UILabel[] truckLabel;

	public GameObject locked;

	public MainScript main;

	public virtual IEnumerator Start()
	{
		yield break;
	}

	public virtual void OnEnable()
	{
		// Each time the menu opens, the preview starts from the committed selection, and both
		// labels show the committed state.
		tempTruck = Options.selectedTruck;
		tempBody = Options.selectedBody;
		trucks = Options.truckPaint[Options.selectedBody];
		truckLabel[0].text = "Paint \nApplied";
		truckLabel[1].text = "Body \nInstalled";
	}

	public virtual void OnDisable()
	{
		// Hides the previewed body before showing the committed one, so only one body stays
		// active; paint and rim colour are reapplied the same way.
		bodies[tempBody].SetActive(false);
		trucks = Options.truckPaint[Options.selectedBody];
		bodies[Options.selectedBody].SetActive(true);
		paintJob.SetTexture("_MainTex", trucks[Options.selectedTruck]);
		rims.color = Options.rimColor;
		locked.SetActive(false);
	}

	public virtual void NextTruck()
	{
		// Steps forward and wraps: with four textures, index 3 goes back to 0.
		if (tempTruck < trucks.Length - 1)
		{
			tempTruck++;
			paintJob.SetTexture("_MainTex", trucks[tempTruck]);
		}
		else
		{
			tempTruck = 0;
			paintJob.SetTexture("_MainTex", trucks[tempTruck]);
		}
		// The lock overlay and label have three states: not owned offers a purchase, owned and
		// committed shows applied, and owned but not committed offers use.
		if (!Options.ownedTrucks[Options.selectedBody][tempTruck])
		{
			locked.SetActive(true);
			truckLabel[0].text = "Buy Paint\n100 Points";
		}
		else
		{
			locked.SetActive(false);
			if (Options.selectedTruck == tempTruck)
			{
				truckLabel[0].text = "Paint \nApplied";
			}
			else
			{
				truckLabel[0].text = "Use Paint";
			}
		}
	}

	public virtual void LastTruck()
	{
		// Steps backward and wraps: index 0 goes to trucks.Length - 1.
		if (tempTruck > 0)
		{
			tempTruck--;
			paintJob.SetTexture("_MainTex", trucks[tempTruck]);
		}
		else
		{
			tempTruck = trucks.Length - 1;
			paintJob.SetTexture("_MainTex", trucks[tempTruck]);
		}
		if (!Options.ownedTrucks[Options.selectedBody][tempTruck])
		{
			locked.SetActive(true);
			truckLabel[0].text = "Buy Paint\n100 Points";
		}
		else
		{
			locked.SetActive(false);
			if (Options.selectedTruck == tempTruck)
			{
				truckLabel[0].text = "Paint \nApplied";
			}
			else
			{
				truckLabel[0].text = "Use Paint";
			}
		}
	}

	public virtual IEnumerator SetTruck()
	{
		// An owned paint is committed at once, and only selectedTruck is saved.
		if (Options.ownedTrucks[Options.selectedBody][tempTruck])
		{
			Options.selectedTruck = tempTruck;
			PlayerPrefs.SetInt("selectedTruck", Options.selectedTruck);
			truckLabel[0].text = "Paint \nApplied";
		}
		else
		{
			// Waits until main.Answer finishes, then reads main.buy to see what the player
			// decided.
			yield return StartCoroutine(main.Answer());
			if (main.buy)
			{
				if (Options.points >= 100)
				{
					// Paint costs 100 points: a balance of 250 leaves 150. Save then stores the
					// points, the ownership arrays and the selection together.
					Options.points -= 100;
					main.labels[4].text = Options.points.ToString("f0");
					Options.selectedTruck = tempTruck;
					Options.ownedTrucks[Options.selectedBody][tempTruck] = true;
					locked.SetActive(false);
					truckLabel[0].text = "Paint \nApplied";
					Save();
				}
				else
				{
					main.noPoints.SetActive(true);
					// Without enough points the preview falls back to the committed body and
					// paint.
					ResetBody();
				}
			}
		}
	}

	public virtual void NextBody()
	{
		if (tempBody < bodies.Length - 1)
		{
			bodies[tempBody].SetActive(false);
			tempBody++;
			// Moving to another body swaps the texture row and restarts the paint preview at index
			// 0, since paint indices belong to one body.
			trucks = Options.truckPaint[tempBody];
			tempTruck = 0;
			paintJob.SetTexture("_MainTex", trucks[tempTruck]);
			bodies[tempBody].SetActive(true);
		}
		else
		{
			bodies[tempBody].SetActive(false);
			tempBody = 0;
			trucks = Options.truckPaint[tempBody];
			tempTruck = 0;
			paintJob.SetTexture("_MainTex", trucks[tempTruck]);
			bodies[tempBody].SetActive(true);
		}
		// Body labels follow the same three states as paint labels, using ownedBodies and a
		// 500-point price.
		if (!Options.ownedBodies[tempBody])
		{
			truckLabel[1].text = "Buy Body\n500 Points";
			locked.SetActive(true);
		}
		else
		{
			locked.SetActive(false);
			if (Options.selectedBody == tempBody)
			{
				truckLabel[1].text = "Body \nInstalled";
			}
			else
			{
				truckLabel[1].text = "Install\nBody";
			}
		}
	}

	public virtual void LastBody()
	{
		if (tempBody > 0)
		{
			bodies[tempBody].SetActive(false);
			tempBody--;
			trucks = Options.truckPaint[tempBody];
			tempTruck = 0;
			paintJob.SetTexture("_MainTex", trucks[tempTruck]);
			bodies[tempBody].SetActive(true);
		}
		else
		{
			bodies[tempBody].SetActive(false);
			// Wrapping backward from body 0 lands on the last entry of bodies.
			tempBody = bodies.Length - 1;
			trucks = Options.truckPaint[tempBody];
			tempTruck = 0;
			paintJob.SetTexture("_MainTex", trucks[tempTruck]);
			bodies[tempBody].SetActive(true);
		}
		if (!Options.ownedBodies[tempBody])
		{
			truckLabel[1].text = "Buy Body\n500 Points";
			locked.SetActive(true);
		}
		else
		{
			locked.SetActive(false);
			if (Options.selectedBody == tempBody)
			{
				truckLabel[1].text = "Body \nInstalled";
			}
			else
			{
				truckLabel[1].text = "Install\nBody";
			}
		}
	}

	public virtual IEnumerator SetBody()
	{
		if (Options.ownedBodies[tempBody])
		{
			// The paint index is committed along with the body because tempTruck now indexes the
			// new body's texture row.
			Options.selectedBody = tempBody;
			Options.selectedTruck = tempTruck;
			truckLabel[1].text = "Body \nInstalled";
			Save();
		}
		else
		{
			yield return StartCoroutine(main.Answer());
			if (main.buy)
			{
				if (Options.points >= 500)
				{
					// Bodies cost 500 points: a balance of 600 leaves 100.
					Options.points -= 500;
					main.labels[4].text = Options.points.ToString("f0");
					Options.selectedBody = tempBody;
					Options.selectedTruck = tempTruck;
					truckLabel[1].text = "Body \nInstalled";
					Options.ownedBodies[tempBody] = true;
					locked.SetActive(false);
					Save();
				}
				else
				{
					main.noPoints.SetActive(true);
					ResetBody();
				}
			}
		}
	}

	public virtual void RimColor(GameObject clicked)
	{
		// The clicked swatch's UISprite colour tints the rims straight away and is saved without
		// any confirmation.
		rims.color = ((UISprite)clicked.GetComponent(typeof(UISprite))).color;
		Options.rimColor = rims.color;
		PlayerPrefsX.SetColor("rimColor", Options.rimColor);
	}

	public virtual void Save()
	{
		// Saves five fixed per-body ownership arrays, so Options.ownedTrucks must hold at least
		// five rows.
		PlayerPrefsX.SetBoolArray("Trucks1", Options.ownedTrucks[0]);
		PlayerPrefsX.SetBoolArray("Trucks2", Options.ownedTrucks[1]);
		PlayerPrefsX.SetBoolArray("Trucks3", Options.ownedTrucks[2]);
		PlayerPrefsX.SetBoolArray("Trucks4", Options.ownedTrucks[3]);
		PlayerPrefsX.SetBoolArray("Trucks5", Options.ownedTrucks[4]);
		PlayerPrefs.SetInt("points", Options.points);
		PlayerPrefs.SetInt("selectedTruck", Options.selectedTruck);
		PlayerPrefs.SetInt("selectedBody", Options.selectedBody);
		PlayerPrefsX.SetBoolArray("ownedBodies", Options.ownedBodies);
	}

	public virtual IEnumerator ShowOption(GameObject clicked)
	{
		// The clicked object's name picks the panel: Paint is optionsMenu[0], Body is [1] and Rims
		// is [2]; any other name does nothing.
		string option = clicked.name;
		if (option != "Paint")
		{
			if (option != "Body")
			{
				if (option != "Rims")
				{
					yield break;
				}
				// Toggles the chosen panel. Opening scales it to full size over 1 s; closing
				// squashes x to 0 and waits 1.1 s so the tween ends before the panel is
				// deactivated.
				if (!optionsMenu[2].activeSelf)
				{
					optionsMenu[2].SetActive(true);
					TweenScale.Begin(optionsMenu[2], 1f, new Vector3(1f, 1f, 1f));
				}
				else
				{
					TweenScale.Begin(optionsMenu[2], 1f, new Vector3(0f, 1f, 1f));
					yield return new WaitForSeconds(1.1f);
					optionsMenu[2].SetActive(false);
				}
				// The other open panels close with a 0.5 s tween and a 0.6 s wait.
				if (optionsMenu[1].activeSelf)
				{
					TweenScale.Begin(optionsMenu[1], 0.5f, new Vector3(0f, 1f, 1f));
					yield return new WaitForSeconds(0.6f);
					optionsMenu[1].SetActive(false);
					// Closing the body panel while browsing an uncommitted body reverts the
					// preview.
					if (Options.selectedBody != tempBody)
					{
						ResetBody();
					}
				}
				if (optionsMenu[0].activeSelf)
				{
					TweenScale.Begin(optionsMenu[0], 0.5f, new Vector3(0f, 1f, 1f));
					yield return new WaitForSeconds(0.6f);
					optionsMenu[0].SetActive(false);
				}
				yield break;
			}
			if (!optionsMenu[1].activeSelf)
			{
				optionsMenu[1].SetActive(true);
				TweenScale.Begin(optionsMenu[1], 1f, new Vector3(1f, 1f, 1f));
				// Reopening the body panel resets its label, since browsing may have left a
				// purchase or install prompt there.
				truckLabel[1].text = "Body \nInstalled";
			}
			else
			{
				TweenScale.Begin(optionsMenu[1], 1f, new Vector3(0f, 1f, 1f));
				yield return new WaitForSeconds(1.1f);
				optionsMenu[1].SetActive(false);
				if (Options.selectedBody != tempBody)
				{
					ResetBody();
				}
			}
			if (optionsMenu[0].activeSelf)
			{
				TweenScale.Begin(optionsMenu[0], 0.5f, new Vector3(0f, 1f, 1f));
				yield return new WaitForSeconds(0.6f);
				optionsMenu[0].SetActive(false);
			}
			if (optionsMenu[2].activeSelf)
			{
				TweenScale.Begin(optionsMenu[2], 0.5f, new Vector3(0f, 1f, 1f));
				yield return new WaitForSeconds(0.6f);
				optionsMenu[2].SetActive(false);
			}
		}
		else
		{
			if (!optionsMenu[0].activeSelf)
			{
				optionsMenu[0].SetActive(true);
				TweenScale.Begin(optionsMenu[0], 1f, new Vector3(1f, 1f, 1f));
			}
			else
			{
				TweenScale.Begin(optionsMenu[0], 1f, new Vector3(0f, 1f, 1f));
				yield return new WaitForSeconds(1.1f);
				optionsMenu[0].SetActive(false);
			}
			if (optionsMenu[1].activeSelf)
			{
				TweenScale.Begin(optionsMenu[1], 0.5f, new Vector3(0f, 1f, 1f));
				yield return new WaitForSeconds(0.6f);
				optionsMenu[1].SetActive(false);
				if (Options.selectedBody != tempBody)
				{
					ResetBody();
				}
			}
			if (optionsMenu[2].activeSelf)
			{
				TweenScale.Begin(optionsMenu[2], 0.5f, new Vector3(0f, 1f, 1f));
				yield return new WaitForSeconds(0.6f);
				optionsMenu[2].SetActive(false);
			}
		}
	}

	public virtual void ResetBody()
	{
		// The previewed body must be hidden before tempBody is overwritten, or its model would
		// stay active next to the committed one.
		bodies[tempBody].SetActive(false);
		tempTruck = Options.selectedTruck;
		tempBody = Options.selectedBody;
		trucks = Options.truckPaint[tempBody];
		bodies[Options.selectedBody].SetActive(true);
		paintJob.SetTexture("_MainTex", trucks[Options.selectedTruck]);
		locked.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
