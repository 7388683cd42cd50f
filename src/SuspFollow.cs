using UnityEngine;

[System.Serializable]
public class SuspFollow : MonoBehaviour {
	
	public Transform wheelFollow;
	
	private Transform mTrans;
	
	// Use this for initialization
	public void Start () {
		
		mTrans = transform;
	}
	
	// Update is called once per frame
	public void Update () {
		
		// With no target, the object stays in place. Only position is copied, not rotation.
		if (!wheelFollow)
			return;
		
		mTrans.position = wheelFollow.position;
	}
}
