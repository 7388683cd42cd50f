/*
 * Loads the sponsor list from XML: a sponsors root holding a container of sponsor entries with the
 * fields of Sponsor. A Sponsors.xml under the persistent data path takes precedence over the
 * bundled Career/Sponsors resource. SponsorMenu turns each entry's min and max values into a
 * concrete offer scaled by career prestige.
 */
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
	
	public static XMLSponsor Load()
	{
		var serializer = new XmlSerializer(typeof(XMLSponsor));
		StringReader stream = null;
		
		if (File.Exists(Application.persistentDataPath + "/Sponsors.xml"))
		{
			StreamReader txtStream = File.OpenText(Application.persistentDataPath + "/Sponsors.xml");
			stream = new StringReader(txtStream.ReadToEnd());	
			txtStream.Close();
		}
		else
		{
			TextAsset xml = (TextAsset)Resources.Load("Career/Sponsors");
			stream = new StringReader(xml.text);
		}
		
		XmlTextReader reader = new XmlTextReader(stream);
		// A null resolver keeps external references in the XML from being loaded.
		reader.XmlResolver = null;
		
		return serializer.Deserialize(reader) as XMLSponsor;
	}
}


[System.Serializable]
public class Sponsor{
	
	public string name;
	public float minPrestige;
	public float maxPrestige;
	public int minPay;
	public int maxPay;
	public int minRace;
	public int maxRace;
	public int difficulity;
	public int truckBody;
	public int truckPaint;
	public int rimColor;
	public int pointGoal;
	public int winGoal;
	public float avgGoal;
}
