/*
 * Tracks one truck's passage through the race's trigger colliders and settles the race when it
 * finishes or touches a disqualification trigger. Setup sizes the record of passed colliders,
 * OnTriggerEnter fills it, and Finish runs once the record is full and the last collider is named
 * Finish. Finish, DQ, Win and Lose set shared RaceControl flags whose side depends on the static
 * RaceControl.left, and Win, Lose and DQ each end by starting Tournament.CheckWin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CheckPoint : MonoBehaviour
{
	public RaceControl control;
	public Transform checkCont;
	public UITextList events;
	public Tournament tourn;
	public int check = 0;
	public Collider[] oldChk;

	public virtual void Setup()
	{
		// One slot per container child plus one: with three children the truck needs four distinct
		// colliders, the last named Finish. Setup has to run first, since OnTriggerEnter loops
		// over this array.
		oldChk = new Collider[checkCont.childCount + 1];
	}

	public virtual void OnTriggerEnter( Collider col )
	{
		if( col.gameObject.name == "DQ" )
		{
			if(control.dq || control.winL || control.winR)
				return;
			DQ();
		}
		else
		{
			// An already recorded collider is ignored unless it sits in slot 0, which may count
			// again; empty slots never match a real collider.
			foreach(Collider chk in oldChk)
			{
				if(chk == col)
				{
					if(oldChk[0] == col) // if DS then set good then checkpoint no
					{
						break;
					}
					else
						return;
				}
			}
			// since all truck colliders gets triggered on touch, make sure the others don't interfer
			if(check < oldChk.Length)
				oldChk[check] = col;
			if( check < oldChk.Length )
			{
				check++;
				// Touching Finish before the last slot is filled only counts as a checkpoint.
				if( check == oldChk.Length  && col.gameObject.name == "Finish" )
					Finish();
			}
		}
	}

	public virtual void Finish()
	{
		// if you dont have every colider then you shouldnt get to this textcond.
		switch( gameObject.name )
		{
			case "Truck 1":
				// Only the first finisher takes the win; a later one just clears a go flag.
				if(!control.winL && !control.winR)
					if( RaceControl.left )
					{
						control.winL = true;
						control.go[1] = false;
						Win();
					}
					else
					{
						control.winR = true;
						control.go[0] = false;
						Win();
					}
				else
				{
					if( RaceControl.left )
						control.go[1] = false;
					else
						control.go[0] = false;
				}
				break;
			case "CPU":
				if(!control.winR && !control.winL)
					if( RaceControl.left )
					{
						control.winR = true;
						control.go[0] = false;
						StartCoroutine(Lose());
					}
					else
					{
						control.winL = true;
						control.go[1] = false;
						StartCoroutine(Lose());
					}
				else
				{
					if( RaceControl.left )
						control.go[0] = false;
					else
						control.go[1] = false;
				}
				break;
		}
	}

	public virtual void DQ()
	{
		control.dq = true;
		// who gets dq
		switch( gameObject.name )
		{
			case "Truck 1":
				if( RaceControl.left )
					control.winR = true;
				else
					control.winL = true;
				events.Add("[FF0000]You are Disqualified");
				events.Add("You Lost");
				break;
			case "CPU":
				if( RaceControl.left )
				{
					control.winL = true;
					Win();
				}
				else
				{
					control.winR = true;
					Win();
				}
				events.Add("[000000]Opponent Disqualified");
				events.Add("You Win");
				break;
		}
		StartCoroutine(tourn.CheckWin());
	}

	public virtual void Win()
	{
		PlayerPrefs.SetInt( "racesWon", PlayerPrefs.GetInt("racesWon", 0) + 1 );
		// Free races pay level times multiplier (level 3 with doublePoints 2 gives 6), season
		// races pay race number plus one (race 2 gives 3, doubled to 6), and career races pay
		// nothing.
		if(!Options.seasonRace && !Options.careerRace)
		{
			Tournament.tournPoints += Options.currentLevel*Options.doublePoints; // * double pts
			PlayerPrefs.SetFloat( "totalPoints", PlayerPrefs.GetFloat("totalPoints", 0f) + Options.currentLevel*Options.doublePoints );
		}
		else if(Options.seasonRace && !Options.careerRace)
		{
			Tournament.tournPoints += (1 + Options.seasonRaceNum) * Options.doublePoints;
			PlayerPrefs.SetFloat( "totalPoints", PlayerPrefs.GetFloat("totalPoints", 0f) + (1 + Options.seasonRaceNum) * Options.doublePoints );
		}
		events.Add("[000000]You Win");
		StartCoroutine(tourn.CheckWin());
	}
	
	public virtual IEnumerator Lose()
	{
		events.Add("[FF0000]You Lost");
		// Five-second countdown showing the rounded-up time (4.2 left shows 5), ending early once
		// both go flags are false.
		float waitTimer = 5;
		control.countDown.gameObject.SetActive( true );
		// check if the round is already won
		while( waitTimer > 0 )
		{
			waitTimer -= 1 * Time.deltaTime;
			control.countDown.text = Mathf.CeilToInt( waitTimer ).ToString();
			if( !control.go[0] && !control.go[1] )
				break;
			yield return null;
		}
		if( !control.go[0] || !control.go[1] )
			if( RaceControl.left )
			{
				control.go[1] = false;
			}
			else
			{
				control.go[0] = false;
			}
		control.countDown.gameObject.SetActive( false );
		StartCoroutine(tourn.CheckWin());
	}
	
	public void Main(){}
}
