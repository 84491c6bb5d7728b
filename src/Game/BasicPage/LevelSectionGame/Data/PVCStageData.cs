/*
 * Sorts level entries into four play-mode lists for XmlSerializer, each read from its own wrapper
 * element whose children are named Level.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class PVCStageData {
    [XmlArray("NormalPlayMode")]
    [XmlArrayItem("Level")]
    public List<PVCSectionData> NormalPlay = new List<PVCSectionData>();
    [XmlArray("PropPlayMode")]
    [XmlArrayItem("Level")]
    public List<PVCSectionData> PropPlay = new List<PVCSectionData>();
    [XmlArray("EvilRoseplayMode")]
    [XmlArrayItem("Level")]
    public List<PVCSectionData> EvilRosePlay = new List<PVCSectionData>();
    [XmlArray("ZombiePlayLevel")]
    [XmlArrayItem("Level")]
    public List<PVCSectionData> ZombiePlay = new List<PVCSectionData>();
}
