using System.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// AI预制体的挂点路径配置
    /// </summary>
    public class AIScriptConfigModel
    {
        public AIScriptConfigModel(DataRow row)
        {
            Id = int.Parse(row["id"].ToString());
            FirstWeapon = ReadPath(row, "firstWeapon");
            SecondWeapon = ReadPath(row, "secondWeapon");
            LHand = ReadPath(row, "lHand");
            RHand = ReadPath(row, "rHand");
            Particle = ReadPath(row, "particle");
            GunPos = ReadPath(row, "gunPos");
            Sample_ParSpark = ReadPath(row, "sampleParSpark");
            ObjHead = ReadPath(row, "objHead");
        }

        //空的路径为null(调用方据此跳过)
        private static string ReadPath(DataRow row, string column)
        {
            if (row[column] != null && row[column].ToString() != string.Empty)
            {
                return row[column].ToString().Trim();
            }
            return null;
        }

        public int Id { get; private set; }
        public string FirstWeapon { get; private set; }
        public string SecondWeapon { get; private set; }
        public string LHand { get; private set; }
        public string RHand { get; private set; }
        public string Particle { get; private set; }
        public string GunPos { get; private set; }
        public string Sample_ParSpark { get; private set; }
        public string ObjHead { get; private set; }
    }
}
