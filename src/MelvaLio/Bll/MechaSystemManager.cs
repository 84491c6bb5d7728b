/*
 * Keeps the player's mecha state in one shared singleton: static configuration tables read from
 * SQLite, the player's mechas keyed by player mecha id, the single cannon record and which mecha
 * is equipped. InitData fills the configuration dictionaries when the singleton is created, and
 * InitPlayerMechaData and InitPlayerMechaMatData load player state from server SFS objects. Each
 * Request method checks what it can locally and, for most, copies the cost into
 * costReList/costItemList. It then registers a response handler under a command name and sends the
 * request; a true result only means the request was sent. Each response handler unregisters
 * itself, and on success deducts the stored costs from the local resource and material stores and
 * applies the server's new values. It then passes the result to ProcessHandler under the same
 * command name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using MelvaLio.Dal;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript.Connection;
namespace MelvaLio.Bll
{
	/// <summary>
	/// Singleton holding mecha configuration and player mecha state; Initialize runs InitData, so
	/// every configuration dictionary is built or left null before any lookup.
	/// </summary>
	public class MechaSystemManager : Singleton<MechaSystemManager>
	{
		/// <summary>
		/// The cannon upgrade's type argument is compared against these same values: 1 checks and
		/// deducts resources, 2 checks and deducts mecha materials.
		/// </summary>
		public const int USE_GOLD = 1;
		public const int USE_ITEM = 2;
		public const int LEVEL_UP = 1;
		public const int STAR_UP = 2;
		/// <summary>
		/// The cannon skin limit in RequestChangePlayerCannonId divides by the same number, 11,
		/// written as a literal.
		/// </summary>
		public const int PER_SATR_LEVEL = 11;
		public const int MECHA_UNIT_COUNT = 7;
		/// <summary>
		/// Command names used both to register and unregister the one-shot response handlers and to
		/// tag results passed to ProcessHandler; a request and its handler must use the same name.
		/// </summary>
		public readonly string GetPlayerMecha = "GetPlayerMecha";
		public readonly string MechaLevelUpGrade = "MechaLevelUpGrade";
		public readonly string MechaStarUpGrade = "MechaStarUpGrade";
		public readonly string MechaUnitUpGrade = "MechaUnitUpGrade";
		public readonly string MechaCannonUpGrade = "MechaCannonUpGrade";
		public readonly string MechaSkillUpGrade = "MechaSkillUpGrade";
		public readonly string ChangeEquipMecha = "ChangeEquipMecha";
		public readonly string ChangeCannonSkin = "ChangeCannonSkin";
		
		/// <summary>
		/// Replaced with a new list by each successful unit upgrade response, and null until the
		/// first one arrives.
		/// </summary>
		private List<UnitSlotMachineModel> slotMachineResult;
		private Dictionary<long, PlayerMechaModel> playerMechaDic = new Dictionary<long, PlayerMechaModel>();
		private PlayerMechaCannonModel playerMechaCannon = new PlayerMechaCannonModel();
		private bool mechaSystemIsActive;
		private int unLockMechaSection;
		/// <summary>
		/// Cost snapshot shared by all request kinds: a request fills these lists and the next
		/// success response deducts whatever they hold, so they reflect the most recent request
		/// sent.
		/// </summary>
		public List<CommonItemModel> costReList = new List<CommonItemModel>();
		public List<CommonItemModel> costItemList = new List<CommonItemModel>();
		public Dictionary<int, Dictionary<int, MechaUnitUpGradeModel>> mechaUnitUpGradeDic;
		public Dictionary<int, MechaBaseDataModel> mechaBaseDataDic;
		public Dictionary<int, MechaSkillBaseDataModel> mechaSkillBaseDataDic;
		public Dictionary<int, Dictionary<int, MechaSkillUpGradeModel>> mechaSkillUpGradeDic;
		private Dictionary<int, MechaLevelUpGradeModel> mechaLevelUpGradeDic;
		public Dictionary<int, MechaStarUpGradeModel> mechaStarUpGradeDic;
		public Dictionary<int, MechaCannonUpGradeModel> mechaCannonUpGradeDic;
		public Dictionary<int, MechaCannonBaseDataModel> mechaCannonBaseDataDic;
		public Dictionary<int, MechaStarEffectModel> mechaStarEffectDic;
		public Dictionary<long, PlayerMechaModel> PlayerMechaDic
		{
			get
			{
				return this.playerMechaDic;
			}
		}
		public PlayerMechaCannonModel PlayerMechaCannon
		{
			get
			{
				return this.playerMechaCannon;
			}
		}
		/// <summary>
		/// Set from the first mecha with useType 1 when player data loads, reset to 0 by
		/// ClearMechaData, and used as the key for equip and cannon skin changes.
		/// </summary>
		public long equipPlayerMechaID;
		public List<UnitSlotMachineModel> SlotMachineResult
		{
			get
			{
				return this.slotMachineResult;
			}
		}
		/// <summary>
		/// Looks up the equipped id on every read, so it returns null when nothing is equipped or
		/// the id is not in the dictionary.
		/// </summary>
		public PlayerMechaModel playerCurrentMecha
		{
			get
			{
				return this.GetPlayerMechaModel(this.equipPlayerMechaID);
			}
		}
		public bool MechaSystemIsActive
		{
			get
			{
				return this.mechaSystemIsActive;
			}
		}
		public int UnLockMechaSection
		{
			get
			{
				return this.unLockMechaSection;
			}
		}
		/// <summary>
		/// Filled only by a successful cannon upgrade response, as the before state, the counts of
		/// normal and critical results, and the experience gained, for the caller to display.
		/// </summary>
		public int beforeExp;
		public int beforeLevel;
		public int totalExp;
		public int normalCount;
		public int smallCrtCount;
		public int bigCrtCount;
		public int levelCrtCount;
		/// <summary>
		/// Runs once, when the singleton instance is created.
		/// </summary>
		protected override void Initialize()
		{
			this.InitData();
		}
		public void Start()
		{
		}
		/// <summary>
		/// Each of these loaders reads a whole configuration table through the shared SQLite
		/// connection; any failure surfaces as an exception to InitData.
		/// </summary>
		private DataTable GetMechaBaseData()
		{
			string query = "select * from mechabasedataconfig";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		private DataTable GetMechaUnitUpGradeData()
		{
			string query = "select * from mechaunitupgradeconfig";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		private DataTable GetMechaLevelUpGradeData()
		{
			string query = "select * from mechalevelupgradeconfig;";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		private DataTable GetMechaStarUpGradeData()
		{
			string query = "select * from mechastarupgradeconfig;";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		private DataTable GetMechaCannonUpGradeData()
		{
			string query = "select * from mechacannonupgradeconfig;";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		private DataTable GetMechaStarEffect()
		{
			string query = "select * from mechastareffectconfig;";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		private DataTable GetMechaSkillBaseData()
		{
			string query = "select * from mechaskillbasedataconfig;";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		private DataTable GetMechaSkillUpGradeData()
		{
			string query = "select * from mechaskillleveldataconfig;";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		private DataTable GetMechaCannonBaseData()
		{
			string query = "select * from mechacannonbasedataconfig;";
			SqliteDatabase sqlite = GameBaseDal.GetSqliteDatabase();
			return sqlite.ExecuteQuery(query);
		}
		/// <summary>
		/// Loads the nine tables in a fixed order, each into a fresh dictionary; if a query throws,
		/// the method returns at once, leaving that table's dictionary and all later ones unset.
		/// Lookup methods treat a null dictionary as "not found".
		/// </summary>
		private void InitData()
		{
			DataTable dt = null;
			try
			{
				dt = this.GetMechaBaseData();
			}
			catch (Exception)
			{
				return;
			}
			this.mechaBaseDataDic = new Dictionary<int, MechaBaseDataModel>();
			MechaBaseDataModel info = null;
			// Keyed by mechaId; a duplicate key in the table makes Dictionary.Add throw, and that
			// exception is not caught here.
			foreach (DataRow dataRow in dt.Rows)
			{
				info = new MechaBaseDataModel(dataRow);
				this.mechaBaseDataDic.Add(info.mechaId, info);
			}
			try
			{
				dt = this.GetMechaUnitUpGradeData();
			}
			catch (Exception)
			{
				return;
			}
			this.mechaUnitUpGradeDic = new Dictionary<int, Dictionary<int, MechaUnitUpGradeModel>>();
			MechaUnitUpGradeModel info2 = null;
			// Two-level index: the outer key is the unit type, created on first sight, and the
			// inner key is the level, so lookups go unit type, then level.
			foreach (DataRow dataRow2 in dt.Rows)
			{
				info2 = new MechaUnitUpGradeModel(dataRow2);
				if (!this.mechaUnitUpGradeDic.ContainsKey(info2.unitType))
				{
					this.mechaUnitUpGradeDic.Add(info2.unitType, new Dictionary<int, MechaUnitUpGradeModel>());
				}
				this.mechaUnitUpGradeDic[info2.unitType].Add(info2.Lv, info2);
			}
			try
			{
				dt = this.GetMechaLevelUpGradeData();
			}
			catch (Exception)
			{
				return;
			}
			// Keyed by the current level: the row for level n gives the cost of going from n to
			// n+1, as RequestPlayerMechaLevelUpGrade reads it.
			this.mechaLevelUpGradeDic = new Dictionary<int, MechaLevelUpGradeModel>();
			MechaLevelUpGradeModel info3 = null;
			foreach (DataRow dataRow3 in dt.Rows)
			{
				info3 = new MechaLevelUpGradeModel(dataRow3);
				this.mechaLevelUpGradeDic.Add(info3.Lv, info3);
			}
			try
			{
				dt = this.GetMechaStarUpGradeData();
			}
			catch (Exception)
			{
				return;
			}
			this.mechaStarUpGradeDic = new Dictionary<int, MechaStarUpGradeModel>();
			MechaStarUpGradeModel info4 = null;
			foreach (DataRow dataRow4 in dt.Rows)
			{
				info4 = new MechaStarUpGradeModel(dataRow4);
				this.mechaStarUpGradeDic.Add(info4.star, info4);
			}
			try
			{
				dt = this.GetMechaCannonUpGradeData();
			}
			catch (Exception)
			{
				return;
			}
			this.mechaCannonUpGradeDic = new Dictionary<int, MechaCannonUpGradeModel>();
			MechaCannonUpGradeModel info5 = null;
			foreach (DataRow dataRow5 in dt.Rows)
			{
				info5 = new MechaCannonUpGradeModel(dataRow5);
				this.mechaCannonUpGradeDic.Add(info5.Lv, info5);
			}
			try
			{
				dt = this.GetMechaStarEffect();
			}
			catch (Exception)
			{
				return;
			}
			// Keyed by star level; each row gives the mecha level cap and the highest mecha id
			// that can be equipped at that star.
			this.mechaStarEffectDic = new Dictionary<int, MechaStarEffectModel>();
			MechaStarEffectModel info6 = null;
			foreach (DataRow dataRow6 in dt.Rows)
			{
				info6 = new MechaStarEffectModel(dataRow6);
				this.mechaStarEffectDic.Add(info6.starLevel, info6);
			}
			try
			{
				dt = this.GetMechaSkillBaseData();
			}
			catch (Exception)
			{
				return;
			}
			this.mechaSkillBaseDataDic = new Dictionary<int, MechaSkillBaseDataModel>();
			MechaSkillBaseDataModel info7 = null;
			foreach (DataRow dataRow7 in dt.Rows)
			{
				info7 = new MechaSkillBaseDataModel(dataRow7);
				this.mechaSkillBaseDataDic.Add(info7.skillId, info7);
			}
			try
			{
				dt = this.GetMechaSkillUpGradeData();
			}
			catch (Exception)
			{
				return;
			}
			// Keyed by skill id, then by source level; mecha skills and cannon skills share this
			// dictionary and are told apart by the 1000 and 2000 id offsets added in the getters.
			this.mechaSkillUpGradeDic = new Dictionary<int, Dictionary<int, MechaSkillUpGradeModel>>();
			MechaSkillUpGradeModel info8 = null;
			foreach (DataRow dataRow8 in dt.Rows)
			{
				info8 = new MechaSkillUpGradeModel(dataRow8);
				if (!this.mechaSkillUpGradeDic.ContainsKey(info8.skillId))
				{
					this.mechaSkillUpGradeDic.Add(info8.skillId, new Dictionary<int, MechaSkillUpGradeModel>());
				}
				this.mechaSkillUpGradeDic[info8.skillId].Add(info8.sourceLevel, info8);
			}
			try
			{
				dt = this.GetMechaCannonBaseData();
			}
			catch (Exception)
			{
				return;
			}
			this.mechaCannonBaseDataDic = new Dictionary<int, MechaCannonBaseDataModel>();
			MechaCannonBaseDataModel info9 = null;
			foreach (DataRow dataRow9 in dt.Rows)
			{
				info9 = new MechaCannonBaseDataModel(dataRow9);
				this.mechaCannonBaseDataDic.Add(info9.cannonId, info9);
			}
		}
		/// <summary>
		/// Rebuilds player mecha state from the server payload: the mecha list sets
		/// mechaSystemIsActive, the cannon object replaces playerMechaCannon, and then the equipped
		/// mecha is chosen.
		/// </summary>
		public void InitPlayerMechaData(object parameter)
		{
			ISFSObject param = parameter as ISFSObject;
			if (param == null)
			{
				return;
			}
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = param.GetBool("success");
			ISFSArray array = param.GetSFSArray("mechaData");
			// Cleared before reading, so mechas missing from the new payload do not survive a
			// reload.
			this.playerMechaDic.Clear();
			if (array != null)
			{
				// A non-empty array marks the system active; an empty or missing array goes
				// through ClearMechaData, which also resets equipPlayerMechaID to 0.
				if (array.Size() > 0)
				{
					this.mechaSystemIsActive = true;
				}
				else
				{
					this.ClearMechaData();
					this.mechaSystemIsActive = false;
				}
				for (int i = 0; i < array.Size(); i++)
				{
					PlayerMechaModel info = new PlayerMechaModel(array.GetSFSObject(i));
					this.playerMechaDic.Add(info.playerMechaId, info);
				}
			}
			else
			{
				this.ClearMechaData();
				this.mechaSystemIsActive = false;
			}
			ISFSObject mechaCannonObject = param.GetSFSObject("cannonData");
			// Set to null first so a payload without cannonData leaves no cannon rather than the
			// previous one.
			this.playerMechaCannon = null;
			if (mechaCannonObject != null)
			{
				this.playerMechaCannon = new PlayerMechaCannonModel(mechaCannonObject);
			}
			// Takes the first mecha with useType 1 in dictionary enumeration order; if none has
			// it, equipPlayerMechaID keeps whatever value it already had.
			foreach (PlayerMechaModel model in this.playerMechaDic.Values)
			{
				if (model.useType == 1)
				{
					this.equipPlayerMechaID = model.playerMechaId;
					break;
				}
			}
		}
		/// <summary>
		/// Reads the unlock value and hands the material array to PlayerMechaMatBll; the material
		/// store is left unchanged when the array is absent.
		/// </summary>
		public void InitPlayerMechaMatData(object parameter)
		{
			ISFSObject param = parameter as ISFSObject;
			this.unLockMechaSection = param.GetInt("unlock");
			ISFSArray array = param.GetSFSArray("mechaMatData");
			if (array != null)
			{
				PlayerMechaMatBll.InitData(array);
			}
		}
		/// <summary>
		/// Checks the level caps, then that every material and resource cost for the mecha's
		/// current level is affordable, stopping at the first shortfall and returning that check's
		/// result. Only then does it store the costs and send the request.
		/// </summary>
		public ResultActionModel RequestPlayerMechaLevelUpGrade(long playerMechaId)
		{
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = false;
			PlayerMechaModel model = this.GetPlayerMechaModel(playerMechaId);
			// The global maximum level is checked first, then the cap for the mecha's current star
			// level.
			if (model.mechaLv >= Singleton<SystemConfigBll>.Instance.MechaMaxLevel)
			{
				result.ErrorCode = 56003;
				return result;
			}
			MechaStarEffectModel starEffectModel = this.GetMechaStarEffectModel(model.mechaStarLv);
			if (model.mechaLv >= starEffectModel.levelLimit)
			{
				result.ErrorCode = 56004;
				return result;
			}
			// The cost row is looked up by the current level, not the target level.
			MechaLevelUpGradeModel mechaLevelUpGradeModel = this.GetMechaLevelUpGradeModel(model.mechaLv);
			for (int i = 0; i < mechaLevelUpGradeModel.costItemList.Count; i++)
			{
				result = PlayerMechaMatBll.CheckPlayerMechaMatIsEnough(mechaLevelUpGradeModel.costItemList[i].ItemID, mechaLevelUpGradeModel.costItemList[i].ItemNumber);
				if (!result.IsSuccess)
				{
					return result;
				}
			}
			for (int j = 0; j < mechaLevelUpGradeModel.costReList.Count; j++)
			{
				result = PlayerResourceBll.CheckPlayerResourceIsEnough((ResourceTypeEnum)mechaLevelUpGradeModel.costReList[j].ItemID, mechaLevelUpGradeModel.costReList[j].ItemNumber);
				if (!result.IsSuccess)
				{
					return result;
				}
			}
			// Copies the configured costs into the shared lists so the response handler can deduct
			// them without looking the level up again; by then the level may already have changed.
			this.costReList.Clear();
			this.costItemList.Clear();
			for (int k = 0; k < mechaLevelUpGradeModel.costReList.Count; k++)
			{
				this.costReList.Add(mechaLevelUpGradeModel.costReList[k]);
			}
			for (int l = 0; l < mechaLevelUpGradeModel.costItemList.Count; l++)
			{
				this.costItemList.Add(mechaLevelUpGradeModel.costItemList[l]);
			}
			NetSupplement.RegisterHandler(this.MechaLevelUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaLevelUpGrade));
			NetMessageHandle.Instance.RequestMechaLevelUpGrade(playerMechaId);
			// Overwrites whatever the last affordability check returned, so a true result here
			// means only that the request was sent.
			result.IsSuccess = true;
			return result;
		}
		/// <summary>
		/// On success, deducts the stored resource and material costs, then sets the level the
		/// server reports on the mecha named in the response and recomputes its derived values
		/// through UpdateInfo.
		/// </summary>
		private void HandleRequestPlayerMechaLevelUpGrade(object parameter)
		{
			// Unregisters first so the handler runs only once per request; a new delegate built on
			// the same instance and method compares equal to the registered one.
			NetSupplement.UnregisterHandler(this.MechaLevelUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaLevelUpGrade));
			ISFSObject param = parameter as ISFSObject;
			if (param == null)
			{
				return;
			}
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = param.GetBool("success");
			if (result.IsSuccess)
			{
				for (int i = 0; i < this.costReList.Count; i++)
				{
					PlayerResourceBll.RemovePlayerResource((ResourceTypeEnum)this.costReList[i].ItemID, this.costReList[i].ItemNumber);
				}
				for (int j = 0; j < this.costItemList.Count; j++)
				{
					PlayerMechaMatBll.RemovePlayerMechaMat(this.costItemList[j].ItemID, this.costItemList[j].ItemNumber);
				}
				int level = param.GetInt("level");
				long playerMechaId = param.GetLong("pMechaId");
				this.GetPlayerMechaModel(playerMechaId).SetMechaLv(level);
				this.GetPlayerMechaModel(playerMechaId).UpdateInfo();
			}
			else
			{
				int errorCode = param.GetInt("errorCode");
				result.ErrorCode = errorCode;
			}
			this.ProcessHandler(this.MechaLevelUpGrade, result);
		}
		/// <summary>
		/// Refuses when the star level has reached the configured maximum, then checks only the
		/// material costs for the current star level. Resource costs are not checked, and
		/// costReList is cleared, so the handler deducts materials only.
		/// </summary>
		public ResultActionModel RequestPlayerMechaStarUpGrade(long playerMechaId)
		{
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = false;
			PlayerMechaModel model = this.GetPlayerMechaModel(playerMechaId);
			if (model.mechaStarLv >= this.GetSatrLimit())
			{
				result.ErrorCode = 56005;
				return result;
			}
			MechaStarUpGradeModel mechaStarUpGradeModel = this.GetMechaStarUpGradeModel(model.mechaStarLv);
			for (int i = 0; i < mechaStarUpGradeModel.costItemList.Count; i++)
			{
				result = PlayerMechaMatBll.CheckPlayerMechaMatIsEnough(mechaStarUpGradeModel.costItemList[i].ItemID, mechaStarUpGradeModel.costItemList[i].ItemNumber);
				if (!result.IsSuccess)
				{
					return result;
				}
			}
			this.costReList.Clear();
			this.costItemList.Clear();
			for (int j = 0; j < mechaStarUpGradeModel.costItemList.Count; j++)
			{
				this.costItemList.Add(mechaStarUpGradeModel.costItemList[j]);
			}
			NetSupplement.RegisterHandler(this.MechaStarUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaStarUpGrade));
			NetMessageHandle.Instance.RequestMechaStarUpGrade(playerMechaId);
			result.IsSuccess = true;
			return result;
		}
		private void HandleRequestPlayerMechaStarUpGrade(object parameter)
		{
			NetSupplement.UnregisterHandler(this.MechaStarUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaStarUpGrade));
			ISFSObject param = parameter as ISFSObject;
			if (param == null)
			{
				return;
			}
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = param.GetBool("success");
			if (result.IsSuccess)
			{
				for (int i = 0; i < this.costReList.Count; i++)
				{
					PlayerResourceBll.RemovePlayerResource((ResourceTypeEnum)this.costReList[i].ItemID, this.costReList[i].ItemNumber);
				}
				for (int j = 0; j < this.costItemList.Count; j++)
				{
					PlayerMechaMatBll.RemovePlayerMechaMat(this.costItemList[j].ItemID, this.costItemList[j].ItemNumber);
				}
				long playerMechaId = param.GetLong("pMechaId");
				// Raises the star level locally by exactly one rather than reading a level from
				// the response.
				this.GetPlayerMechaModel(playerMechaId).mechaStarLv++;
				this.GetPlayerMechaModel(playerMechaId).UpdateInfo();
			}
			else
			{
				int errorCode = param.GetInt("errorCode");
				result.ErrorCode = errorCode;
			}
			this.ProcessHandler(this.MechaStarUpGrade, result);
		}
		/// <summary>
		/// Sends the request with no local checks and no cost snapshot; its handler applies no
		/// local change on success and only reports the result.
		/// </summary>
		public ResultActionModel RequestPlayerMechaSkillUpGrade()
		{
			ResultActionModel result = new ResultActionModel();
			NetSupplement.RegisterHandler(this.MechaSkillUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaSkillUpGrade));
			NetMessageHandle.Instance.RequestMechaSkillUpGrade();
			result.IsSuccess = true;
			return result;
		}
		private void HandleRequestPlayerMechaSkillUpGrade(object parameter)
		{
			NetSupplement.UnregisterHandler(this.MechaSkillUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaSkillUpGrade));
			ISFSObject param = parameter as ISFSObject;
			if (param == null)
			{
				return;
			}
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = param.GetBool("success");
			if (result.IsSuccess)
			{
			}
			else
			{
				int errorCode = param.GetInt("errorCode");
				result.ErrorCode = errorCode;
			}
			this.ProcessHandler(this.MechaSkillUpGrade, result);
		}
		/// <summary>
		/// num repeats the current level's cost: for example, a cost of 5 of an item with num 10
		/// checks and later deducts 50. Multi-upgrades need the VIP effect checked here, and upType
		/// must match the upgrade type of the current cannon level.
		/// </summary>
		public ResultActionModel RequestPlayerMechaCannonUpGrade(int type, int num, int upType)
		{
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = false;
			// The cost row is taken from the cannon's current level, so a multi-upgrade charges
			// num times that one level's cost even if the server moves through several levels.
			MechaCannonUpGradeModel mechaCannonUpGradeModel = this.GetMechaCannonUpGradeModel(this.playerMechaCannon.cannonLevel);
			if (num > 1)
			{
				if (!Singleton<VIPManager>.Instance.GetVIPEffectBoolByLevel(17, Singleton<PlayerData>.Instance.BaseData.UserVIPLevel))
				{
					int level = Singleton<VIPManager>.Instance.GetEffectChangeLevel(VIPModuleEnum.MechaCannonOneKey, 0);
					string msg = string.Format("VIP等级达到{0}解锁一键培养功能", level);
					result.SetErrorMsg(msg);
					return result;
				}
			}
			// Checked after the VIP gate, so a player below the VIP requirement gets the VIP
			// message even at the maximum level.
			if (this.playerMechaCannon.cannonLevel >= Singleton<SystemConfigBll>.Instance.MechaMaxCannonLevel)
			{
				result.ErrorCode = 56003;
				return result;
			}
			if (upType != mechaCannonUpGradeModel.upGradeType)
			{
				result.ErrorCode = 56007;
				return result;
			}
			this.costReList.Clear();
			this.costItemList.Clear();
			// Only type 1 (resources) or type 2 (materials) fills a cost list; any other type
			// sends the request with both lists empty, and nothing is deducted locally.
			if (type == 1)
			{
				using (List<CommonItemModel>.Enumerator enumerator = mechaCannonUpGradeModel.costReList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						CommonItemModel item = enumerator.Current;
						result = PlayerResourceBll.CheckPlayerResourceIsEnough((ResourceTypeEnum)item.ItemID, item.ItemNumber * num);
						if (!result.IsSuccess)
						{
							return result;
						}
					}
				}
				for (int i = 0; i < mechaCannonUpGradeModel.costReList.Count; i++)
				{
					// Builds a new model from the configured one and scales that, so the
					// configuration entry's own number stays unscaled.
					CommonItemModel tempModel = new CommonItemModel(mechaCannonUpGradeModel.costReList[i]);
					tempModel.SetItemNumber(tempModel.ItemNumber * num);
					this.costReList.Add(tempModel);
				}
			}
			if (type == 2)
			{
				using (List<CommonItemModel>.Enumerator enumerator2 = mechaCannonUpGradeModel.costItemList.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						CommonItemModel item2 = enumerator2.Current;
						result = PlayerMechaMatBll.CheckPlayerMechaMatIsEnough(item2.ItemID, item2.ItemNumber * num);
						if (!result.IsSuccess)
						{
							return result;
						}
					}
				}
				for (int j = 0; j < mechaCannonUpGradeModel.costItemList.Count; j++)
				{
					CommonItemModel tempModel2 = new CommonItemModel(mechaCannonUpGradeModel.costItemList[j]);
					tempModel2.SetItemNumber(tempModel2.ItemNumber * num);
					this.costItemList.Add(tempModel2);
				}
			}
			NetSupplement.RegisterHandler(this.MechaCannonUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaCannonUpGrade));
			NetMessageHandle.Instance.RequestMechaCannonUpGrade(type, num, upType);
			result.IsSuccess = true;
			return result;
		}
		private void HandleRequestPlayerMechaCannonUpGrade(object parameter)
		{
			NetSupplement.UnregisterHandler(this.MechaCannonUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaCannonUpGrade));
			ISFSObject param = parameter as ISFSObject;
			if (param == null)
			{
				return;
			}
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = param.GetBool("success");
			if (result.IsSuccess)
			{
				for (int i = 0; i < this.costReList.Count; i++)
				{
					PlayerResourceBll.RemovePlayerResource((ResourceTypeEnum)this.costReList[i].ItemID, this.costReList[i].ItemNumber);
				}
				for (int j = 0; j < this.costItemList.Count; j++)
				{
					PlayerMechaMatBll.RemovePlayerMechaMat(this.costItemList[j].ItemID, this.costItemList[j].ItemNumber);
				}
				// Keeps the before and after values and the per-outcome counts for display, then
				// computes the experience gained with GetTotalExp before overwriting the cannon's
				// level and experience.
				this.beforeExp = param.GetInt("beforeExp");
				this.beforeLevel = param.GetInt("beforeLevel");
				this.normalCount = param.GetInt("normal");
				this.smallCrtCount = param.GetInt("smallCrt");
				this.bigCrtCount = param.GetInt("bigCrt");
				this.levelCrtCount = param.GetInt("levelCrt");
				int level = param.GetInt("currLevel");
				int currentExp = param.GetInt("currExp");
				this.totalExp = this.GetTotalExp(this.beforeLevel, this.beforeExp, level, currentExp);
				this.playerMechaCannon.cannonLevel = level;
				this.playerMechaCannon.cannonExp = currentExp;
				this.playerMechaCannon.UpdateMechaCannonUpGradeInfo();
			}
			else
			{
				int errorCode = param.GetInt("errorCode");
				result.ErrorCode = errorCode;
			}
			this.ProcessHandler(this.MechaCannonUpGrade, result);
		}
		/// <summary>
		/// Needs at least one unit of the mecha below the mecha's level, then trainNum of the
		/// configured consumable item; trainNum above 1 also needs a VIP effect.
		/// </summary>
		public ResultActionModel RequestPlayerMechaUnitUpGrade(long playerMechaId, int trainNum)
		{
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = false;
			PlayerMechaModel model = this.GetPlayerMechaModel(playerMechaId);
			if (trainNum > 1)
			{
				if (!Singleton<VIPManager>.Instance.GetVIPEffectBoolByLevel(18, Singleton<PlayerData>.Instance.BaseData.UserVIPLevel))
				{
					int level = Singleton<VIPManager>.Instance.GetEffectChangeLevel(VIPModuleEnum.MechaCannonOneKey, 0);
					string msg = string.Format("VIP等级达到{0}解锁一键培养功能", level);
					result.SetErrorMsg(msg);
					return result;
				}
			}
			// result.IsSuccess becomes true if any unit qualifies; the loop does not stop early,
			// and a mecha with no units fails with the error code below.
			foreach (PlayerMechaUnitModel item in model.PlayerMechaUnitDic.Values)
			{
				if (item.unitLevel < model.mechaLv)
				{
					result.IsSuccess = true;
				}
			}
			if (!result.IsSuccess)
			{
				result.ErrorCode = 56006;
				return result;
			}
			// The item count checked and sent equals trainNum, one consumable per training.
			result = PlayerMechaMatBll.CheckPlayerMechaMatIsEnough(Singleton<SystemConfigBll>.Instance.MechaUnitUpGradeConsumeItemID, trainNum);
			if (!result.IsSuccess)
			{
				return result;
			}
			CommonItemModel item2 = new CommonItemModel(11, Singleton<SystemConfigBll>.Instance.MechaUnitUpGradeConsumeItemID, trainNum, 0);
			this.costReList.Clear();
			this.costItemList.Clear();
			this.costItemList.Add(item2);
			NetSupplement.RegisterHandler(this.MechaUnitUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaUnitUpGrade));
			NetMessageHandle.Instance.RequestMechaUnitUpGrade(playerMechaId, trainNum);
			result.IsSuccess = true;
			return result;
		}
		private void HandleRequestPlayerMechaUnitUpGrade(object parameter)
		{
			NetSupplement.UnregisterHandler(this.MechaUnitUpGrade, new ResponseHandlerDelegate(this.HandleRequestPlayerMechaUnitUpGrade));
			ISFSObject param = parameter as ISFSObject;
			if (param == null)
			{
				return;
			}
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = param.GetBool("success");
			if (result.IsSuccess)
			{
				for (int i = 0; i < this.costReList.Count; i++)
				{
					PlayerResourceBll.RemovePlayerResource((ResourceTypeEnum)this.costReList[i].ItemID, this.costReList[i].ItemNumber);
				}
				for (int j = 0; j < this.costItemList.Count; j++)
				{
					PlayerMechaMatBll.RemovePlayerMechaMat(this.costItemList[j].ItemID, this.costItemList[j].ItemNumber);
				}
				// Rebuilds the slot machine result from the response's slotMachine array, then
				// replaces the mecha's unit data with the server's unitData and recomputes its
				// derived values.
				this.slotMachineResult = new List<UnitSlotMachineModel>();
				UnitSlotMachineModel itemModel = new UnitSlotMachineModel();
				ISFSArray itemArr = param.GetSFSArray("slotMachine");
				for (int k = 0; k < itemArr.Count; k++)
				{
					itemModel = new UnitSlotMachineModel(itemArr.GetSFSObject(k));
					this.slotMachineResult.Add(itemModel);
				}
				long playerMechaId = param.GetLong("pMechaId");
				this.GetPlayerMechaModel(playerMechaId).InitMechaUnitDic(param.GetSFSArray("unitData"));
				this.GetPlayerMechaModel(playerMechaId).UpdateInfo();
			}
			else
			{
				int errorCode = param.GetInt("errorCode");
				result.ErrorCode = errorCode;
			}
			this.ProcessHandler(this.MechaUnitUpGrade, result);
		}
		/// <summary>
		/// Changes which mecha model the equipped player mecha uses. The new id must differ from
		/// the current one and must not exceed the unlock limit for the equipped mecha's current
		/// star level.
		/// </summary>
		public ResultActionModel RequestChangePlayerMecha(int newMechaId)
		{
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = false;
			PlayerMechaModel playerMecha = this.GetPlayerMechaModel(this.equipPlayerMechaID);
			int oldMechaId = playerMecha.mechaId;
			if (newMechaId == oldMechaId)
			{
				result.ErrorCode = 56009;
				return result;
			}
			MechaStarEffectModel starEffectModel = this.GetMechaStarEffectModel(playerMecha.mechaStarLv);
			if (newMechaId > starEffectModel.unLockMechaId)
			{
				result.ErrorCode = 56009;
				return result;
			}
			NetSupplement.RegisterHandler(this.ChangeEquipMecha, new ResponseHandlerDelegate(this.HandleRequestChangePlayerEquipMecha));
			NetMessageHandle.Instance.RequestChangePlayerEquipMecha(newMechaId, oldMechaId, Singleton<MechaSystemManager>.Instance.equipPlayerMechaID);
			result.IsSuccess = true;
			return result;
		}
		private void HandleRequestChangePlayerEquipMecha(object parameter)
		{
			NetSupplement.UnregisterHandler(this.ChangeEquipMecha, new ResponseHandlerDelegate(this.HandleRequestChangePlayerEquipMecha));
			ISFSObject param = parameter as ISFSObject;
			if (param == null)
			{
				return;
			}
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = param.GetBool("success");
			if (result.IsSuccess)
			{
				int newMechaId = param.GetInt("newMechaId");
				// Applies the change to whichever mecha is equipped when the response arrives, not
				// to an id carried in the response.
				this.playerMechaDic[this.equipPlayerMechaID].SetMechaId(newMechaId);
			}
			else
			{
				int errorCode = param.GetInt("errorCode");
				result.ErrorCode = errorCode;
			}
			this.ProcessHandler(this.ChangeEquipMecha, result);
		}
		/// <summary>
		/// Changes the equipped mecha's cannon skin; the new skin must differ from the current one
		/// and be within the range unlocked by cannon level.
		/// </summary>
		public ResultActionModel RequestChangePlayerCannonId(int newCannonId)
		{
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = false;
			int currentCannonId = this.GetPlayerMechaModel(this.equipPlayerMechaID).cannonId;
			if (newCannonId == currentCannonId)
			{
				result.ErrorCode = 56011;
				return result;
			}
			// Each 11 cannon levels unlock one more skin id: level 1 gives 0, level 12 gives 1,
			// level 23 gives 22 / 11 = 2.
			int maxAvailableCannonSkinId = (this.playerMechaCannon.cannonLevel - 1) / 11;
			if (newCannonId > maxAvailableCannonSkinId)
			{
				result.ErrorCode = 56011;
				return result;
			}
			NetSupplement.RegisterHandler(this.ChangeCannonSkin, new ResponseHandlerDelegate(this.HandleRequestChangePlayerEquipCannon));
			NetMessageHandle.Instance.RequestChangePlayerCannonSkin(newCannonId, currentCannonId, Singleton<MechaSystemManager>.Instance.equipPlayerMechaID);
			result.IsSuccess = true;
			return result;
		}
		private void HandleRequestChangePlayerEquipCannon(object parameter)
		{
			NetSupplement.UnregisterHandler(this.ChangeCannonSkin, new ResponseHandlerDelegate(this.HandleRequestChangePlayerEquipCannon));
			ISFSObject param = parameter as ISFSObject;
			if (param == null)
			{
				return;
			}
			ResultActionModel result = new ResultActionModel();
			result.IsSuccess = param.GetBool("success");
			if (result.IsSuccess)
			{
				int newCannonId = param.GetInt("newCannonId");
				this.playerMechaDic[this.equipPlayerMechaID].SetCannonId(newCannonId);
			}
			else
			{
				int errorCode = param.GetInt("errorCode");
				result.ErrorCode = errorCode;
			}
			this.ProcessHandler(this.ChangeCannonSkin, result);
		}
		/// <summary>
		/// Recovers the mecha id from a player mecha id of the form playerId * 100 + mechaId: with
		/// player id 5, 503 gives 503 - 500 = 3.
		/// </summary>
		public int GetMechaId(long playerMechaId)
		{
			int playerId = Singleton<PlayerData>.Instance.BaseData.PlayerId;
			int mechaId = (int)(playerMechaId - (long)playerId * 100L);
			return mechaId;
		}
		/// <summary>
		/// Each configuration getter returns null when its table was not loaded, is empty, or lacks
		/// the key, instead of throwing.
		/// </summary>
		public MechaUnitUpGradeModel GetMechaUnitUpGradeModel(int unitId, int level)
		{
			if (this.mechaUnitUpGradeDic == null || this.mechaUnitUpGradeDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaUnitUpGradeDic.ContainsKey(unitId))
			{
				return null;
			}
			if (!this.mechaUnitUpGradeDic[unitId].ContainsKey(level))
			{
				return null;
			}
			return this.mechaUnitUpGradeDic[unitId][level];
		}
		/// <summary>
		/// Mecha skills are stored under 1000 + mechaId, so mechaId 3 reads skill 1003 at the given
		/// source level.
		/// </summary>
		public MechaSkillUpGradeModel GetMechaSkillUpGradeModel(int mechaId, int level)
		{
			int skillId = 1000 + mechaId;
			if (this.mechaSkillUpGradeDic == null || this.mechaSkillUpGradeDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaSkillUpGradeDic.ContainsKey(skillId))
			{
				return null;
			}
			if (!this.mechaSkillUpGradeDic[skillId].ContainsKey(level))
			{
				return null;
			}
			return this.mechaSkillUpGradeDic[skillId][level];
		}
		/// <summary>
		/// Cannon skills are stored under 2000 + skillId, so skill 4 is read from key 2004.
		/// </summary>
		public MechaSkillUpGradeModel GetCannonSkillUpGradeModel(int skillId, int level)
		{
			skillId = 2000 + skillId;
			if (this.mechaSkillUpGradeDic == null || this.mechaSkillUpGradeDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaSkillUpGradeDic.ContainsKey(skillId))
			{
				return null;
			}
			if (!this.mechaSkillUpGradeDic[skillId].ContainsKey(level))
			{
				return null;
			}
			return this.mechaSkillUpGradeDic[skillId][level];
		}
		/// <summary>
		/// Walks source levels 0, 1, 2 and so on, up to the number of entries for that skill, and
		/// returns the first entry whose skillLevel is above 0, or null if none qualifies.
		/// </summary>
		public MechaSkillUpGradeModel GetLevelOneCannonSkill(int skillId)
		{
			skillId = 2000 + skillId;
			if (this.mechaSkillUpGradeDic == null || this.mechaSkillUpGradeDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaSkillUpGradeDic.ContainsKey(skillId))
			{
				return null;
			}
			for (int i = 0; i < this.mechaSkillUpGradeDic[skillId].Count; i++)
			{
				if (this.mechaSkillUpGradeDic[skillId][i].skillLevel > 0)
				{
					return this.mechaSkillUpGradeDic[skillId][i];
				}
			}
			return null;
		}
		public MechaBaseDataModel GetMechaBaseDataModel(int unitId)
		{
			if (this.mechaBaseDataDic == null || this.mechaBaseDataDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaBaseDataDic.ContainsKey(unitId))
			{
				return null;
			}
			return this.mechaBaseDataDic[unitId];
		}
		/// <summary>
		/// Uses the same 1000 + mechaId key as GetMechaSkillUpGradeModel, so the base data and
		/// level data for a mecha skill line up.
		/// </summary>
		public MechaSkillBaseDataModel GetMechaSkillBaseData(int mechaId)
		{
			int skillId = 1000 + mechaId;
			if (this.mechaSkillBaseDataDic == null || this.mechaSkillBaseDataDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaSkillBaseDataDic.ContainsKey(skillId))
			{
				return null;
			}
			return this.mechaSkillBaseDataDic[skillId];
		}
		public MechaSkillBaseDataModel GetCannonSkillBaseData(int skillId)
		{
			skillId = 2000 + skillId;
			if (this.mechaSkillBaseDataDic == null || this.mechaSkillBaseDataDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaSkillBaseDataDic.ContainsKey(skillId))
			{
				return null;
			}
			return this.mechaSkillBaseDataDic[skillId];
		}
		public MechaCannonBaseDataModel GetMechaCannonBaseData(int cannonId)
		{
			if (this.mechaCannonBaseDataDic == null || this.mechaCannonBaseDataDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaCannonBaseDataDic.ContainsKey(cannonId))
			{
				return null;
			}
			return this.mechaCannonBaseDataDic[cannonId];
		}
		public MechaLevelUpGradeModel GetMechaLevelUpGradeModel(int level)
		{
			if (this.mechaLevelUpGradeDic == null || this.mechaLevelUpGradeDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaLevelUpGradeDic.ContainsKey(level))
			{
				return null;
			}
			return this.mechaLevelUpGradeDic[level];
		}
		public MechaStarUpGradeModel GetMechaStarUpGradeModel(int starLevel)
		{
			if (this.mechaStarUpGradeDic == null || this.mechaStarUpGradeDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaStarUpGradeDic.ContainsKey(starLevel))
			{
				return null;
			}
			return this.mechaStarUpGradeDic[starLevel];
		}
		public MechaStarEffectModel GetMechaStarEffectModel(int starLevel)
		{
			if (this.mechaStarEffectDic == null || this.mechaStarEffectDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaStarEffectDic.ContainsKey(starLevel))
			{
				return null;
			}
			return this.mechaStarEffectDic[starLevel];
		}
		public MechaCannonUpGradeModel GetMechaCannonUpGradeModel(int level)
		{
			if (this.mechaCannonUpGradeDic == null || this.mechaCannonUpGradeDic.Count == 0)
			{
				return null;
			}
			if (!this.mechaCannonUpGradeDic.ContainsKey(level))
			{
				return null;
			}
			return this.mechaCannonUpGradeDic[level];
		}
		/// <summary>
		/// Returns null both when no player mechas are loaded and when the id is unknown; the
		/// Request methods dereference the result without checking it.
		/// </summary>
		public PlayerMechaModel GetPlayerMechaModel(long playerMechaId)
		{
			if (this.playerMechaDic == null || this.playerMechaDic.Count == 0)
			{
				return null;
			}
			if (!this.playerMechaDic.ContainsKey(playerMechaId))
			{
				return null;
			}
			return this.playerMechaDic[playerMechaId];
		}
		/// <summary>
		/// The star cap comes from system configuration rather than from the star tables loaded
		/// here.
		/// </summary>
		public int GetSatrLimit()
		{
			return Singleton<SystemConfigBll>.Instance.MechaMaxStarLevel;
		}
		/// <summary>
		/// Resets all player mecha state: no cannon, no mechas, nothing equipped and the system
		/// marked inactive.
		/// </summary>
		public void ClearMechaData()
		{
			this.playerMechaCannon = null;
			this.playerMechaDic.Clear();
			this.equipPlayerMechaID = 0L;
			this.mechaSystemIsActive = false;
		}
		/// <summary>
		/// Adds the Exp of every cannon level from beforeLevel up to afterLevel - 1, then removes
		/// the progress already held at the start and adds the progress at the end. For example,
		/// before (level 2, 30 exp) and after (level 4, 10 exp) with level 2 Exp 100 and level 3
		/// Exp 120 give 220 - 30 + 10 = 200. Equal levels give afterExp - beforeExp.
		/// </summary>
		public int GetTotalExp(int beforeLevel, int beforeExp, int afterLevel, int afterExp)
		{
			int total = 0;
			for (int i = beforeLevel; i < afterLevel; i++)
			{
				total += this.GetMechaCannonUpGradeModel(i).Exp;
			}
			return total - beforeExp + afterExp;
		}
		/// <summary>
		/// Builds a separate model through PlayerMechaModel's copy constructor, one level higher,
		/// with derived values recomputed, for previewing next-level stats; the stored model is not
		/// replaced.
		/// </summary>
		public PlayerMechaModel GetNextLevelMechaProp(PlayerMechaModel oldMechaModel)
		{
			PlayerMechaModel newModel = new PlayerMechaModel(oldMechaModel);
			newModel.SetMechaLv(newModel.mechaLv + 1);
			newModel.UpdateInfo();
			return newModel;
		}
		/// <summary>
		/// Sets up a fresh local mecha state: clears existing mechas, adds one new mecha built from
		/// the player id, equips it, creates a new cannon for the player and marks the system
		/// active.
		/// </summary>
		public void CreateNewMechaData()
		{
			int playerId = Singleton<PlayerData>.Instance.BaseData.PlayerId;
			PlayerMechaModel playerMechaModel = new PlayerMechaModel(playerId, 1L);
			this.playerMechaDic.Clear();
			this.playerMechaDic.Add(playerMechaModel.playerMechaId, playerMechaModel);
			this.equipPlayerMechaID = playerMechaModel.playerMechaId;
			this.playerMechaCannon = new PlayerMechaCannonModel(playerId);
			this.mechaSystemIsActive = true;
		}
	}
}
