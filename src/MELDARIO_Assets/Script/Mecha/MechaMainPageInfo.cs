/*
 * Fills the mecha main page from the page model held by MechaPageController, then spawns the 3D
 * mecha and its cannon. The page shows names, levels, the star slider, skill and cannon icons with
 * their tier colours, current stats, next-level gains and player bonuses. It also fills up to
 * three upgrade-material slots and the coin cost. UpdataMechaMainPage runs the steps in a fixed
 * order: InitUi and UIShowUpGradeMaterial read mechaPageModel, so InitMechaPageModel must run
 * first. The cannon instance is kept in two fields so that the next refresh can destroy it before
 * it creates a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Bll;

public class MechaMainPageInfo : MonoBehaviour {

	/// <summary>
	/// Cached reference to the controller's model; InitMechaPageModel sets it and every UI method
	/// below reads it.
	/// </summary>
	private MechaPageModel mechaPageModel;

	/// <summary>
	/// Inspector-filled group of Text fields for the eight weapon stats, used twice: nowMecha holds
	/// current values and nextMecha holds next-level gains.
	/// </summary>
	[System.Serializable]
	public class MechaBase
	{
		/// <summary>
		/// 机甲火力值
		/// </summary>
		public Text FirePower;

	    /// <summary>
	    /// 机甲攻击力
	    /// </summary>
        public Text ATK;

	    /// <summary>
		/// 机甲暴击率
		/// </summary>
        public Text CRT;

		/// <summary>
		/// 机甲射速
		/// </summary>
        public Text FireRate;

		/// <summary>
		/// 机甲穿透率
		/// </summary>
        public Text Pierce;

	    /// <summary>
		/// 机甲弹夹
		/// </summary>
        public Text Clip;

	    /// <summary>
        /// 机甲精准度
	    /// </summary>
        public Text Acc;

	    /// <summary>
	    /// 机甲装填
	    /// </summary>
        public Text Reload;
	}

	/// <summary>
	/// Inspector-filled Text fields for the player bonuses; InitUi hides each one whose value is
	/// under 0.1.
	/// </summary>
	[System.Serializable]
	public class PlayerAdd
	{
		/// <summary>
		/// 玩家本人战力
		/// </summary>
		public Text pFightPower;

	    /// <summary>
	    /// 玩家血量
	    /// </summary>
        public Text pHP;

	    /// <summary>
		/// 玩家防御
		/// </summary>
        public Text pDEF;

	    /// <summary>
	    /// 玩家暴击
	    /// </summary>
        public Text pCRT;

	    /// <summary>
	    /// 玩家冷却
	    /// </summary>
        public Text pReload;

	    /// <summary>
	    /// 玩家读条
	    /// </summary>
        public Text pItemCD;

	    /// <summary>
	    /// 玩家移动
	    /// </summary>
        public Text pMove;

	    /// <summary>
        /// 玩家减伤
	    /// </summary>
        public Text pDR;
	}

	public MechaBase nowMecha;
	public MechaBase nextMecha;
	public PlayerAdd playerAdd;
	/// <summary>
	/// Slot objects that each carry a MechaUpGradeMeterials component; UIShowUpGradeMaterial
	/// indexes slots 0 to 2, so the list needs at least three entries.
	/// </summary>
	public List<GameObject> upGradeMeterialsList;

	public Text MechaName;
	public Text MechaLecvel;
	public Slider MechaStar;
	public Image Skill;
	public Image SkillIcon;
	public Text SkillName;
	public Text SkillLevel;

	public Image Cannon;
	public Image CannonIcon;
	public Text CannonName;
	public Text CannonLevel;
	public Text consumeCoin;
	public GameObject NotNeedMaterials;

	public GameObject ParticleIdel;
	public GameObject ParticleUpLv;

	/// <summary>
	/// Root of the cannon prefab instance; cannonObj is its first child and may be moved under the
	/// mecha, so a refresh destroys both.
	/// </summary>
	private GameObject tempCannon ;
	private GameObject cannonObj;

	/// <summary>
	/// 初始化 机甲数据
	/// </summary>
	private void InitMechaPageModel()
	{
		// Fetches the model only once; later calls keep the first reference even if the
		// controller's MechaPageModel later returns a different object.
		if (mechaPageModel != null)
		{
			return;
		}
		mechaPageModel = MechaPageController.Instance.MechaPageModel;
	}
	/// <summary>
	/// 初始化机甲 主界面 静态UI
	/// </summary>
	private void InitUi()
	{
		MechaName.text = mechaPageModel.MechaName;
		// Shows level against cap, e.g. level 5 with cap 30 gives "Lv.5/30".
		MechaLecvel.text = "Lv."+mechaPageModel.MechaLevel+"/"+mechaPageModel.MechaMaxLevel;
		MechaStar.value = mechaPageModel.MechaStarLevel;
		MechaPageController.Instance.UIMechaNameColor (mechaPageModel.MechaStarLevel,MechaName);
		MechaPageController.Instance.UIMechaSkillColor(mechaPageModel.MechaSkillLevel,Skill);
		SkillName.text = mechaPageModel.MechaSkillName;
		SkillLevel.text = "Lv."+mechaPageModel.MechaSkillLevel;
		SkillIcon.sprite = UICommonUtils.LoadSprite (mechaPageModel.MechaSkillImage);

		MechaPageController.Instance.UIConnonIconColor(mechaPageModel.CannonStageLevel,Cannon);
		CannonName.text = mechaPageModel.CannonName;
		// Stage first, then star, e.g. stage 2 and star 3 give "2阶3星".
		CannonLevel.text = mechaPageModel.CannonStageLevel+"阶"+mechaPageModel.CannonStarLevel+"星";
		CannonIcon.sprite = UICommonUtils.LoadSprite (mechaPageModel.CannonImage);

		// "f0" rounds to no decimals, so 1234.6 shows as 1235; "f2" keeps two decimals, and CRT
		// and Pierce get a percent sign.
		nowMecha.FirePower.text = mechaPageModel.MechaFirePower.ToString("f0");
		nowMecha.ATK.text = mechaPageModel.MechaATK.ToString("0");
		nowMecha.CRT.text = mechaPageModel.MechaCRT.ToString ("f2")+"%";
		nowMecha.FireRate.text = mechaPageModel.MechaFireRate.ToString ("f2");
		nowMecha.Pierce.text = mechaPageModel.MechaPierce.ToString ("f2")+"%";
		nowMecha.Clip.text = mechaPageModel.MechaClip.ToString ("f0");
		nowMecha.Acc.text = mechaPageModel.MechaAcc.ToString ("f2");
		nowMecha.Reload.text = mechaPageModel.MechaReload.ToString ("f2");

		// Each gain gets a "+" prefix, then SetDataActive hides it when it is below 0.1, so a stat
		// that does not grow at the next level shows nothing.
		nextMecha.FirePower.text = "+"+mechaPageModel.NextMechaFirePower.ToString("f0");
		SetDataActive (nextMecha.FirePower.gameObject,mechaPageModel.NextMechaFirePower);
		nextMecha.ATK.text = "+"+mechaPageModel.NextMechaATK.ToString("0");
		SetDataActive (nextMecha.ATK.gameObject,mechaPageModel.NextMechaATK);
		nextMecha.CRT.text = "+"+mechaPageModel.NextMechaCRT.ToString ("f2")+"%";
		SetDataActive (nextMecha.CRT.gameObject,mechaPageModel.NextMechaCRT);
		nextMecha.FireRate.text = "+"+mechaPageModel.NextMechaFireRate.ToString ("f2");
		SetDataActive (nextMecha.FireRate.gameObject,mechaPageModel.NextMechaFireRate );
		nextMecha.Pierce.text = "+"+mechaPageModel.NextMechaPierce.ToString ("f2")+"%";
		SetDataActive (nextMecha.Pierce.gameObject,mechaPageModel.NextMechaPierce );
		nextMecha.Clip.text = "+"+mechaPageModel.NextMechaClip.ToString ("f0");
		SetDataActive (nextMecha.Clip.gameObject,mechaPageModel.NextMechaClip);
		nextMecha.Acc.text = "+"+mechaPageModel.NextMechaAcc.ToString ("f2");
		SetDataActive (nextMecha.Acc.gameObject, mechaPageModel.NextMechaAcc);
		nextMecha.Reload.text = "+"+mechaPageModel.NextMechaReload.ToString ("f2");
		SetDataActive (nextMecha.Reload.gameObject,mechaPageModel.NextMechaReload);

		playerAdd.pFightPower.text = "+"+mechaPageModel.pFightPower.ToString();
		SetDataActive (playerAdd.pFightPower.gameObject,mechaPageModel.pFightPower);
		playerAdd.pHP.text = "+"+mechaPageModel.pHP.ToString();
		SetDataActive (playerAdd.pHP.gameObject,mechaPageModel.pHP);
		playerAdd.pDEF.text = "+"+mechaPageModel.pDEF.ToString();
		SetDataActive (playerAdd.pDEF.gameObject,mechaPageModel.pDEF);
		playerAdd.pCRT.text = "+"+mechaPageModel.pCRT.ToString("f2")+"%";
		SetDataActive (playerAdd.pCRT.gameObject,mechaPageModel.pCRT);
		playerAdd.pReload.text = "+"+mechaPageModel.pReload.ToString("f2")+"%";
		SetDataActive (playerAdd.pReload.gameObject,mechaPageModel.pReload);
		playerAdd.pItemCD.text = "+"+mechaPageModel.pItemCD.ToString("f2")+"%";
		SetDataActive (playerAdd.pItemCD.gameObject,mechaPageModel.pItemCD);
		playerAdd.pMove.text = "+"+mechaPageModel.pMove.ToString("f2")+"%";
		SetDataActive (playerAdd.pMove.gameObject,mechaPageModel.pMove);
		playerAdd.pDR.text = "+"+mechaPageModel.pDR.ToString("f2")+"%";
		SetDataActive (playerAdd.pDR.gameObject,mechaPageModel.pDR);
	}

	/// <summary>
	/// Shows obj only when the value is at least 0.1: 0.05 or any negative value hides it, and 0.1
	/// shows it.
	/// </summary>
	private void SetDataActive(GameObject obj,double doubles)
	{
		if (doubles < 0.1)
		{
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
		}
	}

	private void UIShowUpGradeMaterial()
	{
		CommonItemModel comModel = null;
		int count = mechaPageModel.MechaCostItemList.Count;
		MechaMatBaseModel matBaseModel = null;
		// Always walks exactly three slots: the first count slots get a cost item and the rest are
		// hidden; cost items beyond the third are not shown.
		for (int i = 0; i < 3; i++)
		{
			if (i < count)
			{
                comModel = mechaPageModel.MechaCostItemList[i];
                // Looks up the material's base data only to pass its ColorLevel to the slot.
                matBaseModel = MechaMatBll.Instance.GetMechaMaterial(comModel.ItemID);
				upGradeMeterialsList[i].SetActive(true);
				MechaUpGradeMeterials upGradeMeterial = upGradeMeterialsList[i].GetComponent<MechaUpGradeMeterials>();

				upGradeMeterial.InitData(comModel.ItemType,comModel.ItemID,comModel.ItemNumber,matBaseModel.ColorLevel);
			}
			else
			{
				upGradeMeterialsList[i].SetActive(false);
			}
		}
		// The no-materials notice appears only when the cost list is empty.
		if (count <= 0)
		{
			NotNeedMaterials.SetActive(true);
		}
		else
		{
			NotNeedMaterials.SetActive(false);
		}
		// Shows only the first entry of MechaCostReList; when that list is empty, consumeCoin
		// keeps whatever text it had before.
		if (mechaPageModel.MechaCostReList.Count != 0)
		{
			consumeCoin.text = mechaPageModel.MechaCostReList[0].ItemNumber.ToString();
		}
	}
	/// <summary>
	/// 展示模型初始化模型的创建
	/// </summary>
	public void Init3DModel()
	{
		// Uses the currently equipped mecha; its mechaId and cannonId build the two resource paths
		// below.
		PlayerMechaModel mechaModel = MechaSystemManager.Instance.GetPlayerMechaModel(MechaSystemManager.Instance.equipPlayerMechaID);

		string mechaPath = "Mecha/Mecha_"+mechaModel.mechaId;
		ShowModelController.Instance.Creat3DShowMecha (mechaPath);

		string cannonPath = "Prefabs/3DShow/Cannon/Cannon_"+mechaModel.cannonId;
		// cannonObj may have been reparented out of tempCannon on the last refresh, so destroying
		// the root alone would leave it behind.
		if (tempCannon != null)
		{
			Destroy(tempCannon);
		}
		if (cannonObj != null)
		{
			Destroy(cannonObj);
		}
		tempCannon = Instantiate(Resources.Load(cannonPath),Vector3.zero,Quaternion.identity) as GameObject;
		// The prefab's first child is the part that gets attached; the wrapper root stays at the
		// world origin.
		cannonObj = tempCannon.transform.GetChild (0).gameObject;
		// Attaches the cannon to the scene object named with this mechaId when one exists;
		// otherwise the cannon stays under tempCannon at the origin.
		if (GameObject.Find("ArtilleryMecha_"+mechaModel.mechaId))
		{
			GameObject host = GameObject.Find("ArtilleryMecha_"+mechaModel.mechaId);
			cannonObj.transform.SetParent(host.transform);
			cannonObj.transform.localPosition = Vector3.zero;
			cannonObj.transform.localScale = Vector3.one;
			Quaternion qua = new Quaternion(0,0,0,0);
			cannonObj.transform.rotation = qua;
		}
	}
	/// <summary>
	/// 更新数据
	/// </summary>
	public void UpdataMechaMainPage()
	{
		// Order matters: the model must be cached before InitUi and UIShowUpGradeMaterial read it.
		InitMechaPageModel ();
		InitUi ();
		UIShowUpGradeMaterial ();
		Init3DModel ();
	}
}
