/*
 * Holds a season plus an inspector-hidden create flag and season name.
 */
using UnityEngine;

[System.Serializable]
public class SeasonEditor : MonoBehaviour {
	
	public XmlSeason season;
	
	[HideInInspector]
	public bool createNew = false;
	
	[HideInInspector]
	public string seasonName;
	
}
