/*
 * Keeps wheel, engine and body-mesh damage in static fields between races. Reset fills them from
 * career settings or clears them. SetDamage saves the current damage into them, and SetupRace
 * writes the saved values back. lastingDamage matches wheelDamage by index, so at most four wheels
 * fit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TournamentDamage : MonoBehaviour
{
    [System.NonSerialized]
    public static float[] lastingDamage = new float[4];
    [System.NonSerialized]
    public static float lastingEngineDamage;

    public WheelPos[] wheelDamage;
   
    [System.NonSerialized]
    public static Mesh deformedMesh;
   	
	private Drive drive;

    public void Start()
	{
        // Reset and SetupRace use drive in career races, so Start must run before them.
        drive = (Drive)GameObject.Find("Truck 1").GetComponent(typeof(Drive));
	}
	
	public void Reset()
	{
		deformedMesh = ((S_Deformable)GetComponent(typeof(S_Deformable))).meshFilter.mesh;	
		if (Options.careerRace)
		{
			drive.engineDamage = Options.careerModeDamage[0];
			lastingEngineDamage = Options.careerModeDamage[0];
			for (int i = 0; i < wheelDamage.Length; i++)
			{
			 
				switch(wheelDamage[i].gameObject.name)
				{
					case "LF":
						// Front wheels use careerModeDamage[2] and rear wheels use [3]. For
						// example, 0.75 with maxDamage 100 stores 25. A wheel with any other name
						// leaves its slot unchanged.
						lastingDamage[i] = (1 - Options.careerModeDamage[2]) * wheelDamage[i].maxDamage;
						break;
					case "RF":
						lastingDamage[i] = (1 - Options.careerModeDamage[2]) * wheelDamage[i].maxDamage;
						break;
					case "LR":
						lastingDamage[i] = (1 - Options.careerModeDamage[3]) * wheelDamage[i].maxDamage;
						break;
					case "RR":
						lastingDamage[i] = (1 - Options.careerModeDamage[3]) * wheelDamage[i].maxDamage;
						break;
				}
			}
		}
		else
			for (int i = 0; i < lastingDamage.Length; i++)
				lastingDamage[i] = 0;
	}
	
	public void SetupRace()
	{
		for (int i = 0; i < wheelDamage.Length; i++)
		{
			wheelDamage[i].damage = lastingDamage[i];
		}
		((S_Deformable)GetComponent(typeof(S_Deformable))).meshFilter.mesh = deformedMesh;
		if (Options.careerRace)
			drive.engineDamage = lastingEngineDamage;
			

                                              
	}

	public IEnumerator SetDamage()
    { //saves the damage
		yield return null;
		for (int i = 0; i < wheelDamage.Length; i++) //damage
		{
			// A missing wheel saves 0.1. Otherwise a tenth of maxDamage is taken off, capped at
			// 90% of max and floored at 0. With max 100, damage 120 saves 90, 35 saves 25 and 5
			// saves 0.
			if (wheelDamage[i] == null)
				lastingDamage[i] = 0.1f;
			else if (wheelDamage[i].maxDamage < wheelDamage[i].damage)
				lastingDamage[i] = wheelDamage[i].maxDamage - (wheelDamage[i].maxDamage * 0.1f);
			else
				lastingDamage[i] = wheelDamage[i].damage - (wheelDamage[i].maxDamage * 0.1f) <= 0 ? 0 : wheelDamage[i].damage - (wheelDamage[i].maxDamage * 0.1f);
			//damage related to engine level already taken care of in function
		}
		if (Options.careerRace)
			lastingEngineDamage = drive.engineDamage;
		// Keeps the mesh reference so SetupRace can reassign it.
		deformedMesh = ((S_Deformable)GetComponent(typeof(S_Deformable))).meshFilter.mesh;
		yield return null;
    }                                              
 
}
