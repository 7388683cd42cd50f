using UnityEngine;

/// <summary>
/// Scores a freestyle run on "Truck 1": tricks read from the wheels' ground contact and the
/// truck's rotation (air, wheelie, stoppie, pogo, doughnut, backflip, barrel roll) and crushed cars
/// (the "Crush" message). timeLeft holds what is added or taken off at the end (a reset takes 5,
/// quitting early a tenth of the seconds left).
/// </summary>
[System.Serializable]
public class Scoring : MonoBehaviour
{
	public WheelCollider[] wheels;
	public RaceControl control;
	public UITextList events;
	public UILabel scoreLabel;
	public UILabel totalLabel;
	public GameObject finishMenu;
	public RaceStats stats;

	public float timeLeft;
	public float points;
	public float total;
	public float estScore;

	public float airTime, wheelieTime, stoppieTime;
	public float totalAir, totalWheelie, totalDough, totalStop;
	public int pogos, backflips, barrels, crushed;
	float yaw, pitch, roll;
	Quaternion lastRotation;
	bool done;

	public virtual void Start()
	{
		lastRotation = transform.rotation;
	}

	public virtual void Update()
	{
		if (done || !control.go[0])
		{
			lastRotation = transform.rotation;
			return;
		}
		Turned();
		bool front = wheels[0].isGrounded || wheels[1].isGrounded;
		bool rear = wheels[2].isGrounded || wheels[3].isGrounded;
		if (!front && !rear)
		{
			airTime += Time.deltaTime;
			// A hop off the rear wheels during a wheelie is a pogo.
			if (wheelieTime > 0.5f)
			{
				pogos++;
				Score("Pogo", 5);
			}
			EndWheelie();
			EndStoppie();
		}
		else
		{
			if (airTime > 0)
				Landed();
			if (!front && rear)
				wheelieTime += Time.deltaTime;
			else
				EndWheelie();
			if (front && !rear)
				stoppieTime += Time.deltaTime;
			else
				EndStoppie();
		}
	}

	/// <summary>The rotation since the last frame, about the truck's own axes.</summary>
	void Turned()
	{
		Quaternion d = Quaternion.Inverse(lastRotation) * transform.rotation;
		lastRotation = transform.rotation;
		if (d.w < 0)
			d = new Quaternion(-d.x, -d.y, -d.z, -d.w);
		pitch += 2 * Mathf.Rad2Deg * (float)System.Math.Atan2(d.x, d.w);
		yaw += 2 * Mathf.Rad2Deg * (float)System.Math.Atan2(d.y, d.w);
		roll += 2 * Mathf.Rad2Deg * (float)System.Math.Atan2(d.z, d.w);
		if (Mathf.Abs(pitch) >= 330)
		{
			backflips++;
			pitch = 0;
			Score("Backflip", 50);
		}
		if (Mathf.Abs(roll) >= 330)
		{
			barrels++;
			roll = 0;
			Score("Barrel Roll", 40);
		}
		// A doughnut is a full turn on the ground.
		if (airTime > 0)
			yaw = 0;
		else if (Mathf.Abs(yaw) >= 360)
		{
			totalDough++;
			yaw = 0;
			Score("Doughnut", 10);
		}
	}

	void Landed()
	{
		if (airTime >= 0.5f)
		{
			totalAir += airTime;
			Score("Air " + airTime.ToString("f1") + "s", Mathf.Round(airTime * 10));
		}
		airTime = 0;
		pitch = 0;
		roll = 0;
	}

	void EndWheelie()
	{
		if (wheelieTime >= 1)
		{
			totalWheelie += wheelieTime;
			Score("Wheelie " + wheelieTime.ToString("f1") + "s", Mathf.Round(wheelieTime * 5));
		}
		wheelieTime = 0;
	}

	void EndStoppie()
	{
		if (stoppieTime >= 1)
		{
			totalStop += stoppieTime;
			Score("Stoppie " + stoppieTime.ToString("f1") + "s", Mathf.Round(stoppieTime * 5));
		}
		stoppieTime = 0;
	}

	void Score(string trick, float value)
	{
		points += value;
		Text(trick + " +" + value);
		ScoreEst();
	}

	/// <summary>Sent by a car, the bus or the camper when the truck crushes it.</summary>
	public virtual void Crush()
	{
		if (done)
			return;
		crushed++;
		Score("Crushed Car", 10);
	}

	public virtual void Text(string message)
	{
		events.Add(message);
	}

	public virtual void ScoreEst()
	{
		estScore = points + timeLeft;
		scoreLabel.text = estScore.ToString("f0");
	}

	/// <summary>Time is up: the total is fixed and the finish menu shows it.</summary>
	public virtual void Finished()
	{
		done = true;
		total = points + timeLeft;
		ScoreEst();
		totalLabel.text = total.ToString("f2");
		finishMenu.SetActive(true);
	}

	/// <summary>Adds the run's tricks, time and distance to the stats screen's totals.</summary>
	public virtual void Save()
	{
		PlayerPrefs.SetFloat("totalAir", PlayerPrefs.GetFloat("totalAir", 0) + totalAir);
		PlayerPrefs.SetFloat("totalWheelie", PlayerPrefs.GetFloat("totalWheelie", 0) + totalWheelie);
		PlayerPrefs.SetFloat("totalDough", PlayerPrefs.GetFloat("totalDough", 0) + totalDough);
		PlayerPrefs.SetFloat("totalStop", PlayerPrefs.GetFloat("totalStop", 0) + totalStop);
		PlayerPrefs.SetInt("totalPogo", PlayerPrefs.GetInt("totalPogo", 0) + pogos);
		PlayerPrefs.SetInt("totalBackflips", PlayerPrefs.GetInt("totalBackflips", 0) + backflips);
		PlayerPrefs.SetInt("totalBarrel", PlayerPrefs.GetInt("totalBarrel", 0) + barrels);
		PlayerPrefs.SetInt("totalCrushed", PlayerPrefs.GetInt("totalCrushed", 0) + crushed);
		stats.Save();
	}
}
