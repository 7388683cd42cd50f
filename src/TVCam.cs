/*
 * Points a camera at the object named "Truck 1" from whichever child position is nearest. Start
 * records the child positions. Every 0.2 seconds while the camera is enabled, CheckDist measures
 * the truck's distance to each one. SortDist then orders both lists together so index 0 is the
 * closest, and the camera jumps there when that changes.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TVCam : MonoBehaviour
{

	private Camera tvCam;
	private Transform truck;
	public List<float>dist;
	public List<Vector3>camPos;

	public void Start()
	{
		if(Application.loadedLevelName == "TrackSelect" || Application.loadedLevelName == "IntroScene")
			Destroy(this.gameObject);
		else
		{
		tvCam = (Camera)GetComponent(typeof(Camera));
		truck = GameObject.Find("Truck 1").transform;  
		for(int i = 0;i<transform.childCount;i++)
			camPos.Add(transform.GetChild(i).position);
		transform.position = camPos[0];
		dist = new List<float>(new float[transform.childCount]);
		InvokeRepeating("CheckDist",0,0.2f);
		tvCam.enabled  = false;
		}

	}

	public void Update()
	{
		if(tvCam == null)
			return;
		if(tvCam.enabled == false)
			return;

		transform.LookAt(truck);
		// Field of view narrows from 60 at distance 0 to 10 at 70 or more; a distance of 35 gives
		// 35.
		tvCam.fieldOfView = Mathf.Lerp(60,10,Mathf.Clamp01(Vector3.Distance(truck.position,camPos[0])/70));

	}

	public void CheckDist()
	{

		if(tvCam.enabled == false)
			return;
		dist = new List<float>(new float[transform.childCount]);
		for(int i = 0;i<dist.Count;i++)
		{
			dist[i] = Vector3.Distance(truck.position,camPos[i]);

		}
		SortDist(dist,camPos);

	}
	public void SortDist(List<float>distHolder,List<Vector3>theCameras)
	{
		int smallest = 0;
		float tempDist = 0;
		Vector3 tempCam = Vector3.zero;
		Vector3 currentCam = transform.position;
		// Selection sort that swaps matching entries of both lists, so each distance stays paired
		// with its position.
		for(int i = 0;i<distHolder.Count-1;i++)
		{
			smallest = i;
			for(int j = i + 1;j<distHolder.Count;j++)
			{
				if(distHolder[j] < distHolder[smallest])
				{
					smallest = j;
				}
				
			}
			tempDist = distHolder[smallest];
			tempCam = camPos[smallest];

			distHolder[smallest] = distHolder[i];
			distHolder[i] = tempDist;

			theCameras[smallest] = theCameras[i];
			theCameras[i] = tempCam;

		}
		dist = distHolder;
		camPos = theCameras;
		if(transform.position != camPos[0])
		{
		transform.position = camPos[0];
		transform.LookAt(truck);
		tvCam.fieldOfView = Mathf.Lerp(60,10,Mathf.Clamp01((dist[0]/70)));
		}
	}

	public void Main(){}
}
