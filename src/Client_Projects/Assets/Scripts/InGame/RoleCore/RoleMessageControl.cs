/*
 * Drives the name, level and grade label and the health bar floating over a role. InitData fills
 * the texts, sets the bar to its full width, hides the grade line in GVE, and in PVP tints the bar
 * and its background when the player is not on the local team. Add_PlayerBloodAction subscribes to
 * the root RoleHealthControl's health event outside GVE. Each health change rescales the bar,
 * hides the bar and panel at zero health, and, unless always shown, hides the panel again one
 * second later. LateUpdate keeps the panel turned toward the main camera.
 */
using UnityEngine;
using MelvaLio.Base.Utils;

public class RoleMessageControl : MonoBehaviour 
{
	public GameObject Obj_Message;
	public TextMesh Text_Name;
	public TextMesh Text_Level;
	public TextMesh Text_GradeName;
	public GameObject Obj_Blood;
	public GameObject Obj_Blood_BG;
	
	/// <summary>
	/// Set by UpdateBlood when health reaches zero. While it is true, SetMessageActive does
	/// nothing, so the panel stays hidden until a health update with positive hp clears it.
	/// </summary>
	private bool isDead = false;
	private bool isAlwaysShow = false;

	/// <summary>
	/// 初始化数据
	/// </summary>
	/// <param name="data">角色数据</param>
	public void InitData(SimplePlayerData data, bool alwaysshow)
	{
		if (Text_Name)
		{
			Text_Name.text=data.NickName;
		}
		if (Text_Level)
		{
			Text_Level.text=string.Format("Lv.{0}",data.Level);
		}
		// Grade 0 skips the lookup and leaves the grade text unchanged.
		if (Text_GradeName && data.GradeNumber!=0)
		{
			Text_GradeName.text=Singleton<MelvaLio.Bll.PvpDataBll>.Instance.GetGradeData(data.GradeNumber).GetUtfString("name");
		}
		
		if (Obj_Blood)
		{
			// 6.5 is the x scale of a full bar; UpdateBlood multiplies the health ratio by the
			// same 6.5, so both widths match.
			Obj_Blood.transform.localScale=new Vector3(6.5f,0.3f,1);
		}

		isAlwaysShow=alwaysshow;

		switch (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode)
		{
		case MelvaLio.InGame.Data.MainGameMode.GVE:
			if (Text_GradeName)
			{
				Text_GradeName.gameObject.SetActive(false);
			}
			break;
		case MelvaLio.InGame.Data.MainGameMode.PVP:
			bool flag=GamePlayerManager.Instance.CheckIsInOwnTeam(data.PlayerID);
			if (!flag)
			{
				if (Obj_Blood)
				{
					Obj_Blood.GetComponent<SpriteRenderer>().color=new Color(0.96f,0.21f,0.01f);
				}
				if (Obj_Blood_BG)
				{
					Obj_Blood_BG.GetComponent<SpriteRenderer>().color=new Color(0.96f,0.21f,0.01f,0.5f);
				}
			}
			break;
		}

		if (isAlwaysShow)
		{
			SetMessageActive(true);
		}
	}

	/// <summary>
	/// 添加角色血量变化的委托
	/// </summary>
	public void Add_PlayerBloodAction()
	{
		// The health event is hooked only outside GVE, but the panel is shown in every mode.
		if (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode!=MelvaLio.InGame.Data.MainGameMode.GVE)
		{
			transform.root.GetComponent<RoleHealthControl>().OnPlayerHealthChangeAction += OnPlayerHealthChange;
		}
		SetMessageActive(true);
	}

	/// <summary>
	/// 逐帧刷新角色信息的朝向
	/// </summary>
	void LateUpdate()
	{
		transform.LookAt(Camera.main.transform);
	}

	/// <summary>
	/// 角色被击中时调用的函数
	/// </summary>
	private void OnPlayerHealthChange(float hp, float maxhp, Vector3 damagefrompos)
	{
		// Clamping makes overheal show a full bar and negative hp count as zero. The int casts
		// then truncate, so hp 0.6 becomes 0 and is treated as dead.
		hp=Mathf.Clamp(hp,0,maxhp);
		UpdateBlood((int)hp,(int)maxhp);
	}

	/// <summary>
	/// 更新血量显示
	/// </summary>
	/// <param name="hp">Hp.</param>
	/// <param name="maxhp">Maxhp.</param>
	private void UpdateBlood(int hp,int maxhp)
	{
		// A zero maximum also counts as dead, which keeps the ratio below from dividing by zero.
		if (maxhp==0 || hp<=0)
		{
			if (Obj_Blood)
			{
				Obj_Blood.SetActive(false);
			}
			if (Obj_Message)
			{
				Obj_Message.SetActive(false);
			}
			isDead=true;
			return;
		}

		if (Obj_Message)
		{
			Obj_Message.SetActive(true);
		}
		isDead=false;

		// For example, hp 50 and maxhp 200 give 0.25, which is an x scale of 1.625.
		float bloodrate=(float)hp*1/maxhp;
		if (bloodrate<=0f)
		{
			bloodrate=0f;
		}
		if (Obj_Blood)
		{
			Obj_Blood.transform.localScale=new Vector3(bloodrate*6.5f,0.3f,1);
			Obj_Blood.SetActive(true);
		}

		if (!isAlwaysShow)
		{
			// Each hit queues its own delayed call and none are cancelled, so the panel can hide
			// less than a second after the latest hit.
			Invoke("InvokeSetDeActive",1f);
		}
	}

	public void SetMessageActive(bool active)
	{
		if (isDead)
		{
			return;
		}

		if (Obj_Message)
		{
			Obj_Message.SetActive(active);
		}
	}


	/// <summary>
	/// 延迟的函数调用
	/// </summary>
	void InvokeSetDeActive()
	{
		if (Obj_Message)
		{
			Obj_Message.SetActive(false);
		}
	}
}
