// The game's side of the channel sign-in SDK: what the SDK's login told (account, platform, device) and whether it logged out.
namespace MelvaLio.Base.Utils
{
    /// <summary>
    /// Instance() creates the one shared object on its first call; the login info, user info and
    /// logout flag live on that object.
    /// </summary>
    public class NorlaroSDKManager
    {
        public class SDKLoginInfo
        {
            public string Mark = string.Empty;
            public string Platform = string.Empty;
            public string Token = string.Empty;
            public string Cid = string.Empty;
            public string Guid = string.Empty;
            public string MachineCode = string.Empty;
            public string Test = string.Empty;
            public string payAddress = string.Empty;
        }

        public class SDKUserInfo
        {
            public string uid = string.Empty;
            public string platform = string.Empty;
        }

        private static NorlaroSDKManager instance;

        public SDKLoginInfo LoginInfo = new SDKLoginInfo();
        public SDKUserInfo UserInfo = new SDKUserInfo();
        public bool Logout;
        public string sdkText = string.Empty;

        public static NorlaroSDKManager Instance()
        {
            if (instance == null)
            {
                instance = new NorlaroSDKManager();
            }
            return instance;
        }

        // The SDK answers "Key=value&Key=value..."
        public string[] InitSDKinfo(string info)
        {
            // Entries are neither trimmed nor decoded, and an empty string gives one empty entry.
            return info.Split('&');
        }

        /// <summary>
        /// Returns the text after the first matching key and its equals sign. A missing key and a
        /// key with an empty value both give an empty string.
        /// </summary>
        public string ReturnValue(string[] info, string key)
        {
            foreach (string entry in info)
            {
                // The equals sign is part of the match, so the key Token does not match TokenId=5.
                // When a key appears twice, the first entry wins, and a value may itself contain
                // an equals sign.
                if (entry.StartsWith(key + "="))
                {
                    return entry.Substring(key.Length + 1);
                }
            }
            return string.Empty;
        }
    }
}
