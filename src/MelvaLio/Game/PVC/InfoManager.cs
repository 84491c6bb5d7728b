/*
 * Holds the PVC UI sections read from XML and offers them as a dictionary keyed by Id, built
 * lazily on first access.
 */
namespace MelvaLio.Game.PVC
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using MelvaLio.Commom;

    [XmlType("pvcinfomanager")]
    public class PVCInfoManager
    {

        [XmlArray("pvcuisection")]
        [XmlArrayItem("item")]
        public List<PVCUISection> PVCUISectionList;

        [XmlIgnore]
        private Dictionary<int, PVCUISection> pvcSectionMap;

        [XmlIgnore]
        public Dictionary<int, PVCUISection> PVCUISectionMap
        {
            get
            {
                // Built once, so later changes to PVCUISectionList are not reflected. A null list
                // makes the foreach throw NullReferenceException.
                if (null == pvcSectionMap)
                {
                    pvcSectionMap = new Dictionary<int, PVCUISection>();
                    foreach (var kp in PVCUISectionList)
                    {
                        // With duplicate Ids, the first entry in list order is kept and later ones
                        // are skipped.
                        if (!pvcSectionMap.ContainsKey(kp.Id))
                        {
                            pvcSectionMap.Add(kp.Id, kp);
                        }
                    }

                }
                return pvcSectionMap;
            }
        }
    }
}
