/*
 * Provides one identifier string for the device through a lazily created singleton. The
 * constructor picks the source by platform: on iOS a native plugin stores the id and loads it
 * back, on Windows a new random code is drawn, and elsewhere Unity's deviceUniqueIdentifier is
 * used. SetIdentifier replaces the value in memory only.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using MelvaLio.Base.Utils;


namespace MelvaLio.Commom
{
    public class DeviceIdentifierManage
    {

    /// <summary>
    /// Bound to native code linked into the iOS player ("__Internal"); only the IPhonePlayer branch
    /// calls these.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void SaveUserInfo(string userName, string password);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern string LoadUserId();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern string LoadUserPassword();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern string DeleteUseInfo();

        private string identifier;
        private static DeviceIdentifierManage instance;

        private DeviceIdentifierManage()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                identifier = LoadUserId();

                if (identifier == null)
                {
                    // With no stored id, a GUID of 32 hex digits without dashes is created and
                    // saved with the text NULL in the password slot, so later launches load it
                    // back.
                    identifier = Guid.NewGuid().ToString("N"); //生成uuid
                    SaveUserInfo(identifier, "NULL");
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                identifier = SystemInfo.deviceUniqueIdentifier;
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // Eight random digits and letters from DeviceUtils, drawn fresh each time an
                // instance is built.
                identifier = DeviceUtils.GenerateCheckCode(8);
            }
            else
            {
                identifier = SystemInfo.deviceUniqueIdentifier;
            }
        }

        private static object lockObject = new object();

        public static DeviceIdentifierManage Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        instance = new DeviceIdentifierManage();
                    }
                }
                return instance;
            }
        }

        public string GetIdentifier()
        {
            return identifier; 
        }

        public void SetIdentifier(string identifier)
        {
            this.identifier = identifier;
        }
    }
}
