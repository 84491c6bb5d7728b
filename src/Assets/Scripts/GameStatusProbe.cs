/*
 * Watches for the player's role data to finish loading and then hooks the new-player guide onto
 * game-state changes. LateUpdate sets IsReady once DataControlCenter reports the player data ready
 * and a FreshmanGuidePageControl instance exists. Update then calls OnInit once, but only after
 * the role-creation page or the notice page raises its guide flag. OnInit registers handlers on
 * DataMonitorManager keys, and each handler asks FreshmanGuidePageControl to recheck its guide
 * conditions. Turning EnableProbe from off to on calls OnInit again, and OnDestroy unregisters the
 * same key and handler pairs.
 */
using UnityEngine;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.Bll;

/// <summary>
/// 监视游戏状态,并作出指定操作.
/// </summary>
public class GameStatusProbe : MonoSingleton<GameStatusProbe>
{
	/// <summary>
	/// Written only by LateUpdate and never reset here, so after it turns true it stays true for
	/// the life of this object.
	/// </summary>
	public bool IsReady = false; // 是否已初始化角色数据,用于判断是否需要弹出新用户指导【this is important】.
    /// <summary>
    /// Holds the result of OnInit, which always returns true, so the registration in Update happens
    /// at most once.
    /// </summary>
    private bool IsInit = false; // 是否已经激活新手指导监视.

	/// <summary>
	/// When false, Update returns before the init check, but any handlers that are already
	/// registered stay registered and keep firing.
	/// </summary>
	private bool enableProbe = true;
	/// <summary>
	/// 是否启用监控,主要用于玩家月数据加载后的角色数据更新(第一次登陆.)
	/// </summary>
	public bool EnableProbe
	{
		get { return this.enableProbe;}
		set { 
			// Only an off-to-on change registers the handlers again. Setting true while already
			// true does nothing, and setting false only records the value.
			bool hasNeedInit = false;
			if (!this.enableProbe && value)
				hasNeedInit = true;
			this.enableProbe = value;
			if (hasNeedInit)  // 激活监视
				OnInit();
	  }
	}

	#region 被监控的状态机 -- 数据监控句柄: 任务/副本/玩家月数据;

	/// <summary>
	/// Handles "Guide.Complete". It ignores the old and new values and only asks the guide page to
	/// re-evaluate.
	/// </summary>
	void OnGuideProgress(object oldData, DataMonitor nowData, string reson)
	{
		if (FreshmanGuidePageControl.Instance != null)
		{
			FreshmanGuidePageControl.Instance.CheckGuideCondition();
		}
	}

	void OnUserLevel(object oldData, DataMonitor nowData, string reson)
	{
		if (FreshmanGuidePageControl.Instance != null)
		{
			FreshmanGuidePageControl.Instance.CheckGuideCondition();
		}
	}

	void OnPveSection(object oldData, DataMonitor nowData, string reson)
	{
		if (FreshmanGuidePageControl.Instance != null)
		{
			FreshmanGuidePageControl.Instance.CheckGuideCondition();
		}
	}

	void OnGveSection(object oldData, DataMonitor nowData, string reson)
	{
		if (FreshmanGuidePageControl.Instance != null)
		{
			FreshmanGuidePageControl.Instance.CheckGuideCondition();
		}
	}

	// UI跳转监控
	void OnUIPage(object oldData, DataMonitor nowData, string reson)
	{
		if (FreshmanGuidePageControl.Instance != null)
		{
			FreshmanGuidePageControl.Instance.CheckGuideCondition();
		}
	}

	// 引导操作
	void OnHandleGuideStart(object oldData, DataMonitor nowData, string reson)
	{
		// Reads the group id back from the monitor instead of from the arguments. The stored value
		// is unboxed as int, so any other stored type throws InvalidCastException, and a value of
		// 0 means no guide group is started.
		int groupid =(int)DataMonitorManager.Instance.Get("Guide.Start");
		if(groupid!=0&&FreshmanGuidePageControl.Instance!=null)
		{
			FreshmanGuidePageControl.Instance.HandleGuideStart(groupid);
		}
	}

    // 第一场游戏
    void OnFristGame(object oldData, DataMonitor nowData, string reson)
    {
        if (FreshmanGuidePageControl.Instance != null)
        {
            FreshmanGuidePageControl.Instance.CheckGuideCondition();
        }
      
    }
	#endregion
	
	#region unity系统调用

	// Use this for initialization
	void Start () {

	}

	// Unity系统调用,注销事件监听
	void OnDestroy()
	{
        // Each key must be paired with the same method that OnInit passed, so that the delegate
        // matches on removal.
        DataMonitorManager.Instance.UnregisterDataHandler("Frist.Game", OnFristGame);
		DataMonitorManager.Instance.UnregisterDataHandler("Guide.Complete", OnGuideProgress); // 引导
		DataMonitorManager.Instance.UnregisterDataHandler("Pve.Section", OnPveSection); // 副本(PVE-chapter or GVE-boss)
		DataMonitorManager.Instance.UnregisterDataHandler("UI.PageName", OnUIPage); // UI跳转
		DataMonitorManager.Instance.UnregisterDataHandler("Guide.Start", OnHandleGuideStart); // 引导开始
		DataMonitorManager.Instance.UnregisterDataHandler("Player.UserLevel", OnUserLevel); // 玩家月数据(level)
	}

	// 初始化监控句柄(由于可能会重新登陆,所以对初始化行为函数进行包装,提供接口.)
	private bool OnInit()
	{
		// 初始化新手监控
        DataMonitorManager.Instance.RegisterDataHandler("Frist.Game", OnFristGame);
		DataMonitorManager.Instance.RegisterDataHandler("Guide.Complete", OnGuideProgress); // 引导
		DataMonitorManager.Instance.RegisterDataHandler("Player.UserLevel", OnUserLevel); // 玩家月数据(level)
		DataMonitorManager.Instance.RegisterDataHandler("Pve.Section", OnPveSection); // 副本(PVE-chapter or GVE-boss)
		DataMonitorManager.Instance.RegisterDataHandler("UI.PageName", OnUIPage); // UI跳转
		DataMonitorManager.Instance.RegisterDataHandler("Guide.Start",OnHandleGuideStart); // 引导开始
			

		// 强制刷新一下进度
		if (FreshmanGuidePageControl.Instance != null)
		{
			// Re-evaluates once right away, because state that changed before registration
			// produced no callback.
			FreshmanGuidePageControl.Instance.CheckGuideCondition();
		}

		return true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!enableProbe) // 监控是否启用
			return;

        if (IsReady && !IsInit)
        {//创建角色和dailog的时候初始化
            // Both flags are static fields on other pages. Registration waits until one of them is
            // set, even after IsReady is true.
            if (CreateRolePageControl.showGuide1 || NoticePageControl.showGuide2)
            {
                IsInit = OnInit();
            }
            
        }
	}

    void LateUpdate()
    {
        if (!IsReady)
        {
            // 检验角色数据状态;
            if ((DataControlCenter.Instance.PlayerDataIsReady) )
            {
                // IsReady also requires the guide page to exist, so Update never registers
                // handlers while it is missing.
                if (FreshmanGuidePageControl.Instance != null)
                    IsReady = true;
            }
        }
    }

	#endregion
}
