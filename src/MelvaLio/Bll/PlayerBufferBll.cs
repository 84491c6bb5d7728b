// The section blessing (buffer) the player carries into the next PVE section: bought before it, used up after it.
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家携带的关卡祝福
    /// </summary>
    public class PlayerBufferBll
    {
        /// <summary>
        /// Filled on first use from SectionBufferDal's table, one model per row, and then kept for
        /// the rest of the process. Rows that share an Id are the different props that one blessing
        /// can roll.
        /// </summary>
        private static List<SectionBufferPropModel> bufferPropList;

        /// <summary>
        /// The one blessing being carried. Null means none, both after UseBuffer and when
        /// CarryBuffer finds no matching row.
        /// </summary>
        private static SectionBufferPropModel carryBuffer;

        private static System.Random random = new System.Random();

        public static void InitData(ISFSArray arr)
        {
            // The reset comes first so that an empty array leaves nothing carried. Each
            // CarryBuffer call overwrites the last one, so the final entry in the array wins.
            carryBuffer = null;
            for (int i = 0; i < arr.Size(); i++)
            {
                ISFSObject buffer = arr.GetSFSObject(i);
                // pIdList arrives as a string and goes through int.Parse, so it must hold a single
                // integer or the call throws.
                CarryBuffer(buffer.GetInt("bufferId"), int.Parse(buffer.GetUtfString("pIdList")));
            }
        }

        private static List<SectionBufferPropModel> GetBufferPropList()
        {
            if (bufferPropList == null)
            {
                bufferPropList = new List<SectionBufferPropModel>();
                foreach (DataRow row in SectionBufferDal.GetPropData().Rows)
                {
                    bufferPropList.Add(new SectionBufferPropModel(row));
                }
            }
            return bufferPropList;
        }

        /// <summary>
        /// 随机取该祝福的一个属性，没有时为0
        /// </summary>
        public static int GetRandomBufferProp(int bufferId)
        {
            List<SectionBufferPropModel> props = GetBufferPropList().FindAll(model => model.Id == bufferId);
            if (props.Count == 0)
            {
                return 0;
            }
            // random.Next(n) returns 0..n-1, so each matching row is equally likely. For example,
            // three rows for one id give each prop a one-in-three chance.
            return props[random.Next(props.Count)].PropId;
        }

        public static void CarryBuffer(int bufferId, int propId)
        {
            // Both the id and the prop must match one row. If none matches, Find returns null and
            // any blessing already carried is dropped.
            carryBuffer = GetBufferPropList().Find(model => model.Id == bufferId && model.PropId == propId);
        }

        public static SectionBufferPropModel GetCarryBuffer()
        {
            return carryBuffer;
        }

        public static void UseBuffer()
        {
            carryBuffer = null;
        }
    }
}
