using System.Xml.Serialization;

/// <summary>
/// One season event; loads via XmlSeason, which lists these as Race elements.
/// </summary>
[System.Serializable]
public class Race {
	
	[XmlArrayItem("raceName")]
	public string raceName;
	[XmlArrayItem("pay")]
	public int pay;
	[XmlArrayItem("type")]
	public string type;
	[XmlArrayItem("trackNumber")]
	public int trackNumber;
	[XmlArrayItem("prestige")]
	public int prestige;
	[XmlArrayItem("entryFee")]
	public int entryFee;
}
