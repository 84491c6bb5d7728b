/*
 * Describes one section marker read by XmlSerializer: an id, a map id, a scale factor and an x/y/z
 * position.
 */
using System.Xml.Serialization;

namespace MelvaLio.Game.PVC {
    public class PVCUISection {
        [XmlAttribute("id")]
        public int Id;
        [XmlAttribute("scaleRate")]
        public float ScaleRate;
        [XmlAttribute("mapID")]
        public int MapID;
        [XmlAttribute("pos_x")]
        public float Pos_x;
        [XmlAttribute("pos_y")]
        public float Pos_y;
        [XmlAttribute("pos_z")]
        public float Pos_z;
    }
}
