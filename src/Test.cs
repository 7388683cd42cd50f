/*
 * Logs once per frame whether the attached rigidbody is sleeping.
 */
using UnityEngine;

[System.Serializable]
public class Test : MonoBehaviour
{
	public Vector3 oldRot;
	public Vector2 oldMouse;
	public Vector3 lastFrame;
	public Vector3 total;
	
	public void Start()
	{
		

	}
	
	public void Update()
	{

		print(rigidbody.IsSleeping());
	
	}

	public void Main(){}
}
