/*
 * Keeps a visible wheel on its WheelCollider and turns hard landings into damage that can break
 * the wheel. Update sets steering yaw, spin and height from the collider each frame. On the first
 * grounded frame after being airborne, it starts Check, which waits for the contact force to peak
 * and adds that peak to damage. Once damage passes maxDamage, Break picks one of four failures by
 * weighted chance. Start calls Wheel to set spring, friction, maxDamage and break weights from
 * upgrade levels, and Wheel calls SetupDamage only after those values exist.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WheelPos : MonoBehaviour
{
 public WheelCollider wheelCol;

 public Transform bonePos;

 private Transform myTran;

 private Transform wheelTran;

 /// <summary>
 /// Filled by GetGroundHit in Update. Check then reads hit.force from it on later frames.
 /// </summary>
 private WheelHit hit;

 /// <summary>
 /// Set by Check and cleared only in the air, so each landing starts one Check.
 /// </summary>
 private bool grounded;

 private bool broke;

 /// <summary>
 /// Set when the planetary breaks. It stops the visual spin.
 /// </summary>
 private bool planet;

 public int maxDamage;

 public float damage;

 public UISprite bar;

 public UITextList text;

 /// <summary>
 /// Relative weights for spring, planetary, axle and hub failures, in the order Break switches on
 /// them. Only Wheel sets them.
 /// </summary>
 private int[] breakPercent;

 public virtual  void Start()
{
myTran = transform;
wheelTran = wheelCol.transform;
// Only the object under the root named "Truck 1" gets upgrade-based setup and break weights.
if (transform.root.name == "Truck 1")
{
Wheel();
}
// Reseeds Unity's shared random generator with whole seconds since startup. Choose uses it.
UnityEngine.Random.seed = (int)Time.time;
}

 public virtual  void Update()
{
if (wheelCol == null)
{
return;
}
Vector3 e = myTran.localEulerAngles;
// The 270 degree base lines the model up with the collider. Steering adds to it.
e.y = 270f + wheelCol.steerAngle;
myTran.localEulerAngles = e;
if (!planet)
{
// rpm times 6 is degrees per second (360/60). At 100 rpm the wheel turns 600 degrees each second.
myTran.Rotate(0f, 0f, wheelCol.rpm * 6f * Time.deltaTime);
}
if (wheelCol.GetGroundHit(out hit))
{
// Puts the wheel center one radius above the contact point. x and z still follow the collider.
Vector3 centre = hit.point + wheelCol.transform.up * wheelCol.radius;
myTran.position = new Vector3(wheelTran.position.x, centre.y, wheelTran.position.z);
if (bonePos)
{
bonePos.position = myTran.position;
}
if (!grounded)
{
if (!broke)
{
StartCoroutine(Check());
}
}
return;
}
// In the air, the wheel hangs at full suspension extension below the collider.
myTran.position = wheelCol.transform.position - wheelCol.transform.up * wheelCol.suspensionDistance;
if (bonePos)
{
bonePos.position = myTran.position;
}
grounded = false;
}

 /// <summary>
 /// Keeps sampling hit.force until it drops below the previous frame's value, then adds that
 /// previous value, the peak, to damage. With no bar, the damage is still added but Break is never
 /// reached.
 /// </summary>
 public virtual  IEnumerator Check()
{
    grounded = true;
    float force = hit.force;
    while (force <= hit.force)
    {
        force = hit.force;
        yield return null;
    }
    damage += force;
    if (bar == null)
    {
        yield break;
    }
    bar.fillAmount = damage / maxDamage;
    // Color.Lerp clamps its fraction, so the bar stays red once damage is past maxDamage.
    bar.color = Color.Lerp(Color.green, Color.red, bar.fillAmount);
    if (damage > maxDamage)
    {
        Break();
    }
}

 public virtual  void Break()
{
// A wheel breaks at most once.
if (broke)
{
return;
}
broke = true;
if (Options.useVibrate)
{
Handheld.Vibrate();
}
switch (Choose(breakPercent))
{
case 0:
BrokeSpring();
break;
case 1:
BrokePlanetary();
break;
case 2:
BrokeAxel();
break;
case 3:
BrokeOff();
break;
}
}

 /// <summary>
 /// Weighted random pick. Example: weights {10,20,30,40} sum to 100. A roll of 35 passes 10
 /// (leaving 25), then 20 (leaving 5), and 5 ≤ 30 returns 2. The final return covers a roll left
 /// above the last weight by rounding.
 /// </summary>
 public virtual  int Choose(int[] prob)
{
int sum = 0;
for (int i = 0; i < prob.Length; i++)
{
sum += prob[i];
}
float roll = UnityEngine.Random.value * sum;
for (int result = 0; result < prob.Length; result++)
{
if (roll <= prob[result])
{
return result;
}
roll -= prob[result];
}
return prob.Length - 1;
}

 public virtual  void BrokeSpring()
{
JointSpring suspensionSpring = wheelCol.suspensionSpring;
// A spring of 0 leaves the suspension giving no support, so the truck sags on this corner.
suspensionSpring.spring = 0;
wheelCol.suspensionSpring = suspensionSpring;
if (text != null)
{
text.Add("[FF0000]Broke " + gameObject.name + " Spring[-]");
}
}

 public virtual  void BrokePlanetary()
{
wheelCol.motorTorque = 0f;
// Drive is cut and a brake holds the wheel. Setting planet also stops the model from spinning.
wheelCol.brakeTorque = 5f;
planet = true;
if (text != null)
{
text.Add("[FF0000]Broke " + gameObject.name + " Planetary[-]");
}
}

 public virtual  void BrokeAxel()
{
wheelCol.motorTorque = 0f;
// Drive is cut, but the tiny brake still lets the wheel roll freely.
wheelCol.brakeTorque = 0.01f;
if (text != null)
{
text.Add("[FF0000]Broke " + gameObject.name + " Axle[-]");
}
}

 public virtual  void BrokeOff()
{
    // Turns the wheel into a loose physics body. It enables its own collider and rigidbody,
    // unparents it and destroys the WheelCollider's object. Disabling this script stops Update
    // from moving it again.
    collider.enabled = true;
    rigidbody.isKinematic = false;
    gameObject.transform.parent = null;
    UnityEngine.Object.Destroy(wheelCol.gameObject);
    enabled = false;
    if (text != null)
    {
        // The [FF0000]…[-] markup makes the line show in red in the NGUI text list.
        text.Add("[FF0000]Broke " + gameObject.name + " Hub[-]");
    }
}

 public virtual  void SetupDamage()
{
if (gameObject.name == "LF" || gameObject.name == "RF")
{
// careerModeDamage holds remaining condition as a fraction. 0.75 starts this wheel with damage at
// 25% of maxDamage. Wheels not named LF, RF, LR or RR keep their current damage.
damage = (1f - Options.careerModeDamage[2]) * maxDamage;
}
else
{
if (gameObject.name == "LR" || gameObject.name == "RR")
{
damage = (1f - Options.careerModeDamage[3]) * maxDamage;
}
}
bar.fillAmount = damage / maxDamage;
// Lowers tire grip toward 0.6 as careerModeDamage[1] falls. With a stiffness of 1.08 and 0.5, it
// becomes 1.08 − 0.24 = 0.84. At 1, grip is unchanged.
float stiffness = wheelCol.forwardFriction.stiffness - Mathf.Lerp(0, wheelCol.forwardFriction.stiffness - 0.6f, 1f - Options.careerModeDamage[1]);
WheelFrictionCurve forwardFriction = wheelCol.forwardFriction;
forwardFriction.stiffness = stiffness;
wheelCol.forwardFriction = forwardFriction;
}

 public virtual  void Wheel()
{
float average = 0f;
if (gameObject.name == "LF" || gameObject.name == "RF")
{
breakPercent = new int[4];
for (int i = 0; i < Options.frontSuspLevel.Length; i++)
{
// Weight = 108 − level − 27·slot. With all levels at 0, this gives {108,81,54,27}, so spring
// failure is most likely and hub loss least.
breakPercent[i] = 108 - Options.frontSuspLevel[i] - i * 27;
}
for (int i = 0; i < Options.frontSuspLevel.Length; i++)
{
average += Options.frontSuspLevel[i];
}
// Sums four levels, then takes a quarter, giving their mean.
average *= 0.25f;
if (average >= 12f || (Options.careerRace && Options.selectedChassis != 0))
{
JointSpring suspensionSpring = wheelCol.suspensionSpring;
// Spring rate scales with the stiffness option: 5000 at 0, up to 20000 at 1. Otherwise a fixed
// 12500 is used.
suspensionSpring.spring = Options.frontStiff * 15000f + 5000f;
wheelCol.suspensionSpring = suspensionSpring;
}
else
{
JointSpring suspensionSpring = wheelCol.suspensionSpring;
suspensionSpring.spring = 12500;
wheelCol.suspensionSpring = suspensionSpring;
}
}
else
{
breakPercent = new int[4];
for (int i = 0; i < Options.rearSuspLevel.Length; i++)
{
breakPercent[i] = 108 - Options.rearSuspLevel[i] - i * 27;
}
for (int i = 0; i < Options.rearSuspLevel.Length; i++)
{
average += Options.rearSuspLevel[i];
}
average *= 0.25f;
if (average >= 12f || (Options.careerRace && Options.selectedChassis != 0))
{
JointSpring suspensionSpring = wheelCol.suspensionSpring;
suspensionSpring.spring = Options.rearStiff * 15000f + 5000f;
wheelCol.suspensionSpring = suspensionSpring;
}
else
{
JointSpring suspensionSpring = wheelCol.suspensionSpring;
suspensionSpring.spring = 12500;
wheelCol.suspensionSpring = suspensionSpring;
}
}
// Mean level 12.5 gives 1,775,000. Lerp clamps levels past 25.
maxDamage = (int)Mathf.Lerp(1000000f, 2550000f, average / 25f);
WheelFrictionCurve forwardFriction = wheelCol.forwardFriction;
// Grip goes from 0.8 at tire level 0 to 1.5 at 25. Level 10 gives 1.08.
forwardFriction.stiffness = Mathf.Lerp(0.8f, 1.5f, Options.tireLevel / 25f);
wheelCol.forwardFriction = forwardFriction;
// Applies carried career damage outside races and in races before round 5. This must come after
// maxDamage and friction are set above.
if (Options.careerRace && Options.race && Tournament.round < 5 || (Options.careerRace && !Options.race))
{
SetupDamage();
}
}

 public virtual  void Main()
{
}
}
