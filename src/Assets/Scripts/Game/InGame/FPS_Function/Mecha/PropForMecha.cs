/*
 * Runs the mecha's three skills. InitPropForMecha sets up per-skill cooldown state, the two effect
 * objects and the cooldown overlays. After that, the battle-type-specific DoProp event passes a
 * skill index to MechaDoProp, which fires the skill through UseProp and then starts its cooldown.
 * Update advances every running cooldown, drains the matching button overlay and marks the skill
 * ready once its time has passed. Skill 0 spawns a UAV, skill 1 adds DamageAdd to the mecha's
 * damage for 10 seconds, and skill 2 refills a fixed share of power.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropForMecha : MonoBehaviour {

	//定义技能对象中数据
	private struct MechaPropData
	{
		/// <summary>
		/// True means the cooldown has finished and the skill may fire; SetPropCD clears it and
		/// UpdateCD sets it again.
		/// </summary>
		public bool isPropCD;//判断冷却时间是否走完
		public float dtimeCD;//冷却时间
		public float dtimeNow;//当前时间
	}

	//保存数据类的实例
	private static PropForMecha instance;
	public static PropForMecha Instance{
		get{
			return instance;
		}
	}

	//技能增幅状态
	private float addPower;
	/// <summary>
	/// One entry per skill, indexed by the number passed to MechaDoProp, so only 0, 1 and 2 are
	/// valid.
	/// </summary>
	private MechaPropData[] propData;

	//获取技能cd
	private Image Image_Prop0_CD;
	private Image Image_Prop1_CD;
	private Image Image_Prop2_CD;

	//释放技能时候的特效

	//增加伤害
	[SerializeField]
	private GameObject Par_DamageAdd;

	//能量增幅
	[SerializeField]
	private GameObject Par_PowerAdd;

	//初始化技能属性
	public void InitPropForMecha()
	{
		propData = new MechaPropData[]{new MechaPropData(),new MechaPropData(),new MechaPropData()};
		
		instance = this;

		//能量回复30%
		addPower = Mecha.Instance.GetDataSystem.MaxPower * 0.3f;

		for(int i = 0; i <3; i++)
		{
			propData[i].isPropCD = true;
			// Every skill starts ready with a 20-second cooldown, which is longer than skill 1's
			// 10-second damage buff.
			propData[i].dtimeCD = 20;
			propData[i].dtimeNow = 0;
		}

		// Both effects are parented to this camera so they follow the view; without an object
		// named RealCamera, Find returns null and this line throws.
		Transform camera = GameObject.Find("RealCamera").transform;

		//技能1增加伤害
		Par_DamageAdd= Instantiate(Resources.Load("Prefabs/MechaAttackPar/50010"),Vector3.zero,Quaternion.identity)as GameObject;
		Par_DamageAdd.transform.SetParent(camera);
		Par_DamageAdd.transform.localPosition = new Vector3(-0.5f,-1,0.5f);
		Par_DamageAdd.SetActive(false);

		//技能2能量增幅
		Par_PowerAdd = Instantiate(Resources.Load("Prefabs/MechaAttackPar/50011_yellow"),Vector3.zero,Quaternion.identity) as GameObject;
		Par_PowerAdd.transform.SetParent(camera);
		Par_PowerAdd.transform.localPosition = new Vector3(0,0,5);
		Par_PowerAdd.transform.Rotate(0,90,0);
		Par_PowerAdd.SetActive(false);

		// UpdateCD reads these overlay images every frame, so initialisation must finish before
		// the first Update.
		InitGetUI();
	}

	//侦听技能
	private void OnEnable()
	{
		// The battle type decides which attack system's event delivers skill presses; OnDisable
		// removes the handler from the same event, because delegates built from the same method
		// and target compare equal.
		if(DataSystem.BattleType == 1)
			AttackSystemOne.DoProp +=new AttackSystemOne.PropEven(MechaDoProp);
		if(DataSystem.BattleType == 0)
			AttackSystemZero.DoProp +=new AttackSystemZero.PropEven(MechaDoProp);
	}
	
	//取消侦听技能
	private void OnDisable()
	{
		if(DataSystem.BattleType == 1)
			AttackSystemOne.DoProp -=new AttackSystemOne.PropEven(MechaDoProp);
		if(DataSystem.BattleType == 0)
			AttackSystemZero.DoProp -=new AttackSystemZero.PropEven(MechaDoProp);
	}

	//执行技能
	private void MechaDoProp(int num)
	{
		//判断技能是否可以释放
		if(!propData[num].isPropCD)
		{
			return;
		}
		//如果可以释放技能
		//拿到传过来的技能编号，调用对应技能
		UseProp(num);
		//将当前技能的状态改成技能正在cd
		SetPropCD(num);
	}

	void Update () {
		//设置CD，帮助玩家进行判断
		UpdateCD();		
	}

	//根据玩家按下技能按钮编号，释放对应技能
	private void UseProp(int num)
	{
		switch(num){
		case 0:PropUAV();
			break;
		case 1:PropBattleFrenzy();
			break;
		case 2:PropPowerAdd();
			break;
		}

	}

	//技能0：侦察机
	private void PropUAV()
	{
		Debug.Log("释放技能0");
		GameObject obj = Instantiate(Resources.Load("Prefabs/Mecha/UAV"),Vector3.zero,Quaternion.identity)as GameObject;
		obj.transform.SetParent(GameObject.Find("UAV_Transform").transform);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.AddComponent<MechaUAVControl> ();
	}

	//技能1:伤害增幅
	private void PropBattleFrenzy()
	{
		//增加伤害
		Mecha.Instance.GetDataSystem.Damage += Mecha.Instance.GetDataSystem.DamageAdd;
		// DamageDown subtracts the same DamageAdd and turns the effect off again after 10 seconds.
		Invoke("DamageDown",10.0f);

		//播放增加伤害的特效
		Debug.Log ("释放技能1");
		Par_DamageAdd.SetActive(true);
	}

	//技能1过去之后，关闭伤害
	private void DamageDown()
	{
		//减少伤害
		Mecha.Instance.GetDataSystem.Damage -= Mecha.Instance.GetDataSystem.DamageAdd;
		Par_DamageAdd.SetActive(false);
	}

	//技能2：瞬间回复一部分能量
	private void PropPowerAdd()
	{
		//回复 当前技能减少量 的属性	
		Mecha.Instance.GetDataSystem.NowPower+= addPower;
		//设置可以回复属性的上限
		if(Mecha.Instance.GetDataSystem.NowPower>Mecha.Instance.GetDataSystem.MaxPower)
		{
			// Clamped at MaxPower: with MaxPower 100 the refill taken at init is 30, so 90 power
			// becomes 120 and is cut back to 100.
			Mecha.Instance.GetDataSystem.NowPower =Mecha.Instance.GetDataSystem.MaxPower;
		}
		
		// Switching the object off before on re-activates the effect on every use, even while the
		// previous one is still shown.
		Par_PowerAdd.SetActive(false);
		Par_PowerAdd.SetActive(true);
		Debug.Log ("释放技能2");
	}

	//专门计数cd了否
	private void UpdateCD()
	{
		//更新cd数据，循环判断必须放在这里
		if(!propData[0].isPropCD)
		{
			propData[0].dtimeNow += Time.deltaTime;
			// The overlay drains as time passes: 5 of 20 seconds gives a fill of 1 - 5/20 = 0.75.
			Image_Prop0_CD.fillAmount = 1 - (propData[0].dtimeNow /propData[0].dtimeCD);
			// Readiness returns on the first frame after 20 seconds; elapsed time is reset so the
			// next cooldown counts from 0.
			if(propData[0].dtimeNow > propData[0].dtimeCD)
			{
				propData[0].dtimeNow =0;
				propData[0].isPropCD = true;
				Debug.Log ("技能0cd完成");
			}
		}
		if(!propData[1].isPropCD)
		{
			propData[1].dtimeNow += Time.deltaTime;
			Image_Prop1_CD.fillAmount = 1 - (propData[1].dtimeNow /propData[1].dtimeCD);


			if(propData[1].dtimeNow > propData[1].dtimeCD)
			{
				propData[1].dtimeNow =0;
				propData[1].isPropCD = true;
				Debug.Log ("技能1cd完成");
			}
		}
		if(!propData[2].isPropCD)
		{
			propData[2].dtimeNow += Time.deltaTime;
			Image_Prop2_CD.fillAmount = 1 - (propData[2].dtimeNow /propData[2].dtimeCD);


			if(propData[2].dtimeNow > propData[2].dtimeCD)
			{
				propData[2].dtimeNow =0;
				propData[2].isPropCD = true;
				Debug.Log ("技能2cd完成");
			}
		}

	}

	//设置当前技能为cd状态
	private void SetPropCD(int num)
	{
		propData[num].isPropCD = false;
		Debug.Log ("技能" + num + "开始cd");
	}

	//初始化玩家的UI
	public void InitGetUI()
	{
		//拿到UI
		Image_Prop0_CD =GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Prop0/Image_CD").GetComponent<Image>();
		Image_Prop1_CD =GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Prop1/Image_CD").GetComponent<Image>();
		Image_Prop2_CD = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Prop2/Image_CD").GetComponent<Image>();
	}
}
