/*
 * At start, downloads a text file into persistent storage; a slider previews the torque values it
 * maps to.
 */
using UnityEngine;
using System.Collections;
using System.IO;
[System.Serializable]
public class TestCPUTorque : MonoBehaviour
{
	public float sliderValue;
	
	public IEnumerator Start()
	{
		var seasons = new WWW("http://www.studio.example/Seasons.txt");
		while(seasons.isDone == false)	
		{
			// Logs download progress once per frame until the download finishes.
			print(seasons.progress);
			yield return null;
		}
		// Saves the raw bytes under the persistent data path, unless the download failed.
		if(string.IsNullOrEmpty(seasons.error))
			File.WriteAllBytes(Application.persistentDataPath + "/SeasonList.txt",seasons.bytes);
	}
	
	public void Update()
	{
	}

	public void OnGUI()
	{
		sliderValue = GUI.HorizontalSlider(new Rect(0,0,100,20),sliderValue,0,1);
		// Slider values from 0 to 1 map linearly onto 9.7 to 14.2; 0.5 shows 11.950.
		GUI.Label(new Rect(0,25,300,25),sliderValue.ToString("f3") + " Torque " + Mathf.Lerp(9.7f,14.2f,sliderValue).ToString("f3") );

	}
	
	
	public void Main(){}
}
