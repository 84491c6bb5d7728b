/*
 * Connects the game to a native Android channel SDK. Requests such as init, login, logout, user
 * info, push, pay and exit are packed into string dictionaries and passed to map. map copies them
 * into a Java HashMap and calls a static method of that name on the current Unity activity. The
 * *_Android methods take short string result codes, update shared state and then raise named
 * events (OnInit, OnLogin, OnLogout, OnPay, OnExit) through ProcessHandler to handlers added with
 * RegisterHandler. Purchase details are kept in fields between Pay and Pay_Android, and the static
 * IsInit flag lets later Init calls skip native initialisation.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.Scripts;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript.Connection;
using System;


public class ChannelSDK : MelvaLio.Commom.MonoSingleton<ChannelSDK>
    {
        /// <summary>
        /// Init compares this with "true": only that value sets the test flag on the login info,
        /// and the value is sent unchanged as the Debug entry.
        /// </summary>
        static public string test = "false";
        public delegate void RecordPay(string productName, int price, int number);
        /// <summary>
        /// Set by Pay and invoked by Pay_Android on code "1"; name, amount and DiamondNum act as
        /// its guard and are reset after use, so a repeated "1" does not record the purchase again
        /// until the next Pay.
        /// </summary>
        RecordPay pay;
        int DiamondNum ;

        /// <summary>
        /// Readable text for the last SDK result; only Init_Android copies it into sdkText.
        /// </summary>
        string android_info = string.Empty;
        /// <summary>
        /// Shared empty dictionary for requests without parameters, so map sends an empty HashMap.
        /// </summary>
        Dictionary<string, string> map_null = new Dictionary<string, string>();
        /// <summary>
        /// Static, so it is shared by every instance; it is set only when Init_Android receives "1"
        /// and is never cleared here.
        /// </summary>
        static bool IsInit ;
        public string platform = string.Empty;
        
        string amount = string.Empty;
        string name = string.Empty;

        /// <summary>
        /// Maps an event name to a multicast delegate; RegisterHandler combines handlers, so
        /// registering the same handler twice makes it run twice.
        /// </summary>
        Dictionary<string, MelvaLio.Base.Utils.CallbackHandlerDelegate> handlerHolder = new Dictionary<string, CallbackHandlerDelegate>();

        /// <summary>
        /// 清空所有的Command处理函数
        /// </summary>
        public void ClearHandler()
        {
        }

        /// <summary>
        /// 注册某条command的处理函数
        /// </summary>
        /// <param name="command"></param>
        /// <param name="handler"></param>
        public void RegisterHandler(string command, MelvaLio.Base.Utils.CallbackHandlerDelegate handler)
        {
            if (this.handlerHolder.ContainsKey(command))
            {
                // Combining keeps earlier subscribers, and the delegates run in the order they
                // were added.
                this.handlerHolder[command] += handler;
            }
            else
            {
                this.handlerHolder[command] = handler;
            }
        }

        /// <summary>
        /// 解除注册某条command的处理函数
        /// </summary>
        /// <param name="command"></param>
        /// <param name="handler"></param>
        public void UnregisterHandler(string command, MelvaLio.Base.Utils.CallbackHandlerDelegate handler)
        {
            if (this.handlerHolder.ContainsKey(command))
            {
                if (handlerHolder[command].GetInvocationList().Length == 1)
                {
                    handlerHolder[command] -= handler;
                    handlerHolder[command] = null;
                    handlerHolder.Remove(command);
                }
                else
                {
                    handlerHolder[command] -= handler;
                }
            }
        }

        /// <summary>
        /// 客户端调用
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameter"></param>
        public void ProcessHandler(string command, object parameter)
        {
            // An event with no subscriber is dropped silently; handlers run synchronously, and the
            // parameter type depends on the event: bool for OnInit, int for OnLogout, string for
            // OnLogin, OnPay and OnExit.
            if (this.handlerHolder.ContainsKey(command))
            {
                this.handlerHolder[command](parameter);
            }
        }

        public void Init()
        {
            Unity_GeTui();

            // Settings for Unity_Init: display, orientation and login mode flags, the debug flag,
            // the game name, and "ChannelSDK" as the GameObject entry.
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("Switching_Account", "true");//切换账户时，是否显示关于账号（可以切换，登出）的验证界面
            map.Add("Orientation", "true");//横竖屏   true表示横屏，false为竖屏
            map.Add("LoginType", "true");//登录时，false表示用户自己填写密码登录；true表示用户不输入密码登录
            if (test.Equals("true"))
                NorlaroSDKManager.Instance().LoginInfo.Test = "true";
            map.Add("Debug", test);// 是否测试环境，true代表为测试环境
            map.Add("Game_Name", "反恐枪战");//游戏名字
            map.Add("GameObject", "ChannelSDK");//调用此脚本的游戏对象(类名)

            
            // After an earlier Init has succeeded, the native call is skipped and subscribers get
            // OnInit with true at once; until then every call sends Unity_Init again.
            if (!IsInit)
            {
                this.map("Unity_Init", map);
                Debug.Log("渠道SDK开始初始化...");
            }
            else
                ProcessHandler("OnInit", true);
        }

        /// <summary>
        /// 个推使用
        /// </summary>
        public void Unity_GeTui()
        {
        }

        void Update()
        {
            // Pressing either key in a frame sends Unity_Exit with no parameters.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
            {
                this.map("Unity_Exit", map_null);
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        public void Login()
        {
            this.map("Unity_Login", map_null);
        }

        /// <summary>
        /// 注销登出
        /// </summary>
        public void Logout()
        {
            //得到SDK_Android  调用登出方法
            this.map("Unity_Logout", map_null);
        }

        /// <summary>
        /// 提交用户信息
        /// </summary>
        public void CommitUserInfo()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            // A server id of 5 gives Area_Name "5区", while Area_id and Area_id_int both get "5".
            map.Add("Area_Name", NetResponseHandler.GetPlayerLoginServerId + "区");//玩家所在区服名字，如:512区
            map.Add("Area_id", NetResponseHandler.GetPlayerLoginServerId.ToString());//玩家所在区服ID
            map.Add("RoleID", Singleton<PlayerData>.Instance.BaseData.PlayerId.ToString());//玩家在游戏里的角色ID
            map.Add("RoleName", Singleton<PlayerData>.Instance.BaseData.NickName);//玩家在游戏里的角色名

            map.Add("Grade", Singleton<PlayerData>.Instance.BaseData.UserLevel.ToString());//玩家等级
            map.Add("Balance", Singleton<PlayerData>.Instance.HardMoney.ToString());//玩家余额
            // A LegionID of 0 sends an empty string; 12 sends "公会ID12".
            map.Add("Party_Name", (Singleton<PlayerData>.Instance.BaseData.LegionID == 0) ? string.Empty : ("公会ID" + Singleton<PlayerData>.Instance.BaseData.LegionID).ToString());//行会名称
            map.Add("Vip", Singleton<PlayerData>.Instance.BaseData.UserVIPLevel.ToString());//玩家vip
            map.Add("Area_id_int", NetResponseHandler.GetPlayerLoginServerId.ToString());//区服ID int类型

            this.map("Unity_Game_Info", map);
        }

        /// <summary>
        /// 添加推送
        /// </summary>
        public void Send_Push(int type,int hour,int minute,int second,string text)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            // Numbers are turned into strings by concatenation, so hour 8 is sent as "8".
            map.Add("Hour",hour+"");
            map.Add("Minute",minute+"");
            map.Add("Second", second + "");
            map.Add("Type", type + "");
            map.Add("Text",text);
            this.map("Unity_Push",map);
        }

        /// <summary>
        /// 关闭推送
        /// </summary>
        public void Push_Close(int type)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("Type", type + "");
            this.map("Unity_Push_Close", map);
        }

        /// <summary>
        /// 传Map找开到Android
        /// </summary>
        /// <param name="android"></param>
        /// <param name="dictionary"></param>
        private void map(string android, Dictionary<string, string> dictionary)
        {
            // Each Java reference is created in a using block so its local JNI reference is
            // released; the key and value wrappers are released per entry, after put has stored
            // them in the HashMap.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject javaObj = new AndroidJavaObject("java.util.HashMap"))
                {
                    // The method ID of HashMap.put is looked up once and reused for every entry,
                    // and the same parameters array is overwritten on each pass.
                    var method = AndroidJNIHelper.GetMethodID(javaObj.GetRawClass(), "put",
                        "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
                    var parameters = new object[2];

                    foreach (var p in dictionary)
                    {
                        using (var key = new AndroidJavaObject("java.lang.String", p.Key))
                        using (var value = new AndroidJavaObject("java.lang.String", p.Value))
                        {
                            parameters[0] = key;
                            parameters[1] = value;
                            AndroidJNI.CallObjectMethod(javaObj.GetRawObject(), method,
                                AndroidJNIHelper.CreateJNIArgArray(parameters));
                        }
                    }
                    // The request name is used as the name of a static Java method on the current
                    // activity, with the filled HashMap as its only argument; an empty dictionary
                    // still sends an empty map.
                    using (
                        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.CallStatic(android,  new object[] {javaObj});
                    }
                }
            }
        }

        /// <summary>
        /// SDK初始化回调接收回来的处理消息事件
        /// </summary>
        /// <param name="info"></param>
        private void Init_Android(string info)
        {

            // Only the exact string "1" means success; any other value, "0" included, reports
            // OnInit false and leaves IsInit unchanged.
            bool isInit = (info == "1" ? true : false);
            if (info.Equals("1"))
            {
                android_info = "初始化成功";
                IsInit = true;
            }
            else
                android_info = "初始化失败";


            // Subscribers are told before sdkText is updated.
            ProcessHandler("OnInit", isInit);

           NorlaroSDKManager.Instance().sdkText = info + "\n" + android_info;
        }

        /// <summary>
        /// SDK登录回调接收回来的处理消息事件
        /// </summary>
        /// <param name="info"></param>
        private void Login_Android(string info)
        {
            // Every field is read from ReturnInfo by key and stored on the manager before Mark is
            // checked, so the fields are overwritten even when the login fails.
            string[] ReturnInfo = NorlaroSDKManager.Instance().InitSDKinfo(info);
            NorlaroSDKManager.Instance().LoginInfo.Mark = NorlaroSDKManager.Instance().ReturnValue(ReturnInfo, "Mark");
            NorlaroSDKManager.Instance().LoginInfo.Platform = NorlaroSDKManager.Instance().ReturnValue(ReturnInfo, "Platform");
            NorlaroSDKManager.Instance().UserInfo.uid = NorlaroSDKManager.Instance().ReturnValue(ReturnInfo, "Uid");

            NorlaroSDKManager.Instance().LoginInfo.Token = NorlaroSDKManager.Instance().ReturnValue(ReturnInfo, "Token");
            NorlaroSDKManager.Instance().LoginInfo.Cid = NorlaroSDKManager.Instance().ReturnValue(ReturnInfo, "Cid");
            NorlaroSDKManager.Instance().LoginInfo.Guid = NorlaroSDKManager.Instance().ReturnValue(ReturnInfo, "Guid");

            NorlaroSDKManager.Instance().LoginInfo.MachineCode = NorlaroSDKManager.Instance().ReturnValue(ReturnInfo, "Device");
            // Only Mark "1" raises OnLogin, and it passes the raw info string. Any other value
            // goes back to the InitGame scene and drops the server connection without raising an
            // event.
            if (NorlaroSDKManager.Instance().LoginInfo.Mark == "1")     //登录成功
            {
                DeviceIdentifierManage.Instance.SetIdentifier(NorlaroSDKManager.Instance().LoginInfo.Guid);

                android_info = "登录成功 \n渠道商：" + NorlaroSDKManager.Instance().LoginInfo.Platform;
                ProcessHandler("OnLogin", info);
            }
            else{
                android_info = "登录界面已关闭,取消,失败,未登录";
                NorlaroSDKManager.Instance().Logout = true;
                Application.LoadLevel("InitGame");	// 登出后回到登陆UI
                VelteviaClient.Instance.Disconnect();
                DataControlCenter.Instance.PlayerDataIsReady = false;
            }
        }

        /// <summary>
        /// SDK注销回调接收回来的处理消息事件
        /// </summary>
        public void MyLogout()
        {
                // Local cleanup (chat, game data, guide) runs first, then the SDK is asked to log
                // out; the connection and scene teardown happens later in Logout_Android when it
                // receives "1".
                Singleton<ChatControlSingleton>.Instance.ExitYunvaIm();
                InGameDataSingleton.Instance.Logout();
                if (Teach.Instance)
                {
                    Teach.Instance.ResetGuideData();
                }
                map("Unity_Logout", map_null);
        }
        public void Logout_Android(string info)
        {
            // Code "1" clears chat, guide data, the server connection and the login flags, then
            // loads InitGame; codes "2", "3" and anything else only set the status text.
            if (info.Equals("1"))
            {
                android_info = "退出成功";
                Singleton<ChatControlSingleton>.Instance.ExitYunvaIm();
                if (Teach.Instance)
                {
                    Teach.Instance.ResetGuideData();
                }
                NorlaroSDKManager.Instance().Logout = true;
                VelteviaClient.Instance.Disconnect();
                DataControlCenter.PlayerLoginSuccess = false;
                DataControlCenter.Instance.PlayerDataIsReady = false;
                InGameDataSingleton.Instance.Logout();
                Application.LoadLevel("InitGame");	// 登出后回到登陆UI
                
            }
            else if (info.Equals("2"))
            {
                android_info = "退出失败";
            }
            else if (info.Equals("3"))
            {
                android_info = "还没登录";
            }
            else
                android_info = "还没初始化";

            // OnLogout gets the code as an int: "1" gives 1, "3" gives 3, and a non-numeric string
            // such as "x" falls back to 0.
            int status = 0;
            try
            {
                status = int.Parse(info);
            }
            catch (Exception)
            {
                status = 0;
            }

            ProcessHandler("OnLogout", status);
        }

        /// <summary>
        /// SDK支付回调接收回来的处理消息事件
        /// </summary>
        /// <param name="info"></param>
        private void Pay_Android(string info)
        {
            if (info.Equals("1"))
            {
                android_info = "支付进行中 访问游戏服务器发送游戏币阶段";
                // Pay sets all four guards. With Amount "6" and Quantity "60", the callback gets
                // (name, 6, 60). Clearing the fields stops later "1" codes from recording the same
                // purchase twice.
                if (pay != null && !name.Equals(string.Empty) && !amount.Equals(string.Empty) && DiamondNum != 0)
                {
                    pay(name, int.Parse(amount), DiamondNum);
                    name = String.Empty;
                    amount = String.Empty;
                    DiamondNum = 0;
                }
            }
            else if (info.Equals("2"))
            {
                android_info = "支付界面已关闭,取消,失败";
            }
            else
                android_info = "还没初始化";

            // OnPay fires for every code, with the raw string and after any purchase callback.
            ProcessHandler("OnPay", info);
        }

        /// <summary>
        /// Sends a purchase request and keeps its details for Pay_Android. Quantity must be an
        /// integer string: int.Parse runs before the native call, so a non-numeric value throws and
        /// nothing is sent. Amount must also parse as an int once Pay_Android fires the callback.
        /// Amount is reused as Product_ID, and Ratio is fixed at "10".
        /// </summary>
        public void Pay(string Amount, string esc, string name, string Quantity, string Area_id, RecordPay pay = null)
        {

            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("RoleID", Singleton<PlayerData>.Instance.BaseData.PlayerId.ToString());
            map.Add("RoleName", Singleton<PlayerData>.Instance.BaseData.NickName);
            map.Add("Grade", Singleton<PlayerData>.Instance.BaseData.UserLevel.ToString());
            map.Add("Amount", Amount);

            map.Add("Info_1", esc);
            map.Add("Product_Name", name);
            map.Add("Desc", "购买" + name);
            map.Add("Quantity", Quantity);
            map.Add("Currency_Name", "钻石");

            map.Add("Area_id", Area_id);
            // Area_id "5" becomes Area_Name "5区", the same format CommitUserInfo uses.
            map.Add("Area_Name", Area_id + "区");
            map.Add("Ratio", "10");
            map.Add("Balance", Singleton<PlayerData>.Instance.HardMoney.ToString());
            map.Add("Vip", Singleton<PlayerData>.Instance.BaseData.UserVIPLevel.ToString());
            map.Add("URL", NorlaroSDKManager.Instance().LoginInfo.payAddress);
            map.Add("UID", NorlaroSDKManager.Instance().UserInfo.uid);
            map.Add("Party_Name", (Singleton<PlayerData>.Instance.BaseData.LegionID == 0) ? string.Empty : ("公会ID" + Singleton<PlayerData>.Instance.BaseData.LegionID).ToString());
            map.Add("Product_ID", Amount.ToString());
            // These fields are overwritten on each call, so a second Pay before the first result
            // replaces the pending purchase details.
            this.pay = pay;
            amount = Amount;
            this.name = name;
            DiamondNum = int.Parse(Quantity);

            this.map("Unity_Pay", map);
        }

        /// <summary>
        /// SDK退出回调接收回来的处理消息事件
        /// </summary>
        /// <param name="info"></param>
        private void Exit_Android(string info)
        {
            // Subscribers hear the code before the branch. "2" then quits the application, "1"
            // only sets the text, and other codes do nothing more.
            ProcessHandler("OnExit", info);

            if (info.Equals("1"))
            {
                android_info = "继续游戏";
            }
            else if (info.Equals("2"))
            {
                android_info = "退出游戏";
                Application.Quit();
            }
        }
    }
