// The monster tips of the levels (level, ic, isBoss, tips), shown when a boss or a new monster appears.
using System.Collections.Generic;
using MelvaLio.Base.Utils;

public class MonsterTipsBll : Singleton<MonsterTipsBll>
{
    public List<Parameters> MonsterTips = new List<Parameters>();
}
