/*
 * Loads the Custom1 text resource, splits it into lines stored in levelInfo and logs each line,
 * both at start and when the Read button is pressed.
 */
using UnityEngine;
using System.IO;
[System.Serializable]
public class TestText : MonoBehaviour
{
	public StringReader reader;
	public int level;
	public string[] levelInfo;
	
	
	public void Start()
	{
		Read();
	}
	
	public void OnGUI()
	{
		if(GUI.Button(new Rect(0,0,100,100),"Add Events"))
			Write();
		if(GUI.Button(new Rect(100,0,100,100),"Read"))
			Read();
	}
	
	public void Read()
	{
		
		
		var custom = (TextAsset)Resources.Load("Custom1"); 
		
		reader = new StringReader(custom.text);
		var tempText = reader.ReadToEnd();
		// Splitting only on '\n' leaves any '\r' at the end of each line.
		levelInfo = tempText.Split('\n');

		for(int i = 0;i<levelInfo.Length;i++)
		{
			print(levelInfo[i]);
		}
		reader.Close();
	}
	

	
	public void Write()
	{
	}
	
	public void Main(){}
}
