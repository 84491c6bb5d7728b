// The PVE level AI config: bunkers, path points, environment, monster waves, monster behaviours and monster properties
using System.Collections.Generic;
using System.Text.Json;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    /// <summary>
    /// Initialize loads six tables through AISimpleDataConfigDal. It rewrites some columns in place
    /// so readers get typed values: integer flags become bools, JSON point columns become lists,
    /// and roleId is stored as a long.
    /// </summary>
    public class AISimpleDataConfigBll : Singleton<AISimpleDataConfigBll>
    {
        public List<Parameters> BlindageConfig = new List<Parameters>();
        public List<Parameters> PathPointConfig = new List<Parameters>();
        public List<Parameters> EnvironmentConfig = new List<Parameters>();
        public List<Parameters> MonsterConfig = new List<Parameters>();
        public List<Parameters> MonsterBehaviour = new List<Parameters>();
        /// <summary>
        /// This table is private and is read only through GetMonsterDefineData.
        /// </summary>
        private List<Parameters> monsterDefine = new List<Parameters>();

        protected override void Initialize()
        {
            BlindageConfig = AISimpleDataConfigDal.GetData("select * from aiblindageconfig");
            foreach (Parameters p in BlindageConfig)
            {
                // Each flag becomes true only when its value equals 1; any other value, 2
                // included, becomes false.
                ToBool(p, "isBroken", "isBomb", "isPortal", "isChangeBlood");
            }
            //路径点: [x,y,z,...] 数组
            PathPointConfig = AISimpleDataConfigDal.GetData("select * from aipathpointconfig");
            foreach (Parameters p in PathPointConfig)
            {
                // The JSON string under point is replaced by a List<double> under the same key, so
                // [1,0,2.5] becomes three doubles.
                p.PutClass("point", JsonSerializer.Deserialize<List<double>>(p.GetUtfString("point")));
            }
            EnvironmentConfig = AISimpleDataConfigDal.GetData("select * from aienvironmentconfig");
            foreach (Parameters p in EnvironmentConfig)
            {
                ToBool(p, "isFog");
            }
            //怪物每个路径点上的行为: ["...", ...] 数组
            MonsterConfig = AISimpleDataConfigDal.GetData("select * from aimonsterconfig");
            foreach (Parameters p in MonsterConfig)
            {
                // The point column here holds strings, one behaviour for each path point, so it
                // becomes a List<string>.
                p.PutClass("point", JsonSerializer.Deserialize<List<string>>(p.GetUtfString("point")));
            }
            MonsterBehaviour = AISimpleDataConfigDal.GetData("select * from aimonsterbehaviour");
            foreach (Parameters p in MonsterBehaviour)
            {
                // roleId is read as an int and written back as a long under the same key.
                p.PutLong("roleId", p.GetInt("roleId"));
            }
            monsterDefine = AISimpleDataConfigDal.GetData("select * from aimonsterdefine");
        }

        public Parameters GetMonsterDefineData(int id)
        {
            // Returns the first row with the id, or null when no row has it.
            return monsterDefine.Find(p => p.GetInt("id") == id);
        }

        private static void ToBool(Parameters p, params string[] keys)
        {
            foreach (string key in keys)
            {
                p.PutBool(key, p.GetInt(key) == 1);
            }
        }
    }
}
