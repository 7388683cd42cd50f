/*
 * One scheduled race, serialized as a Race element in XmlSeason's list.
 */
using System.Xml.Serialization;

[System.Serializable]
public class Race {
	
	public string raceName;
	public int pay;
	public string type;
	public int trackNumber;
	public int prestige;
	public int entryFee;
}
