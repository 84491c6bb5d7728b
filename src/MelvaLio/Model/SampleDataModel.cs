/*
 * Sample data model built from a SmartFox object through BaseDataModel; its contrast table pairs
 * each of its three fields with a short key name.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using UnityEngine;
using System.Xml.Serialization;

namespace MelvaLio.Model
{
    public class SampleDataModel : BaseDataModel
    {
        public int key1;
        public double key2 = 2.3;
        public string key3 = "hello";

        public SampleDataModel(ISFSObject sfsObj)
            : base(sfsObj)
        {
        }

        public override void InitContrastTable()
        {
            base.InitContrastTable();

            // Each registration pairs a field name with the short key used for it.
            Register("key1", "k1");
            Register("key2", "k2");
            Register("key3", "k3");
        }

        public void Print()
        {
        }

    }
}
