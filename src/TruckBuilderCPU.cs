/*
 * Dresses the computer opponent's truck for the current race once the tournament data exists.
 * Start runs as a coroutine: it finds the Tournament on the main camera, waits until the static
 * racer list is filled, and picks the opponent's name from this round's pairing. That name picks
 * one body to show, one paint set from Options, a texture inside that set and a rim color. It then
 * lowers the Rigidbody's center of mass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TruckBuilderCPU : MonoBehaviour
{
 public Tournament tournament;

 public Material myMat;

 public GameObject[] bodies;

 public Texture[] trucks;

 public Material rims;

 /// <summary>
 /// Yields one frame at a time until Tournament.racers is set, so this can run before the
 /// tournament has built its lists.
 /// </summary>
 public virtual  IEnumerator Start()
{
tournament = (Tournament)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Tournament));
while (Tournament.racers == null)
{
yield return null;
}
string opponent = null;
// The pairing holds two racer indexes. If the first has id 9, the second names the truck built
// here. Otherwise the first does.
if (Tournament.ids[tournament.racePairing[Tournament.round][0]] == 9)
{
opponent = Tournament.racers[tournament.racePairing[Tournament.round][1]];
}
else
{
opponent = Tournament.racers[tournament.racePairing[Tournament.round][0]];
}
// Each name enables one body and loads the paint set with the same index. A texture index is
// chosen inside that set. A name with no match leaves every body inactive and the material
// untouched.
if (opponent == "Arctic Thunder")
{
bodies[0].SetActive(true);
// The paint set replaces whatever was assigned to trucks in the Inspector.
trucks = Options.truckPaint[0];
// myMat and rims are Material assets, so the change appears on every renderer that shares them,
// not only this truck.
myMat.SetTexture("_MainTex", trucks[4]);
rims.color = Color.black;
}
else if (opponent == "Sick Trick")
{
bodies[0].SetActive(true);
trucks = Options.truckPaint[0];
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.yellow;
}
else if (opponent == "Stinger")
{
bodies[0].SetActive(true);
trucks = Options.truckPaint[0];
myMat.SetTexture("_MainTex", trucks[6]);
rims.color = Color.blue;
}
else if (opponent == "The Reptile")
{
bodies[0].SetActive(true);
trucks = Options.truckPaint[0];
myMat.SetTexture("_MainTex", trucks[7]);
rims.color = Color.green;
}
else if (opponent == "Construction Zone")
{
bodies[0].SetActive(true);
trucks = Options.truckPaint[0];
myMat.SetTexture("_MainTex", trucks[8]);
rims.color = Color.black;
}
else if (opponent == "Zeus")
{
bodies[0].SetActive(true);
trucks = Options.truckPaint[0];
myMat.SetTexture("_MainTex", trucks[9]);
rims.color = Color.black;
}
else if (opponent == "Bumble Bee")
{
// Bodies 1 to 4 index their paint sets from 1, while body 0 uses entries 4 to 9.
bodies[1].SetActive(true);
trucks = Options.truckPaint[1];
myMat.SetTexture("_MainTex", trucks[1]);
rims.color = Color.yellow;
}
else if (opponent == "Mud Slinger")
{
bodies[1].SetActive(true);
trucks = Options.truckPaint[1];
myMat.SetTexture("_MainTex", trucks[2]);
rims.color = Color.red;
}
else if (opponent == "T-Wrecks")
{
bodies[1].SetActive(true);
trucks = Options.truckPaint[1];
myMat.SetTexture("_MainTex", trucks[3]);
rims.color = Color.red;
}
else if (opponent == "Tornado")
{
bodies[1].SetActive(true);
trucks = Options.truckPaint[1];
myMat.SetTexture("_MainTex", trucks[4]);
rims.color = Color.black;
}
else if (opponent == "Pyro")
{
bodies[1].SetActive(true);
trucks = Options.truckPaint[1];
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.yellow;
}
else if (opponent == "Hat Trick")
{
bodies[2].SetActive(true);
trucks = Options.truckPaint[2];
myMat.SetTexture("_MainTex", trucks[1]);
rims.color = Color.white;
}
else if (opponent == "Frostbite")
{
bodies[2].SetActive(true);
trucks = Options.truckPaint[2];
myMat.SetTexture("_MainTex", trucks[2]);
rims.color = Color.blue;
}
else if (opponent == "Warrior")
{
bodies[2].SetActive(true);
trucks = Options.truckPaint[2];
myMat.SetTexture("_MainTex", trucks[3]);
rims.color = Color.black;
}
else if (opponent == "Coral Reef")
{
bodies[2].SetActive(true);
trucks = Options.truckPaint[2];
myMat.SetTexture("_MainTex", trucks[4]);
rims.color = Color.blue;
}
else if (opponent == "Amazon")
{
bodies[2].SetActive(true);
trucks = Options.truckPaint[2];
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.green;
}
else if (opponent == "Paddy Wagon")
{
bodies[3].SetActive(true);
trucks = Options.truckPaint[3];
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.grey;
}
else if (opponent == "Car Hop")
{
bodies[3].SetActive(true);
trucks = Options.truckPaint[3];
myMat.SetTexture("_MainTex", trucks[6]);
rims.color = Color.grey;
}
else if (opponent == "Mobster")
{
bodies[3].SetActive(true);
trucks = Options.truckPaint[3];
myMat.SetTexture("_MainTex", trucks[7]);
rims.color = Color.white;
}
else if (opponent == "RattleSnake")
{
bodies[4].SetActive(true);
trucks = Options.truckPaint[4];
myMat.SetTexture("_MainTex", trucks[2]);
rims.color = Color.green;
}
else if (opponent == "Black Plague")
{
bodies[4].SetActive(true);
trucks = Options.truckPaint[4];
myMat.SetTexture("_MainTex", trucks[1]);
rims.color = Color.black;
}
else if (opponent == "Beach Bum")
{
bodies[4].SetActive(true);
trucks = Options.truckPaint[4];
myMat.SetTexture("_MainTex", trucks[3]);
rims.color = Color.yellow;
}
else if (opponent == "Fire Truck")
{
bodies[4].SetActive(true);
trucks = Options.truckPaint[4];
myMat.SetTexture("_MainTex", trucks[4]);
rims.color = Color.red;
}
else if (opponent == "UFO")
{
bodies[4].SetActive(true);
trucks = Options.truckPaint[4];
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.black;
}
// Runs whatever the opponent's name was. Putting the center of mass 2.5 units below the object's
// origin makes the truck harder to roll over.
GetComponent<Rigidbody>().centerOfMass = new Vector3(0f, -2.5f, 0f);
}

 public virtual  void Main()
{
}
}
