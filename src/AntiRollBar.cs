/*
 * Pushes a wheel pair's rigidbody back toward level on each physics step, with a force scaled by
 * the difference in how far the two suspensions are extended.
 */
using UnityEngine;  

[System.Serializable]
public class AntiRollBar : MonoBehaviour
{

	public WheelCollider WheelL;
	public WheelCollider WheelR;
	public float AntiRoll;

	public AntiRollBar()
	{
		AntiRoll = 5000.0f;
	}

	public void FixedUpdate ()
	{
		// Without both wheels assigned, the component removes itself.
		if((WheelL == null)|| (WheelR == null))
			Destroy(this);
		else
		{
		WheelHit hit;
		// A value of 1 stands for full extension and is kept for a wheel that has no ground
		// contact.
		float travelL = 1.0F;
		float travelR = 1.0F;
		
		bool groundedL = WheelL.GetGroundHit(out hit);
		if (groundedL)
			travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
		
		bool groundedR = WheelR.GetGroundHit(out hit);
		if (groundedR)
			travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;
		
		// E.g. travelL 0.3 and travelR 0.7 give -2000, which pushes the more compressed left side
		// up by 2000 and the right side down by the same amount.
		var antiRollForce = (travelL - travelR) * AntiRoll;
		
		if (groundedL)
			rigidbody.AddForceAtPosition(WheelL.transform.up * -antiRollForce,
			                             WheelL.transform.position);
		if (groundedR)
			rigidbody.AddForceAtPosition(WheelR.transform.up * antiRollForce,
			                             WheelR.transform.position);
		}
	}
	public void Main(){}
}
