using System.IO;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[System.Serializable]
[XmlRoot("sponsors")]
public class XMLSponsor {
	
	[XmlArray("container")]
	[XmlArrayItem("sponsor")]
	public List<Sponsor> sponsors;
	
	public XMLSponsor()
	{
		sponsors = new List<Sponsor>();
	}
	
	/// <summary>
	/// A file in persistentDataPath takes priority over the bundled resource, so a saved
	/// Sponsors.xml replaces the shipped list.
	/// </summary>
	public static XMLSponsor Load()
	{
		var serializer = new XmlSerializer(typeof(XMLSponsor));
		StringReader stream = null;
		
		if (File.Exists(Application.persistentDataPath + "/Sponsors.xml"))
		{
			StreamReader txtStream = File.OpenText(Application.persistentDataPath + "/Sponsors.xml");
			stream = new StringReader(txtStream.ReadToEnd());	
		}
		else
		{
			TextAsset xml = (TextAsset)Resources.Load("Career/Sponsors");
			stream = new StringReader(xml.text);
		}
		
		XmlTextReader reader = new XmlTextReader(stream);
		// A null resolver stops the reader fetching external DTDs or entities.
		reader.XmlResolver = null;
		
		return serializer.Deserialize(reader) as XMLSponsor;
	}
}


/// <summary>
/// One sponsor's data; minPrestige must be below maxPrestige for the menu's scaling, and rimColor
/// indexes the menu's color table.
/// </summary>
[System.Serializable]
public class Sponsor{
	
	[XmlArrayItem("name")]
	public string name;
	[XmlArrayItem("minPrestige")]
	public float minPrestige;
	[XmlArrayItem("maxPrestige")]
	public float maxPrestige;
	[XmlArrayItem("minPay")]
	public int minPay;
	[XmlArrayItem("maxPay")]
	public int maxPay;
	[XmlArrayItem("minRace")]
	public int minRace;
	[XmlArrayItem("maxRace")]
	public int maxRace;
	[XmlArrayItem("difficulity")]
	public int difficulity;
	[XmlArrayItem("truckBody")]
	public int truckBody;
	[XmlArrayItem("truckPaint")]
	public int truckPaint;
	[XmlArrayItem("rimColor")]
	public int rimColor;
	[XmlArrayItem("pointGoal")]
	public int pointGoal;
	[XmlArrayItem("winGoal")]
	public int winGoal;
	[XmlArrayItem("avgGoal")]
	public float avgGoal;
}
