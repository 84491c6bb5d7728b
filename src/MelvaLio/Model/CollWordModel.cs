/*
 * Reads the material id from the mId key of a server object; when the key is missing, MaterialsId
 * stays 0.
 */
using MelvaLio.Commom;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace MelvaLio.Model
{
    public class CollWordModel
    {
        public CollWordModel(ISFSObject sfsObj)
        {
            if (sfsObj.ContainsKey("mId"))
            {
                MaterialsId = sfsObj.GetInt("mId");
            }
        }

        public int MaterialsId { get; private set; }
    }
}
