// Does Unity's part for the game's first scene "InitGame": makes its objects, adds the game's start components by their
// names with what their prefab fields hold (as a scene file does), points the game's addresses at this machine, answers
// for the game server where the flow needs it, and runs the frame loop, printing how far the flow goes.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up the InitGame scene's objects and components by name through reflection, starts a local
/// web server and registers server command handlers, then runs frames until the flow leaves the
/// scene or hits the frame cap. On each new page it presses that page's button ten frames later, so
/// the run walks through network choice, quick login and server entry on its own.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every lookup of a game type by name (Add, Get, Set, Click, CurrentPage, the server list's
    /// nested UI type) goes through this one assembly; GetType needs the full name, namespace
    /// included, and answers null for a name it lacks.
    /// </summary>
    static readonly Assembly Game = Assembly.Load("Assembly-CSharp");

    public static int Main(string[] args)
    {
        // The first argument caps the frame count, 600 when none is given; a non-numeric argument
        // makes int.Parse throw before anything starts.
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        // The web listener starts first, so UNITY_WWW_HOST is already set (by ServeWww when it was
        // empty) before any game component exists, and the next line prints the value in force.
        HttpListener web = ServeWww();
        Console.WriteLine("Game's http addresses go to " + Environment.GetEnvironmentVariable("UNITY_WWW_HOST"));
        // Command handlers, status sprites and the scene-load log are all in place before
        // MakeInitGameScene adds the game's components.
        AnswerAsServer();
        Engine.SceneLoaded += OnSceneLoaded;
        RegisterSprites();
        MakeInitGameScene();

        // page holds the last page name seen; actAt is the frame to press on it, and -1 never
        // equals a frame, so nothing is pressed until a page opens.
        string page = string.Empty;
        int actAt = -1;
        // The loop ends at the frame cap or as soon as the loaded level is no longer InitGame,
        // that is once the flow has moved to the next scene.
        for (int frame = 0; frame < frames && Application.loadedLevelName == "InitGame"; frame++)
        {
            Engine.RunFrame();
            string now = CurrentPage();
            // Each page change schedules one press ten frames later; e.g. a page opening on frame
            // 40 is pressed on frame 50, but another change on frame 45 moves the press to frame
            // 55, for the newer page.
            if (now != page)
            {
                page = now;
                Console.WriteLine("[frame " + frame + "] page open: " + page);
                actAt = frame + 10;
            }
            if (frame == actAt)
            {
                Act(page);
            }
            Thread.Sleep(1);
        }
        Console.WriteLine("Ended in scene " + Application.loadedLevelName + " on page '" + page + "'");
        // Stopping the listener turns IsListening false, which ends the serving thread's loop.
        web.Stop();
        return 0;
    }

    // The game's http addresses (server list, version files) are served from www/ on this machine.
    static HttpListener ServeWww()
    {
        string root = Path.Combine(AppContext.BaseDirectory, "www");
        // The port follows the process id and stays within 18000 to 18999; e.g. process 4321
        // listens on 18321.
        int port = 18000 + Environment.ProcessId % 1000;
        HttpListener web = new HttpListener();
        web.Prefixes.Add("http://127.0.0.1:" + port + "/");
        web.Start();
        // A UNITY_WWW_HOST set before the run is kept, so the listener still starts but the game's
        // addresses point at that host instead.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WWW_HOST")))
        {
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "127.0.0.1:" + port);
        }
        // IsBackground lets the process exit while this thread still waits for a request.
        new Thread(() =>
        {
            while (web.IsListening)
            {
                HttpListenerContext context;
                try { context = web.GetContext(); } catch (HttpListenerException) { return; }
                // The leading slash is trimmed because Path.Combine drops root when its second
                // part is rooted; e.g. /list.txt maps to www/list.txt.
                string file = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
                // The status is set before any body is written; a missing file answers 404 with an
                // empty body.
                context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                if (File.Exists(file))
                {
                    byte[] bytes = File.ReadAllBytes(file);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return web;
    }

    // The stand-in server answers connection and login itself; these are the game's own commands this run needs.
    static void AnswerAsServer()
    {
        // Each handler replies under its own command name with a reply built on Ok, so success is
        // true in each of them.
        StandInServer.OnExtension("checkVersion", call =>
        {
            ISFSObject reply = Ok();
            reply.PutBool("needUpgrade", false);
            call.Reply("checkVersion", reply);
        });
        StandInServer.OnExtension("playerLogin", call =>
        {
            ISFSObject reply = Ok();
            // This id equals the playerId that PlayerData sends, so login and player data name the
            // same player.
            reply.PutInt("playerUniqueId", 1001);
            call.Reply("playerLogin", reply);
        });
        StandInServer.OnExtension("getServerList", call =>
        {
            ISFSObject reply = Ok();
            reply.PutSFSArray("playerAllInfo", new SFSArray());
            reply.PutSFSArray("notices", new SFSArray());
            call.Reply("getServerList", reply);
        });
        StandInServer.OnExtension("getPlayerData", call => call.Reply("getPlayerData", PlayerData()));
    }

    // A new player's data: the base info and the lists the game reads without asking whether they are there (all empty).
    static ISFSObject PlayerData()
    {
        ISFSObject reply = Ok();
        ISFSObject info = new SFSObject();
        info.PutInt("playerId", 1001);
        info.PutUtfString("nickName", "Player1001");
        info.PutInt("userLevel", 1);
        // The base info goes in as a nested SFSObject under the key PlayeInfo, spelled exactly as
        // here.
        reply.PutSFSObject("PlayeInfo", info);
        string[] lists = { "resource", "weapon", "weaponComLevel", "employ", "defend", "weaponComponent", "weaponfragment",
            "defendComponent", "consume", "record", "preBatteryRe" };
        foreach (string list in lists)
        {
            reply.PutSFSArray(list, new SFSArray());
        }
        return reply;
    }

    /// <summary>
    /// Base of every reply in AnswerAsServer and PlayerData: a new SFSObject with success set to
    /// true.
    /// </summary>
    static ISFSObject Ok()
    {
        ISFSObject reply = new SFSObject();
        reply.PutBool("success", true);
        return reply;
    }

    static void OnSceneLoaded(string level)
    {
        Console.WriteLine("Scene loaded: " + level);
    }

    // What the InitGame scene holds: the canvas with its pages and the loading manager with the network managers.
    static void MakeInitGameScene()
    {
        // The object must be named Canvas, since CurrentPage finds it by that name and reads
        // AllPageManager from it.
        GameObject canvas = new GameObject("Canvas");
        Add(canvas, "AllPageManager");
        Add(canvas, "GameAudioManager");

        // Page builds TestChooseNetwork_Control holding TestChooseNetwork_Page; Act later presses
        // on this control by that object name.
        Page(canvas, "TestChooseNetwork", "TestChooseNetworkPageControl");
        GameObject download = Page(canvas, "Download", "DownloadPageControl");
        // Child creates Slider under the Download_Page that Page already made, and the new Slider
        // goes into the control's field.
        Set(download, "DownloadPageControl", "sliderDownloadProgress", Child(download, "Download_Page/Slider").AddComponent<Slider>());
        Set(download, "DownloadPageControl", "textDownloadProgress", Child(download, "Download_Page/Text").AddComponent<Text>());

        GameObject error = Page(canvas, "ErrorNotice", "ErrorNoticeControl");
        Set(error, "ErrorNoticeControl", "UIErrorDescription", Child(error, "ErrorNotice_Page/Text").AddComponent<Text>());
        Set(error, "ErrorNoticeControl", "FudongTipsPage", Child(error, "FudongTips"));
        Set(error, "ErrorNoticeControl", "FudongTipsText", Child(error, "FudongTips/Text").AddComponent<Text>());

        GameObject login = Page(canvas, "LoginIn", "LoginInPageControl");
        string[] smallPages = { "LoginInWithQuickly", "LoginInWithVisitor", "LoginInWithUserName", "LoginInUserName", "LoginInRegister" };
        // Each small page nests inside LoginIn_Page and its control fills
        // LoginInPageControl.SmallPage_<name>; e.g. LoginInWithQuickly gives
        // LoginInWithQuickly_Control with LoginInWithQuicklyControl in
        // SmallPage_LoginInWithQuickly.
        foreach (string small in smallPages)
        {
            GameObject control = Page(Child(login, "LoginIn_Page"), small, small + "Control");
            Set(login, "LoginInPageControl", "SmallPage_" + small, Get(control, small + "Control"));
        }

        GameObject init = Page(canvas, "Init", "InitPageControl");
        GameObject serverList = Page(canvas, "ServerList", "ServerListPageControl");
        ServerListPrefab(serverList);
        GameObject notice = Page(canvas, "Notice", "NoticePageControl");
        Set(notice, "NoticePageControl", "TextTitle", Child(notice, "Notice_Page/Title").AddComponent<Text>());
        Set(notice, "NoticePageControl", "TextNoticeDescription", Child(notice, "Notice_Page/Description").AddComponent<Text>());
        // These fields point at the server list and notice pages, so both must already be built
        // above for Get to find their controls.
        Set(init, "InitPageControl", "serverListControl", Get(serverList, "ServerListPageControl"));
        Set(init, "InitPageControl", "ServerListPage", Child(serverList, "ServerList_Page"));
        Set(init, "InitPageControl", "TextCurrentServerName", Child(init, "Init_Page/ServerName").AddComponent<Text>());
        Set(init, "InitPageControl", "LoginInObj", Child(init, "Init_Page/LoginIn"));
        Set(init, "InitPageControl", "LoadingTipsObj", Child(init, "Init_Page/LoadingTips"));
        Set(init, "InitPageControl", "NoticePagObj", Child(notice, "Notice_Page"));
        Set(init, "InitPageControl", "NoticePagCon", Get(notice, "NoticePageControl"));

        GameObject loading = new GameObject("LoadingManager(Clone)");
        Add(loading, "GameUpdateManager");
        Add(loading, "LoadingGameManager");
        Set(loading, "LoadingGameManager", "UILoadingStatus", Child(canvas, "LoadingStatus").AddComponent<Text>());
        // This component is named with its namespace, since Assembly.GetType matches full names.
        Add(Child(loading, "NetworkManager/CheckClientVersionManager"), "MelvaLio.Scripts.Init.CheckClientVersionManager");
    }

    // The sprite assets the start pages load (Resources/Sprite/...): the server status icons.
    static void RegisterSprites()
    {
        // Statuses 1 to 4 each get a 16 by 16 sprite, registered under Sprite/Icon_ServerStatus1
        // through Sprite/Icon_ServerStatus4.
        for (int status = 1; status <= 4; status++)
        {
            GameObject icon = new GameObject("Icon_ServerStatus" + status);
            icon.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), Vector2.zero);
            Resources.Register("Sprite/Icon_ServerStatus" + status, icon);
        }
    }

    // The server list page's prefab fields: the group, server and "my servers" lists with their item templates, and the current server.
    static void ServerListPrefab(GameObject control)
    {
        GameObject page = Child(control, "ServerList_Page");
        // List returns the holder Groups; its List child then gets GroupParent, and its GroupItem
        // template gets GroupChild with an empty GraphicsList and a Button.
        GameObject group = List(control, "CreateServerGroup", Child(page, "Groups"), "GroupItem");
        Add(Child(group, "List"), "GroupParent");
        Add(Child(group, "GroupItem"), "GroupChild");
        Set(Child(group, "GroupItem"), "GroupChild", "GraphicsList", new System.Collections.Generic.List<GameObject>());
        Child(group, "GroupItem").AddComponent<Button>();
        // Child finds the ServerItem template List already made, so the Button and the name,
        // status and highlight children land on that template.
        GameObject item = Child(List(control, "CreateServerItem", Child(page, "SmallPage_ServerList"), "ServerItem"), "ServerItem");
        item.AddComponent<Button>();
        Child(item, "Image_Server_Item_HighLight");
        Child(item, "Text_Server_Item_Name").AddComponent<Text>();
        Child(item, "Text_Server_Item_Status").AddComponent<Text>();
        Child(item, "Image_Server_Item_Status").AddComponent<Image>();
        GameObject mine = Child(List(control, "CreateServerPlayer", Child(page, "SmallPage_ServerPlayerList"), "PlayerItem"), "PlayerItem");
        mine.AddComponent<Button>();
        Child(mine, "Text_Player_ServerName").AddComponent<Text>();
        Child(mine, "Image_Player_ServerStatus").AddComponent<Image>();
        Set(control, "ServerListPageControl", "SmallPage_ServerListObj", Child(page, "SmallPage_ServerList"));
        Set(control, "ServerListPageControl", "SmallPage_ServerPlayerListObj", Child(page, "SmallPage_ServerPlayerList"));

        // The nested type is named Outer+Inner as reflection spells it; its fields are filled on
        // one instance, which then goes into uiServerListPageControl.
        Type uiType = Game.GetType("ServerListPageControl+UIServerListPageControl");
        object ui = Activator.CreateInstance(uiType);
        Child(page, "CurrentServer").AddComponent<Button>();
        uiType.GetField("Text_CurrentServerName").SetValue(ui, Child(page, "CurrentServer/Name").AddComponent<Text>());
        uiType.GetField("Text_CurrentServerStatus").SetValue(ui, Child(page, "CurrentServer/Status").AddComponent<Text>());
        uiType.GetField("Image_CurrentServerStatus").SetValue(ui, Child(page, "CurrentServer/StatusImage").AddComponent<Image>());
        uiType.GetField("Text_ServerItemTitleName").SetValue(ui, Child(page, "SmallPage_ServerList/Title").AddComponent<Text>());
        uiType.GetField("Text_UIServerPlayer").SetValue(ui, Child(page, "Tab_ServerPlayer").AddComponent<Text>());
        Set(control, "ServerListPageControl", "uiServerListPageControl", ui);
    }

    // A list maker (UICreateChildren) under HOLDER: its list parent "List" and its inactive item template ITEM; set as FIELD.
    static GameObject List(GameObject control, string field, GameObject holder, string item)
    {
        UICreateChildren maker = holder.AddComponent<UICreateChildren>();
        maker.Parent_List = Child(holder, "List").transform;
        maker.Item = Child(holder, item);
        // The template is deactivated, so it is not itself shown in the list.
        maker.Item.SetActive(false);
        // The field is always set on ServerListPageControl, so control must carry that component.
        Set(control, "ServerListPageControl", field, maker);
        return holder;
    }

    // A page: its control object NAME_Control with the control component, and the page object NAME_Page it opens.
    static GameObject Page(GameObject parent, string name, string control)
    {
        // E.g. name Download gives Download_Control holding Download_Page, which starts inactive
        // and goes into the control's PageObj field.
        GameObject obj = Child(parent, name + "_Control");
        GameObject page = Child(obj, name + "_Page");
        page.SetActive(false);
        Add(obj, control);
        Set(obj, control, "PageObj", page);
        return obj;
    }

    /// <summary>
    /// Walks a slash-separated path one name at a time and creates each name not found, so the same
    /// path always yields the same object; Transform.Find with a plain name searches direct
    /// children only.
    /// </summary>
    static GameObject Child(GameObject parent, string path)
    {
        GameObject obj = parent;
        foreach (string name in path.Split('/'))
        {
            Transform found = obj.transform.Find(name);
            if (found == null)
            {
                found = new GameObject(name).transform;
                found.SetParent(obj.transform);
            }
            obj = found.gameObject;
        }
        return obj;
    }

    static void Add(GameObject obj, string component)
    {
        // When the assembly has no type of that name, prints a note and adds nothing; Get then
        // answers null and Set does nothing for that name.
        Type type = Game.GetType(component);
        if (type == null)
        {
            Console.WriteLine("  (not in the build yet: " + component + ", on " + obj.name + ")");
            return;
        }
        obj.AddComponent(type);
    }

    static Component Get(GameObject obj, string component)
    {
        Type type = Game.GetType(component);
        return type == null ? null : obj.GetComponent(type);
    }

    static void Set(GameObject obj, string component, string field, object value)
    {
        Type type = Game.GetType(component);
        if (type != null)
        {
            // GetField with only a name finds public fields, so each field named here must be
            // public on the component.
            type.GetField(field).SetValue(obj.GetComponent(type), value);
        }
    }

    static string CurrentPage()
    {
        // Answers an empty string when the canvas, the AllPageManager type or its component is
        // absent, and otherwise the manager's currentPageName.
        Type type = Game.GetType("AllPageManager");
        GameObject canvas = GameObject.Find("Canvas");
        Component manager = canvas != null && type != null ? canvas.GetComponent(type) : null;
        return manager != null ? (string)type.GetField("currentPageName").GetValue(manager) : string.Empty;
    }

    // What the player presses on each page: the network choice, a quick (guest) login, then entering the chosen server.
    static void Act(string page)
    {
        // The names compared are the _Page objects that Page built; any other page gets no press.
        if (page == "TestChooseNetwork_Page")
        {
            Click("TestChooseNetwork_Control", "TestChooseNetworkPageControl", "Onclick_NetworkModeconfirm");
        }
        else if (page == "LoginIn_Page")
        {
            Click("LoginInWithQuickly_Control", "LoginInWithQuicklyControl", "Onclick_QuicklyLoginIn");
        }
        else if (page == "Init_Page")
        {
            Click("Init_Control", "InitPageControl", "OnClick_SelectServerOver");
        }
    }

    static void Click(string objectName, string component, string method)
    {
        Console.WriteLine("  press " + component + "." + method);
        Type type = Game.GetType(component);
        GameObject obj = GameObject.Find(objectName);
        // The method is looked up among public methods by name and invoked with no arguments on
        // the named object's component.
        type.GetMethod(method).Invoke(obj.GetComponent(type), null);
    }
}
