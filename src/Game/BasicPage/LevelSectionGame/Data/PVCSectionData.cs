/*
 * Holds one level entry for XmlSerializer, each public field filled from a same-named attribute of
 * the element.
 */
using System.Xml.Serialization;

public class PVCSectionData {
    [XmlAttribute("levelid")]
    public int levelid;
    [XmlAttribute("chapter")]
    public int Chapter;
    [XmlAttribute("section")]
    public int Section;
    [XmlAttribute("isGift")]
    public int isGift;
    [XmlAttribute("hardLevel")]
    public int HardLevel;
    /// <summary>
    /// Parsed as a float, so fractional values are accepted.
    /// </summary>
    [XmlAttribute("sorceRate")]
    public float SorceRate;
}
