using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Dresses a computer opponent's truck: enables one body, picks its paint texture and sets the
/// shared rim material colour from the opponent racer's name.
/// </summary>
[Serializable]
public class TruckBuilderCPU : MonoBehaviour
{
 public Tournament tournament;

 public Material myMat;

 public GameObject[] bodies;

 public Texture[] trucks;

 public Material rims;

 public virtual  IEnumerator Start()
{
// The Tournament component must sit on the object tagged MainCamera, or this cast yields null and
// the pairing lookups below throw.
tournament = (Tournament)(object)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Tournament));
// Waits a frame at a time until Tournament.racers is filled, since the pairing and name lookups
// below index into it.
while (RuntimeServices.EqualityOperator(Tournament.racers, null))
{
yield return null;
}
string name = null;
// The pairing holds two racer indices for this round; an id of 9 in the first slot marks that slot
// as not the computer, so the name is taken from the second slot.
if (RuntimeServices.EqualityOperator(Tournament.ids[tournament.racePairing[Tournament.round][0]], 9))
{
name = Tournament.racers[tournament.racePairing[Tournament.round][1]];
}
else
{
name = Tournament.racers[tournament.racePairing[Tournament.round][0]];
}
// Each name below sets one body (index into bodies), the paint set at the same index of
// Options.truckPaint, a texture within that set, and a rim colour. An unmatched name leaves every
// body inactive and the material unchanged.
object obj = name;
if (RuntimeServices.EqualityOperator(obj, "Arctic Thunder"))
{
bodies[0].SetActive(true);
TruckBuilderCPU truckBuilderCPU = this;
// Options.truckPaint holds untyped entries, so each one is coerced to Texture[] before being
// stored in trucks, replacing whatever was assigned in the Inspector.
object obj2 = Options.truckPaint[0];
if (!(obj2 is Texture[]))
{
obj2 = RuntimeServices.Coerce(obj2, typeof(Texture[]));
}
truckBuilderCPU.trucks = (Texture[])obj2;
// Texture indices differ per body: body 0 uses 4 to 9, the others start at 1, so each paint set
// must be long enough for the highest index used with it.
myMat.SetTexture("_MainTex", trucks[4]);
// rims is a shared material, so this colour shows on every renderer using it, not just this truck.
rims.color = Color.black;
}
else if (RuntimeServices.EqualityOperator(obj, "Sick Trick"))
{
bodies[0].SetActive(true);
TruckBuilderCPU truckBuilderCPU2 = this;
object obj3 = Options.truckPaint[0];
if (!(obj3 is Texture[]))
{
obj3 = RuntimeServices.Coerce(obj3, typeof(Texture[]));
}
truckBuilderCPU2.trucks = (Texture[])obj3;
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.yellow;
}
else if (RuntimeServices.EqualityOperator(obj, "Stinger"))
{
bodies[0].SetActive(true);
TruckBuilderCPU truckBuilderCPU3 = this;
object obj4 = Options.truckPaint[0];
if (!(obj4 is Texture[]))
{
obj4 = RuntimeServices.Coerce(obj4, typeof(Texture[]));
}
truckBuilderCPU3.trucks = (Texture[])obj4;
myMat.SetTexture("_MainTex", trucks[6]);
rims.color = Color.blue;
}
else if (RuntimeServices.EqualityOperator(obj, "The Reptile"))
{
bodies[0].SetActive(true);
TruckBuilderCPU truckBuilderCPU4 = this;
object obj5 = Options.truckPaint[0];
if (!(obj5 is Texture[]))
{
obj5 = RuntimeServices.Coerce(obj5, typeof(Texture[]));
}
truckBuilderCPU4.trucks = (Texture[])obj5;
myMat.SetTexture("_MainTex", trucks[7]);
rims.color = Color.green;
}
else if (RuntimeServices.EqualityOperator(obj, "Construction Zone"))
{
bodies[0].SetActive(true);
TruckBuilderCPU truckBuilderCPU5 = this;
object obj6 = Options.truckPaint[0];
if (!(obj6 is Texture[]))
{
obj6 = RuntimeServices.Coerce(obj6, typeof(Texture[]));
}
truckBuilderCPU5.trucks = (Texture[])obj6;
myMat.SetTexture("_MainTex", trucks[8]);
rims.color = Color.black;
}
else if (RuntimeServices.EqualityOperator(obj, "Zeus"))
{
bodies[0].SetActive(true);
TruckBuilderCPU truckBuilderCPU6 = this;
object obj7 = Options.truckPaint[0];
if (!(obj7 is Texture[]))
{
obj7 = RuntimeServices.Coerce(obj7, typeof(Texture[]));
}
truckBuilderCPU6.trucks = (Texture[])obj7;
myMat.SetTexture("_MainTex", trucks[9]);
rims.color = Color.black;
}
else if (RuntimeServices.EqualityOperator(obj, "Bumble Bee"))
{
bodies[1].SetActive(true);
TruckBuilderCPU truckBuilderCPU7 = this;
object obj8 = Options.truckPaint[1];
if (!(obj8 is Texture[]))
{
obj8 = RuntimeServices.Coerce(obj8, typeof(Texture[]));
}
truckBuilderCPU7.trucks = (Texture[])obj8;
myMat.SetTexture("_MainTex", trucks[1]);
rims.color = Color.yellow;
}
else if (RuntimeServices.EqualityOperator(obj, "Mud Slinger"))
{
bodies[1].SetActive(true);
TruckBuilderCPU truckBuilderCPU8 = this;
object obj9 = Options.truckPaint[1];
if (!(obj9 is Texture[]))
{
obj9 = RuntimeServices.Coerce(obj9, typeof(Texture[]));
}
truckBuilderCPU8.trucks = (Texture[])obj9;
myMat.SetTexture("_MainTex", trucks[2]);
rims.color = Color.red;
}
else if (RuntimeServices.EqualityOperator(obj, "T-Wrecks"))
{
bodies[1].SetActive(true);
TruckBuilderCPU truckBuilderCPU9 = this;
object obj10 = Options.truckPaint[1];
if (!(obj10 is Texture[]))
{
obj10 = RuntimeServices.Coerce(obj10, typeof(Texture[]));
}
truckBuilderCPU9.trucks = (Texture[])obj10;
myMat.SetTexture("_MainTex", trucks[3]);
rims.color = Color.red;
}
else if (RuntimeServices.EqualityOperator(obj, "Tornado"))
{
bodies[1].SetActive(true);
TruckBuilderCPU truckBuilderCPU10 = this;
object obj11 = Options.truckPaint[1];
if (!(obj11 is Texture[]))
{
obj11 = RuntimeServices.Coerce(obj11, typeof(Texture[]));
}
truckBuilderCPU10.trucks = (Texture[])obj11;
myMat.SetTexture("_MainTex", trucks[4]);
rims.color = Color.black;
}
else if (RuntimeServices.EqualityOperator(obj, "Pyro"))
{
bodies[1].SetActive(true);
TruckBuilderCPU truckBuilderCPU11 = this;
object obj12 = Options.truckPaint[1];
if (!(obj12 is Texture[]))
{
obj12 = RuntimeServices.Coerce(obj12, typeof(Texture[]));
}
truckBuilderCPU11.trucks = (Texture[])obj12;
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.yellow;
}
else if (RuntimeServices.EqualityOperator(obj, "Hat Trick"))
{
bodies[2].SetActive(true);
TruckBuilderCPU truckBuilderCPU12 = this;
object obj13 = Options.truckPaint[2];
if (!(obj13 is Texture[]))
{
obj13 = RuntimeServices.Coerce(obj13, typeof(Texture[]));
}
truckBuilderCPU12.trucks = (Texture[])obj13;
myMat.SetTexture("_MainTex", trucks[1]);
rims.color = Color.white;
}
else if (RuntimeServices.EqualityOperator(obj, "Frostbite"))
{
bodies[2].SetActive(true);
TruckBuilderCPU truckBuilderCPU13 = this;
object obj14 = Options.truckPaint[2];
if (!(obj14 is Texture[]))
{
obj14 = RuntimeServices.Coerce(obj14, typeof(Texture[]));
}
truckBuilderCPU13.trucks = (Texture[])obj14;
myMat.SetTexture("_MainTex", trucks[2]);
rims.color = Color.blue;
}
else if (RuntimeServices.EqualityOperator(obj, "Warrior"))
{
bodies[2].SetActive(true);
TruckBuilderCPU truckBuilderCPU14 = this;
object obj15 = Options.truckPaint[2];
if (!(obj15 is Texture[]))
{
obj15 = RuntimeServices.Coerce(obj15, typeof(Texture[]));
}
truckBuilderCPU14.trucks = (Texture[])obj15;
myMat.SetTexture("_MainTex", trucks[3]);
rims.color = Color.black;
}
else if (RuntimeServices.EqualityOperator(obj, "Coral Reef"))
{
bodies[2].SetActive(true);
TruckBuilderCPU truckBuilderCPU15 = this;
object obj16 = Options.truckPaint[2];
if (!(obj16 is Texture[]))
{
obj16 = RuntimeServices.Coerce(obj16, typeof(Texture[]));
}
truckBuilderCPU15.trucks = (Texture[])obj16;
myMat.SetTexture("_MainTex", trucks[4]);
rims.color = Color.blue;
}
else if (RuntimeServices.EqualityOperator(obj, "Amazon"))
{
bodies[2].SetActive(true);
TruckBuilderCPU truckBuilderCPU16 = this;
object obj17 = Options.truckPaint[2];
if (!(obj17 is Texture[]))
{
obj17 = RuntimeServices.Coerce(obj17, typeof(Texture[]));
}
truckBuilderCPU16.trucks = (Texture[])obj17;
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.green;
}
else if (RuntimeServices.EqualityOperator(obj, "Paddy Wagon"))
{
bodies[3].SetActive(true);
TruckBuilderCPU truckBuilderCPU17 = this;
object obj18 = Options.truckPaint[3];
if (!(obj18 is Texture[]))
{
obj18 = RuntimeServices.Coerce(obj18, typeof(Texture[]));
}
truckBuilderCPU17.trucks = (Texture[])obj18;
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.grey;
}
else if (RuntimeServices.EqualityOperator(obj, "Car Hop"))
{
bodies[3].SetActive(true);
TruckBuilderCPU truckBuilderCPU18 = this;
object obj19 = Options.truckPaint[3];
if (!(obj19 is Texture[]))
{
obj19 = RuntimeServices.Coerce(obj19, typeof(Texture[]));
}
truckBuilderCPU18.trucks = (Texture[])obj19;
myMat.SetTexture("_MainTex", trucks[6]);
rims.color = Color.grey;
}
else if (RuntimeServices.EqualityOperator(obj, "Mobster"))
{
bodies[3].SetActive(true);
TruckBuilderCPU truckBuilderCPU19 = this;
object obj20 = Options.truckPaint[3];
if (!(obj20 is Texture[]))
{
obj20 = RuntimeServices.Coerce(obj20, typeof(Texture[]));
}
truckBuilderCPU19.trucks = (Texture[])obj20;
myMat.SetTexture("_MainTex", trucks[7]);
rims.color = Color.white;
}
else if (RuntimeServices.EqualityOperator(obj, "RattleSnake"))
{
bodies[4].SetActive(true);
TruckBuilderCPU truckBuilderCPU20 = this;
object obj21 = Options.truckPaint[4];
if (!(obj21 is Texture[]))
{
obj21 = RuntimeServices.Coerce(obj21, typeof(Texture[]));
}
truckBuilderCPU20.trucks = (Texture[])obj21;
myMat.SetTexture("_MainTex", trucks[2]);
rims.color = Color.green;
}
else if (RuntimeServices.EqualityOperator(obj, "Black Plague"))
{
bodies[4].SetActive(true);
TruckBuilderCPU truckBuilderCPU21 = this;
object obj22 = Options.truckPaint[4];
if (!(obj22 is Texture[]))
{
obj22 = RuntimeServices.Coerce(obj22, typeof(Texture[]));
}
truckBuilderCPU21.trucks = (Texture[])obj22;
myMat.SetTexture("_MainTex", trucks[1]);
rims.color = Color.black;
}
else if (RuntimeServices.EqualityOperator(obj, "Beach Bum"))
{
bodies[4].SetActive(true);
TruckBuilderCPU truckBuilderCPU22 = this;
object obj23 = Options.truckPaint[4];
if (!(obj23 is Texture[]))
{
obj23 = RuntimeServices.Coerce(obj23, typeof(Texture[]));
}
truckBuilderCPU22.trucks = (Texture[])obj23;
myMat.SetTexture("_MainTex", trucks[3]);
rims.color = Color.yellow;
}
else if (RuntimeServices.EqualityOperator(obj, "Fire Truck"))
{
bodies[4].SetActive(true);
TruckBuilderCPU truckBuilderCPU23 = this;
object obj24 = Options.truckPaint[4];
if (!(obj24 is Texture[]))
{
obj24 = RuntimeServices.Coerce(obj24, typeof(Texture[]));
}
truckBuilderCPU23.trucks = (Texture[])obj24;
myMat.SetTexture("_MainTex", trucks[4]);
rims.color = Color.red;
}
else if (RuntimeServices.EqualityOperator(obj, "UFO"))
{
bodies[4].SetActive(true);
TruckBuilderCPU truckBuilderCPU24 = this;
object obj25 = Options.truckPaint[4];
if (!(obj25 is Texture[]))
{
obj25 = RuntimeServices.Coerce(obj25, typeof(Texture[]));
}
truckBuilderCPU24.trucks = (Texture[])obj25;
myMat.SetTexture("_MainTex", trucks[5]);
rims.color = Color.black;
}
// Lowering the centre of mass 2.5 units below the origin keeps the tall truck from rolling over;
// it runs after the wait above, so it is not applied until racers are ready.
GetComponent<Rigidbody>().centerOfMass = new Vector3(0f, -2.5f, 0f);
}

 public virtual  void Main()
{
}
}
