/*
 * Holds client-wide session state in one singleton: version strings, login and pause flags, the
 * chosen network and four managers created in Initialize. Login errors and the network choice are
 * stored first and then pushed to static callbacks, so a handler that reads the stored value sees
 * the new one.
 */
using MelvaLio.Commom;
using MelvaLio.Model;
using System;
using UnityEngine;

namespace MelvaLio.Bll
{
	public class DataControlCenter : MonoSingleton<DataControlCenter>
	{
		/// <summary>
		/// 当前版本号,服务器发来的协议版本要与该版本进行匹配，如果不匹配，则强制更新
		//   第一位为主版本范围1~9，不同渠道的上架一定要替换这个版本号
		//   第二位为大版本范围1~9，包括数据结构大规模变动或者底层代码的大规模变动
		//	 第三位与第四位  构建日期+构建序列号  예如 2015年11月21于内网构建，那么这个第一次构建的构建序列号就是1521，如何第二次构建为1522，以此类推
		/// </summary>
		//   CurrentVersion和ProtocolVersion必须保持一致，才能登录成功
		public string CurrentVersion = "1.4.10081121";
		/// <summary>
		/// 协议版本号
		/// </summary>
		public int ProtocolVersion;
		public bool PlayerDataIsReady;
		public bool GetPlayerDataIsError;
		public bool GamePause;
		public bool IsTeachingPause;
		public String ClientSDKVersionUrl = String.Empty;
		public String ClientSDKVersion = String.Empty;
		public String errorMessage = String.Empty;


		public static Action<PlayerLoginTypeEnum, String, String> OnLoginAction;
		public static Action<String, String, String> OnOthrePlatformUserLoginAction;
		public static Action<LoginErrorTypeEnum> OnLoginErrorAction;
		public static LoginErrorTypeEnum loginErrorType;
		public static bool PlayerLoginSuccess = false;
		public static Action OnServerSelected;
		public static Action<bool> OnNetworkSelectedActino;
		public static Action<int> PlayerRegisterErrorAction;
		public static bool IsSkipServer = false;

		private bool useOutSideNet = false;
		private ServerListManage serverList;
		private Player playerDataCenter;
		private NoticeManage noticeManage;

		private VersionInfoManage versionInfo;


		/// <summary>
		/// Casts the code to the enum with no range check, stores it in the static field, then
		/// invokes the handler only if one is subscribed.
		/// </summary>
		public static void SetLoginErrorType(int errorCode)
		{
			loginErrorType = (LoginErrorTypeEnum)errorCode;
			if (OnLoginErrorAction != null)
			{
				OnLoginErrorAction(loginErrorType);
			}
		}

		public bool getUserOutSideNet()
		{
			return useOutSideNet;
		}

		/// <summary>
		/// Same store-then-notify order as SetLoginErrorType; getUserOutSideNet returns the stored
		/// value.
		/// </summary>
		public void SetSelectedNetworkResult(bool isOutSideNet)
		{
			useOutSideNet = isOutSideNet;
			if (OnNetworkSelectedActino != null)
			{
				OnNetworkSelectedActino(isOutSideNet);
			}
		}


		/// <summary>
		/// Until this runs, ServerList, Notice, GetPlayerDataCenter and Version return null, since
		/// they only read these fields.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			playerDataCenter = new Player();
			noticeManage = new NoticeManage();
			serverList = new ServerListManage();
			versionInfo = new VersionInfoManage();
		}

		public ServerListManage ServerList
		{
			get { return serverList; }
		}

		public NoticeManage Notice
		{
			get { return noticeManage; }
			set { noticeManage = value; }
		}

		public Player GetPlayerDataCenter
		{
			get { return playerDataCenter; }
		}

		public VersionInfoManage Version
		{
			get { return versionInfo; }
			set { versionInfo = value; }
		}

		/// <summary>
		/// 当前版本号出去小数点
		/// </summary>
		/// <returns></returns>
		public int GetIntVersion()
		{
			String result = ClientSDKVersion.Replace(".", String.Empty);
			int num = 1;
			Int32.TryParse(result, out num);
			return num;
		}
	}
}
