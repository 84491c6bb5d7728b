// One good a treasure box gave at random, as the server's draw reply sends it.
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    public class LuckDrawRandomMatModel
    {
        /// <summary>
        /// The enum cast is unchecked, so an unknown mType stays a raw number. ColorLevel is kept
        /// as a plain int, not as a quality enum.
        /// </summary>
        public LuckDrawRandomMatModel(ISFSObject sfsObj)
        {
            MaterialType = (MaterialsTypeEnum)sfsObj.GetInt("mType");
            MaterialId = sfsObj.GetInt("mId");
            MaterialNum = sfsObj.GetInt("num");
            ColorLevel = sfsObj.GetInt("colorLevel");
        }

        //物品的类型
        public MaterialsTypeEnum MaterialType { get; private set; }
        //物品的ID
        public int MaterialId { get; private set; }
        //物品的数量
        public int MaterialNum { get; private set; }
        //枪械品质
        public int ColorLevel { get; private set; }
    }
}
