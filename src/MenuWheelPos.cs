/*
 * Each frame, puts this object and the bone at the wheel collider's x and z, raised to ground
 * contact height plus the wheel radius.
 */
using UnityEngine;

[System.Serializable]
public class MenuWheelPos : MonoBehaviour {

	public WheelCollider wheelCol;
	
	private WheelHit hit;
	
	private Transform myTran;
	private Transform wheelTran;
	
	public Transform bone;
	
	// Use this for initialization
	public void Start () {
		myTran = transform;
		wheelTran = wheelCol.transform;
	}
	
	// Update is called once per frame
	public void Update () {
		// With no ground contact, both keep last frame's position.
		if (wheelCol.GetGroundHit(out hit))
		{
			Vector3 contactPoint = hit.point + Vector3.up * wheelCol.radius;
			myTran.position = new Vector3(wheelTran.position.x, contactPoint.y, wheelTran.position.z);
			bone.position = myTran.position;
		}
	}
}
