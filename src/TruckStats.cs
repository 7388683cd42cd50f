/*
 * Deserializes truck stats from the bundled Career/TruckStats text resource: a TruckStats root
 * with a Trucks list of Truck entries, each holding a levels list whose level items carry stock,
 * performance and race values. Constructors start each list empty, so an absent element leaves an
 * empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.IO;

// Load truck stats from a XML file
[System.Serializable]
[XmlRoot("TruckStats")]
public class TruckStats {
	
	[XmlArray("Trucks")]
	[XmlArrayItem("Truck")]
	public List<Stats> trucks;
	
	public TruckStats()
	{
		trucks = new List<Stats>();
	}
	
	public static TruckStats Load()
	{
		var serializer = new XmlSerializer(typeof(TruckStats));
		TextAsset xml = (TextAsset)Resources.Load("Career/TruckStats");
		StringReader stream = new StringReader(xml.text);
		
		return serializer.Deserialize(stream) as TruckStats;
	}
}

[System.Serializable]
public class Stats{
	
	[XmlArrayItem("level")]
	[XmlArray("levels")]
	public List <StatList> level;
	
	public Stats()
	{
		level = new List<StatList>();
	}
}

[System.Serializable]
public class StatList{
	
	public int stock;
	public int performance;
	public int race;
}
