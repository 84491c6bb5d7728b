/*
 * Holds the public static key string INIT_FROM_SERVER, set to "server".
 */
namespace MelvaLio.Game.DataAnalytics
{
    public class DataKey
    {
        public DataKey() { }
        public static string INIT_FROM_SERVER = "server";
    }
}
