/*
 * Reads and writes a season schedule as XML: a SeasonList root with a Races list of Race entries.
 * Load prefers a file named after the season in the Schedules folder under the persistent data
 * path and falls back to the bundled Career/Schedules resource, so a saved schedule overrides the
 * shipped one.
 */
using System.IO;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[System.Serializable]
[XmlRoot("SeasonList")]
public class XmlSeason {
	
	[XmlArray("Races")]
	[XmlArrayItem("Race")]
	public List<Race> Races;
	
	public XmlSeason()
	{
		Races = new List<Race>();
	}
	
	public static XmlSeason Load(string seasonName)
	{
		var serializer = new XmlSerializer(typeof(XmlSeason));
		StringReader stream = null;
		
		if(File.Exists(Application.persistentDataPath + "/Schedules/" + seasonName + ".xml"))
		{
			StreamReader txtStream = File.OpenText(Application.persistentDataPath + "/Schedules/" + seasonName + ".xml");
			stream = new StringReader(txtStream.ReadToEnd());
			txtStream.Close();
		}
		else
		{
			TextAsset xml = (TextAsset)Resources.Load("Career/Schedules/" + seasonName);
			stream = new StringReader(xml.text);	
		}
		
		XmlTextReader reader = new XmlTextReader(stream);
		// A null resolver stops the reader from fetching external DTDs or entities while parsing.
		reader.XmlResolver = null;
		
		return serializer.Deserialize(reader) as XmlSeason;
	}
	
	public static void Save(XmlSeason season, string path)
	{
		var serializer = new XmlSerializer(typeof(XmlSeason));
		// FileMode.Create replaces any existing file at the path.
		var stream = new FileStream(path, FileMode.Create);
		
		serializer.Serialize(stream, season);
		stream.Close();
	}
	
	public static string[] GetTrackConfig(string trackName)
	{
		TextAsset config = (TextAsset)Resources.Load("TrackConfig/" + trackName);
		StringReader reader = new StringReader(config.text);	
		string name = reader.ReadLine();
		reader.Close();
		
		// Only the first line of the track config is read, split on commas.
		return name.Split(',');
	}
}
