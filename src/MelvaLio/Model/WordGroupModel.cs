/*
 * Parses a word group from a server object: its serial number, reward text, the required word
 * materials and the reward materials. Both lists start empty and are refilled from their arrays,
 * so a missing key leaves that list empty.
 */
using System.Collections.Generic;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    public class WordGroupModel
    {
        public List <MaterialsItem> WordGroup = new List<MaterialsItem>();
        public List <MaterialsItem> RewardList = new List<MaterialsItem>();

        public WordGroupModel(ISFSObject sfsObj)
        {
            if (sfsObj.ContainsKey("serials"))
            {
                Serials = sfsObj.GetInt("serials");
            }
            if (sfsObj.ContainsKey("rewardtext"))
            {
                RewardText = sfsObj.GetUtfString("rewardtext");
            }
            if (sfsObj.ContainsKey("wordGroup"))
            {
                var  sfsArray = sfsObj.GetSFSArray("wordGroup");
                // The list is emptied before refilling, so repeated entries in the array all
                // appear in order.
                WordGroup.Clear();
                for (int i = 0; i < sfsArray.Size(); i++)
                {
                    int id = sfsArray.GetSFSObject(i).GetInt("mId");
                    // Word entries carry no type from the server, so each is given the fixed type
                    // number 5.
                    int materialsType =  5;
                    int num = sfsArray.GetSFSObject(i).GetInt("num");
                    MaterialsItem model = new MaterialsItem(id, materialsType, num);
                    WordGroup.Add(model);
                }
            }
            if (sfsObj.ContainsKey("mat"))
            {
                var  sfsArray = sfsObj.GetSFSArray("mat");
                RewardList.Clear();
                for (int i = 0; i < sfsArray.Size(); i++)
                {
                    int mId = sfsArray.GetSFSObject(i).GetInt("mId");
                    var materialsType = sfsArray.GetSFSObject(i).GetInt("mType");
                    int num = sfsArray.GetSFSObject(i).GetInt("num");
                    // cLevel becomes the item's Quality.
                    int quality = sfsArray.GetSFSObject(i).GetInt("cLevel");
                    MaterialsItem model = new MaterialsItem(mId, materialsType, num, quality);
                    RewardList.Add(model);
                }
            }
        }
        public int Serials { get; private set; }
        public string RewardText { get; private set; }
    }
}
