/*
 * Test harness for a match scene that turns keys, mouse clicks and UI buttons into debug actions.
 * Awake publishes the instance, caches the current game mode and builds a reusable suicide damage
 * packet. Update polls each test in turn: invincibility key, camera shake, one-shot kills and
 * forced death or game over. OnGUI draws DebugText every frame. Most actions reach into shared
 * singletons (GamePlayerManager, AIFactory, GVEMatchManager, MainGameControl), so they need a
 * running match.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Commom;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.InGame;
using MelvaLio.InGame.Data;
public class MainGameTest : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so Instance is null before this component wakes and points to the last
	/// one woken.
	/// </summary>
	private static MainGameTest instance;
	public static MainGameTest Instance{
		get { return instance; }
	}
	
	MainGameMode thisGameMode;	//当前游戏模式
	public float ShakeTimer = 0.7f;
	public float ShakeValue = 1.25f;
	
	public bool IsShakeTest = false;
	public GameObject SamplePar = null;	//震动示例粒子
	Ray TestRay;
	RaycastHit TestRayHit;
	
	//游戏后台数据打印测试
	public string DebugText = string.Empty;

	bool IsGodMode = false;

	#region 通性伤害测试
	DamageData damageData = new DamageData();
	#endregion
	public GameObject ObjtestButton;

	bool isInvincible = false;
	void Awake()
	{
		instance = this;
		// The mode is read once here. The key handlers use this cached value, while
		// OnClick_SetGameOver reads the mode again when clicked.
		thisGameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
		InitRoleSuiside();
	}

	public void OnClick_TestOptionActive()
	{
		if(ObjtestButton)
		{
			ObjtestButton.SetActive(true);
		}
		// Hides the button again 2 seconds after each click. Repeated clicks queue more hides
		// rather than extending the first one.
		Invoke("SetAutoDeactive", 2f);
	}

	void SetAutoDeactive()
	{
		if(ObjtestButton)
		{
			ObjtestButton.SetActive(false);
		}
	}

	public void OnClick_Invincible()
	{
		// Each click flips the flag and passes the new state on, so invincibility alternates on
		// and off.
		isInvincible = !isInvincible;
		GamePlayerManager.Instance.MainPlayer.GetComponent<RolePropsControl>().SetTest_PropUse(PropType.Invincible, isInvincible);
	}

	public void OnClick_GodMode()
	{
		// Only ever set to true in this class, so fast kills stay enabled for the rest of the
		// scene.
		IsGodMode = true;
	}

	/// <summary>
	/// 震动测试
	/// </summary>
	void UpdateShakeTest()
	{
		if(!IsShakeTest)return;
		if(Input.GetMouseButtonDown(0)) 
		{
			TestRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(TestRay,out TestRayHit))
			{
				// SamplePar must be assigned in the inspector for a hit to spawn the sample
				// effect.
				Instantiate(SamplePar, TestRayHit.point, Quaternion.identity);
				if(CameraFollowControl.Instance){
					CameraFollowControl.Instance.SetCameraShakeByPosition(ShakeTimer, ShakeValue, TestRayHit.point);
				}
			}
		} 
	}
	/// <summary>
	/// 玩家无敌更新按键
	/// </summary>
	void UpdateRoleInvincibleTest()
	{
		if(Input.GetKeyUp(KeyCode.I)){
			GamePlayerManager.Instance.MainPlayer.GetComponent<RolePropsControl>().SetUseProp(PropType.Invincible, false);
		}
	}
	/// <summary>
	/// 神速射击
	/// </summary>
	void UpdateGodMode()
	{
		if(!IsGodMode)	return;
		if(Input.GetMouseButtonDown(0)) 
		{
			Ray TestRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			hit = new RaycastHit();
			// Only colliders within 200 units count, and a kill needs the hit object on the layer
			// named "AI".
			bool isHit = Physics.Raycast(TestRay,out hit,200);
			if(isHit && hit.transform && hit.transform.gameObject.layer==LayerMask.NameToLayer("AI"))
			{
				// One DamageData instance is reused for every kill. Its fields are overwritten
				// before each call.
				damageData.IsUse = true;
				damageData.Type = DamageType.COMMON;
				damageData.DamageFrom = Singleton<PlayerData>.Instance.BaseData.PlayerId;
				damageData.DamagePosition = hit.transform.position;
				damageData.Damage = 10000;
				// Health lives on the root object, so hitting any child collider of an AI still
				// reaches AIFunction_Data.
				hit.transform.root.GetComponent<AIFunction_Data>().AIDecreaseHealth(damageData);
			}
		}
	}
	#region 自杀功能排查
	//自杀
	DamageData suisideDamageData ;	//自杀
	/// <summary>
	/// Damage 1000 with no source. UpdateRoleSuiside fills DamageFrom per AI before use.
	/// </summary>
	void InitRoleSuiside()
	{
		suisideDamageData = new DamageData();
		suisideDamageData.Damage = 1000;
		suisideDamageData.Type = DamageType.COMMON;
		suisideDamageData.DamagePosition = Vector3.zero;
	}
	/// <summary>
	/// 玩家自杀引发游戏结束
	/// </summary>
	void UpdateRoleSuiside()
	{
		if(Input.GetKeyUp(KeyCode.K)){
			//自杀触发死亡
			switch(thisGameMode){
				// In GVE, damage goes through a network blood command for each alive AI rather
				// than being applied locally.
				case MainGameMode.GVE:
					foreach(AIFunction_Data tempai in AIFactory.Instance.AllAliveAIDic.Values){
						GVEMatchManager.Instance.SendBloodCommand(100, tempai.waveData.IC, 1);
					}
				break;
				case MainGameMode.PVC:
				case MainGameMode.PVE:
					// The local player takes 1000 damage once per alive AI, each credited to that
					// AI. With 3 AIs alive that is 3 hits totalling 3000.
					foreach(AIFunction_Data temp in AIFactory.Instance.AllAliveAIDic.Values){
						suisideDamageData.DamageFrom = temp.waveData.IC;
						GamePlayerManager.Instance.MainPlayer.GetComponent<RoleHealthControl>().PlayerDecreaseHealth(suisideDamageData);
					}
				break;
			}
			
		}
		// N must be held while A or B is released. A ends the game before damaging the player; B
		// damages the player first.
		if(Input.GetKey(KeyCode.N))
		{
			//true_Win,true_False,false_Win,false_false
			if(Input.GetKeyUp(KeyCode.A))
			{
				//人胜利
				MainGameControl.Instance.SetGameOver(true);
				GamePlayerManager.Instance.MainPlayer.GetComponent<RoleHealthControl>().PlayerDecreaseHealth(suisideDamageData);
			}
			if(Input.GetKeyUp(KeyCode.B))
			{
				//人失败
				GamePlayerManager.Instance.MainPlayer.GetComponent<RoleHealthControl>().PlayerDecreaseHealth(suisideDamageData);
				MainGameControl.Instance.SetGameOver(true);
			}
		}
	}
	#endregion

	void Update()
	{
		UpdateRoleInvincibleTest();
		UpdateShakeTest();
		UpdateGodMode();
		UpdateRoleSuiside();
	}
	
	//显示单个的数据
	void OnGUI () {
		GUI.Label(new Rect (100, 100, 500, 500), DebugText);
	}
	
	#region 测试：胜利失败控制
	
	public void OnClick_SetGameOver()
	{
		switch(MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode)
		{
		case MainGameMode.PVC:
		case MainGameMode.PVE:
			MainGameControl.Instance.SetGameOver(true);
			break;
		case MainGameMode.GVE:
			foreach(KeyValuePair<int, AIFunction_Data> ai in AIFactory.Instance.AllAliveAIDic)
			{
				// Sends 10000 blood damage per alive AI key, which ends the match through the AIs
				// rather than directly.
				GVEMatchManager.Instance.SendAIBloodCommand(ai.Key, 1, 10000);
			}
			break;
		}
	}
	#endregion
}
