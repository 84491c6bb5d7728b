using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;

public class GameUpdateManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this object. It is set true only after a successful parse and is
    /// never cleared in this class, so a later failed download leaves it true from the earlier
    /// success.
    /// </summary>
    public static bool IsUpdateOver = false;
    private static GameUpdateManager instance = null;

    public static GameUpdateManager Instance
    {
        get { return instance; }
    }
    WWW www;
    void Start()
    {
        instance = this;
        GameAnalytics.Start();
        DontDestroyOnLoad(this.gameObject);
    }
    /// <summary>
    /// Starts the coroutine by name. Instance is null before Start has run, so callers must wait
    /// for it.
    /// </summary>
    public void DownServerList()
    {
        StartCoroutine("InitData");
    }

    /// <summary>
    /// This default is kept when the outside-network flag is set on a platform not listed below.
    /// Each branch overwrites the field, so a later call starts from the last URL chosen.
    /// </summary>
    string url = @"file:///E:/serverlist.xml";
    public List<ServerListModel> AllServerList;
    private IEnumerator InitData()
    {
        // With the outside-network flag set, each listed platform gets its own list URL; otherwise
        // a single public list is used.
        if (DataControlCenter.Instance.getUserOutSideNet()==true)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                url = "https://cdn.gamehost.example/game/android/serverlist.xml";
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                url = "https://cdn.gamehost.example/game/ios/serverlisttest.xml";
            }
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                url = "https://cdn.gamehost.example/game/android/serverlisttest.xml";
            }
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                url = "https://cdn.gamehost.example/game/ios/serverlisttest.xml";
            }
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                url = "https://cdn.gamehost.example/game/ios/serverlisttest.xml";
            }
        }
        else
        {
            url = "https://www.gamesite.example/pub/serverlist.xml";
        }
        www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the download ends, whether it succeeds or
        // fails.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            // On failure nothing is parsed, the old server list stays in place and IsUpdateOver
            // keeps its previous value.
            ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.High_Error, "服务器列表更新失败，错误代码 ：" + www.error);
        }
        else
        {
            string textstr = www.text;
            XmlDocument XmlDoc = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while the text loads.
            XmlDoc.XmlResolver = null;
            XmlDoc.LoadXml(textstr);
            // The root must be RECORDS, or ActionsRoot is null. Each child is one server, and each
            // of that child's nodes must be an element, because the cast fails on text or comment
            // nodes.
            XmlNode ActionsRoot = XmlDoc.SelectSingleNode("RECORDS");
            AllServerList = new List<ServerListModel>();
            foreach (XmlNode actionschild in ActionsRoot.ChildNodes)
            {
                ServerListModel server = new ServerListModel();
                foreach (XmlNode tempnode in actionschild.ChildNodes)
                {
                    XmlElement tempele = (XmlElement)tempnode;
                    // Fields are matched by element name: unknown names are ignored, and absent
                    // ones keep ServerListModel's defaults. Numeric fields use int.Parse, so a
                    // non-integer value throws and ends the coroutine before the list is stored.
                    // Status and tag are cast from their integers to the enums.
                    switch (tempele.Name)
                    {
                        case "serverId":
                            server.ServerId = int.Parse(tempele.InnerText);
                            break;
                        case "serverName":
                            server.ServerName = tempele.InnerText;
                            break;
                        case "serverIP":
                            server.ServerIP = tempele.InnerText;
                            break;
                        case "serverPort":
                            server.ServerPort = int.Parse(tempele.InnerText);
                            break;
                        case "loginZoneName":
                            server.LoginZoneName = tempele.InnerText;
                            break;
                        case "gameZoneName":
                            server.GameZoneName = tempele.InnerText;
                            break;
                        case "pvpIP":
                            server.PVPIP = tempele.InnerText;
                            break;
                        case "pvpPort":
                            server.PVPPort = int.Parse(tempele.InnerText);
                            break;
                        case "pvpZoneName":
                            server.PVPZoneName = tempele.InnerText;
                            break;
                        case "gveIP":
                            server.GVEIP = tempele.InnerText;
                            break;
                        case "gvePort":
                            server.GVEPort = int.Parse(tempele.InnerText);
                            break;
                        case "gveZoneName":
                            server.GVEZoneName = tempele.InnerText;
                            break;
                        case "daIP":
                            server.DaIP = tempele.InnerText;
                            break;
                        case "daPort":
                            server.DaPort = int.Parse(tempele.InnerText);
                            break;
                        case "daZoneName":
                            server.DaZoneName = tempele.InnerText;
                            break;
                        case "status":
                            server.Status = (ServerStatusEnum)(int.Parse(tempele.InnerText));
                            break;
                        case "tag":
                            server.Tag = (ServerTagEnum)(int.Parse(tempele.InnerText));
                            break;
                        case "resourcesURL":
                            server.ResourcesURL = tempele.InnerText;
                            break;
                        default:
                            break;
                    }
                }
                AllServerList.Add(server);
            }
            // The old list is cleared and replaced by the newly built one, and only then is the
            // flag raised.
            DataControlCenter.Instance.ServerList.CleanData();
            DataControlCenter.Instance.ServerList.ServerList = AllServerList;
            IsUpdateOver = true;
        }
       
    }
}
