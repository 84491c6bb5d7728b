using MelvaLio.Scripts.NetScript.HTTP;
using MelvaLio.Scripts.Scripts.Model.Entitys;
using MelvaLio.Scripts.Scripts.Model.Entitys.Item;
using MelvaLio.Scripts.Scripts.Utils;
using MelvaLio.Scripts.Utils;
using MelvaLio.Base.Utils;
using MelvaLio.Game.Session;

namespace MelvaLio.Base.Localization
{
    internal enum LocKey
    {
        THIS_IS_A_TEST = 1,
        HELLO_WORLD,
        ERROR,
        ERROR_WEAPON_NOMONEY,
    }
}
