using UnityEngine;

// A test class to load XML data
[System.Serializable]
public class LoadTest : MonoBehaviour {
	
	public XmlSeason season;
	
	public TruckStats stats;
	
	public XMLSponsor sponsor;
	
	/// <summary>
	/// Only loads sponsors; season and stats stay as set in the Inspector.
	/// </summary>
	public virtual void Start ()
	{
		sponsor = XMLSponsor.Load();
	}
}
