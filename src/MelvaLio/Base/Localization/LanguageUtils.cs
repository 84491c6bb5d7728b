/*
 * Localization keys numbered from one, each later key one above the previous.
 */
using MelvaLio.Scripts.NetScript.HTTP;
using MelvaLio.Base.Utils;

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
