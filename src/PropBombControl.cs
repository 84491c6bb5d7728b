/*
 * Controls a placed or thrown explosive prop from arming to damage and removal. Awake prepares the
 * collider according to Type, and InitData records the prop data, owner and skill bonus, and may
 * show an incoming warning. A ground or bunker contact, a grenade reaching its end point, or a
 * timed type calls FallToGround. That starts the looping sound and schedules SetActive after
 * PropData.TriggerTime. SetActive spawns the blast effect, damages everything in PropData.Rang
 * according to owner and game mode, and then either destroys the object or first runs a ten-second
 * pull effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelvaLio.Commom;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.InGame.Data;
/// <summary>
/// 爆炸类道具控制
/// </summary>
public class PropBombControl : MonoBehaviour {
	#region 枚举&变量
	/// <summary>
	/// A public constant with no use inside this class.
	/// </summary>
	public const float BOMB_FORCE = 30; //爆炸力、反弹力默认数值
	/// <summary>
	/// A ground ray of this length decides between the ground and the air blast effect.
	/// </summary>
	const float ONGROUND_DISTANCE = 1f;
	public enum BombType{ //生成并启用方式类型
		TRIGGER_TO_BOMB,
		COLLISION_TO_BOMB,
		ENDPOSITION_TO_BOMB,
		TIME_TO_BOMB
	}
	#endregion
	//生成&启用方式类型
	public BombType Type;
	//爆炸检测层
	public LayerMask BombOnGroundLay;

	//道具数据 设置爆炸中心伤害值以及半径等
	public GamePropData PropData;
	//爆炸方式
	public GameObject ParBombOnGround;
	public GameObject ParBombInAir;
	//预警光环
	public GameObject ParBombProjector;
	GameObject warmmingPar;
	//技能
	//道具拥有者判断
	public bool IsOwnToPlayer; 
	int ownPlayerID;
	float skillPlus;
	//炮
	int cannonType = 0;
	bool isforcannon = false;
	CannonBall cannonBall = null;
	
	void Awake(){
		// TIME_TO_BOMB arms straight away. PropData must already be set on the prefab, because
		// Awake runs during instantiation, before InitData can be called.
		switch(Type){
			case BombType.TIME_TO_BOMB: FallToGround();break;
			case BombType.TRIGGER_TO_BOMB:
				if(collider)	
					collider.isTrigger = true;
			break;
			case BombType.COLLISION_TO_BOMB:
				if(collider)
					collider.isTrigger = false;
			break;
			case BombType.ENDPOSITION_TO_BOMB:
				if(collider){
					// End-position bombs get no physics contacts. They wait for
					// GrenadeToEndPosition, sent by PropGrenadeControl.
					collider.enabled = false;
				}
			break;
		}
	}
	#region 手雷火箭AI部分
	/// <summary>
	/// 火箭使用给AI
	/// </summary>
	public void AIUseProp_Rocket(Vector3 position)
	{	
		// Rockets are moved by SimpleBulletControl, which must be on the same GameObject.
		SimpleBulletControl _scriptSimpleBullet = base.gameObject.GetComponent<SimpleBulletControl>();
		_scriptSimpleBullet.Throw(position);
	}
	#endregion
	//IsMyoOwn,是否是自己的技能，适用于双方
	public void InitData(GamePropData data, bool isplayer, int playerid)
	{	
		PropData = data;
		IsOwnToPlayer = isplayer;
		ownPlayerID = playerid;
		//localplayer 发 or enemyplayer 发
		if((isplayer && playerid != Singleton<PlayerData>.Instance.BaseData.PlayerId) || !isplayer)
		{
			if(data.Type != PropType.Rocket){
				UIWarmming.Instance.SetUIWarmingShow(true, data.Type);
			}
		}
	}
	public void InitData(PropType type, bool isplayer, int playerid, int skill)
	{
		// Same as the overload above, but the data is looked up by type and a skill bonus is kept
		// for the damage formulas.
		PropData = GamePropBll.Instance.GetPropData((int)type);
		IsOwnToPlayer = isplayer;
		ownPlayerID = playerid;
		skillPlus = skill;
		//localplayer 发 or enemyplayer 发
		if((isplayer && playerid != Singleton<PlayerData>.Instance.BaseData.PlayerId) || !isplayer)
		{
			if(type != PropType.Rocket){
				UIWarmming.Instance.SetUIWarmingShow(true, type);
			}
		}
	}
	void OnTriggerEnter(Collider colli)
	{
		if(Type == BombType.TRIGGER_TO_BOMB)
		{
			if(colli.gameObject != null)
			{
				if(colli.gameObject.tag.Contains("Ground") || colli.gameObject.tag.Contains("Bunker"))
				{
					FallToGround();
					// Switching to TIME_TO_BOMB makes the Type check fail on later contacts, so
					// one bomb arms only once.
					Type = BombType.TIME_TO_BOMB;
				}
			}
		}
	}
	void OnCollisionEnter(Collision colli)
	{
		if(Type == BombType.COLLISION_TO_BOMB)
		{
			if(colli.gameObject != null)
			{
				if(colli.gameObject.tag.Contains("Ground") || colli.gameObject.tag.Contains("Bunker"))
				{	
					FallToGround();
					Type = BombType.TIME_TO_BOMB;
				}
			}
		}
	}
	public void GrenadeToEndPosition()
	{
		if(Type == BombType.ENDPOSITION_TO_BOMB)
		{
			FallToGround();
			Type = BombType.TIME_TO_BOMB;
		}
	}
	//地雷/雷达图，当前场景为编辑器测试用
	public void EditorBomb()
	{
		GameObject Effect=Instantiate(Resources.Load("Prefabs/EnvironmentPar/Par_Bomb")) as GameObject;
		Effect.transform.position= this.transform.position;
		FallToGround();

	}
	/**
	 * 火箭使用时，落地了爆炸引爆
	 **/
	public void FallToGround(){
		if(this.audio != null && this.audio.clip != null)
		{
			this.audio.loop = true;
			this.audio.Play();
		}
		// The only path to the blast: SetActive runs once after TriggerTime seconds.
		Invoke("SetActive",PropData.TriggerTime);
	}
	
	#region 创建位置预警
	//将地点传入位移到y=5的高度再实例
	public void CreateTarget(Vector3 endpos)
	{
		if(ParBombProjector == null)	return;
		// The warning projector is placed 5 units above the landing point. It is kept in
		// warmmingPar so DestroyItself can remove it.
		Vector3 pos = endpos + Vector3.up * 5;
		warmmingPar = (GameObject)GameObject.Instantiate(ParBombProjector);
		warmmingPar.transform.position = pos;
		if(PropData != null)
		{
			if(PropData.Type == PropType.Grenade)
				MusicManager.Instance.PlayAudio("28", false, 9, warmmingPar);
		}
	}
	#endregion
	//爆炸效果
	void SetActive()
	{
		GameObject _getGameObejctEffect = null;
		// The ground effect is used when ground is within 1 unit below; otherwise the air effect
		// is used. A missing prefab leaves the effect null, and the sound is attached to that
		// null.
		if (CalculateDistanceToGround())
		{
			if (ParBombOnGround)
			{
				_getGameObejctEffect = (GameObject)GameObject.Instantiate(ParBombOnGround, base.transform.position, Quaternion.identity);
			}
		}
		else
		{
			if (ParBombInAir)
			{
				_getGameObejctEffect = (GameObject)GameObject.Instantiate(ParBombInAir, base.transform.position, Quaternion.identity);
			}
		}
		if(PropData != null)
		{
			if(PropData.Type == PropType.Grenade)
			{
				MusicManager.Instance.PlayAudio("29", false, 9, _getGameObejctEffect);
			}
			else if(PropData.Type == PropType.Rocket)
			{
				MusicManager.Instance.PlayAudio("26", false, 9, _getGameObejctEffect);
			}
		}
		if(CameraFollowControl.Instance)
		{
			CameraFollowControl.Instance.SetCameraShakeByPosition(0.7f, 1.25f, transform.position);
		}
		// Hides only the first Renderer found on this object or its children, so the bomb looks
		// gone before it is destroyed.
		Renderer renderer = transform.GetComponentInChildren<Renderer>();//获取所有网格对象下的子网格对象
        if (renderer)
		{
			renderer.enabled = false;
		}
		//关闭渲染效果引爆
		PropBombEffect();
		// Bombs flagged through IsDianChiBo stay alive 10 more seconds for the pull effect. All
		// others are removed at once.
		if(isDianChiBo)
		{
			Black_hole();
		}
		else
		{
			DestroyItself();
		}
	}
	void PropBombEffect()
	{
		MainGameMode gameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
		// Player-owned bomb outside PVP: it hurts AIs in range from both the alive dictionary and
		// the temporary list.
		if(IsOwnToPlayer && gameMode != MainGameMode.PVP)
		{
			List<AIFunction_Data> TempAIFun = new List<AIFunction_Data>();
			foreach(KeyValuePair<int, AIFunction_Data> data in AIFactory.Instance.AllAliveAIDic)
			{
				Vector3 tempEnemyPos = data.Value.transform.localPosition;
				float distance = Vector3.Distance(tempEnemyPos,transform.localPosition);
				Vector3 damdis = tempEnemyPos - transform.localPosition;
				if(distance <= PropData.Rang)
				{	
					data.Value.damDis = damdis.normalized;
					TempAIFun.Add(data.Value);
				}
			}
			//删除已死亡的AIplayer,并添加持续道具
			for (int i = 0; i < AIFactory.Instance.TempAllLiveAIList.Count; i++)
			{
				// Dead entries are removed in place, and i is stepped back so the next element is
				// not skipped.
				if(AIFactory.Instance.TempAllLiveAIList[i] == null)
				{
					AIFactory.Instance.TempAllLiveAIList.RemoveAt(i);
					i--;
					continue;
				}
				Vector3 tempEnemyPos = AIFactory.Instance.TempAllLiveAIList[i].transform.localPosition;
				float distance = Vector3.Distance(tempEnemyPos,transform.localPosition);
				Vector3 damdis = tempEnemyPos - transform.localPosition;
				if(distance <= PropData.Rang)
				{
					AIFactory.Instance.TempAllLiveAIList[i].damDis = damdis.normalized;
					TempAIFun.Add(AIFactory.Instance.TempAllLiveAIList[i]);
				}
			}
			// Example: Damage 100, skillPlus 20 and EnemyMultiple 1.5 give 180. Cannon type 1
			// raises that to 270.
			int damage = (int)((PropData.Damage + skillPlus) * PropData.EnemyMultiple);
			if(isforcannon)
			{
				if(cannonType == 1)
				{
					damage = (int)(damage * 1.5f);
				}
			}
			for (int ie = 0; ie < TempAIFun.Count; ie++)
			{
				DamageData tempdamageData = new DamageData();
				tempdamageData.DamageFrom = ownPlayerID;
				tempdamageData.Damage = damage;
				tempdamageData.Type = DamageType.PROP_DAMAGE;
				if(PropData.Type == PropType.Grenade)
				{
					tempdamageData.Type = DamageType.PROP_GRENADE_DAMAGE;
				}
				else if(PropData.Type == PropType.Rocket)
				{
					tempdamageData.Type = DamageType.PROP_ROCKET_DAMAGE;
				}
				if(TempAIFun[ie].damDis != null)
					tempdamageData.DamageDistance = TempAIFun[ie].damDis.Value;
				tempdamageData.DamageScreenPosition = Camera.main.WorldToScreenPoint(TempAIFun[ie].transform.position +  Vector3.up * 1.7f);
				tempdamageData.DamageFromPosition = transform.position;
				TempAIFun[ie].AIDecreaseHealth(tempdamageData);
				// Cannon types 2 and 3 slow hit AIs to 0.7 and 0.85. Type 4 stuns for 2 seconds. A
				// cannon ball also adds a 5-second buff whose type is the cannon type number.
				if(isforcannon)
				{
					if(cannonType == 2 || cannonType == 3)
					{
						if(cannonType == 2)
						{
							TempAIFun[ie].AISlowSpeed(0.7f);
						}
						else if(cannonType == 3)
						{
							TempAIFun[ie].AISlowSpeed(0.85f);
						}
					}
				}
				if(isforcannon && cannonType == 4)
				TempAIFun[ie].AIComa(2f);
				if(cannonBall != null)
				{
					TempAIFun[ie].getFunction.AI_Buff.CreateNewBuff((AIFunction_Buff.BuffType)cannonType, 5f, (float)cannonBall.EffectChance, 0);
				}
			}
			// The cannon settings apply to a single blast and are cleared after it.
			isforcannon = false;
			cannonType = 0;
		}
		// Bomb not owned by a player, outside PVP: it hits the player's mercenaries and then the
		// main player, with range and damage checked in BombDamage.
		if(!IsOwnToPlayer && gameMode != MainGameMode.PVP)
		{
			//玩家AI以及主控player
			List<GameObject> maintemp = GamePlayerManager.Instance.MainMercenary;
			if(maintemp != null && maintemp.Count != 0)
			{
				foreach(GameObject temp in maintemp)
				{
					DamageData damageData = new DamageData();
					if(BombDamage(temp, out damageData))
					{
						if(temp.GetComponent<MercenaryFunction>())
							temp.GetComponent<MercenaryFunction>().MercenaryDecreaseHealth(damageData);
					}
				}
			}
			GameObject tempPlayer = GamePlayerManager.Instance.GetPlayer;
			DamageData mainPlayerDamageData = new DamageData();
			if(BombDamage(tempPlayer, out mainPlayerDamageData))
			{
				if(tempPlayer.GetComponent<RoleHealthControl>())
					tempPlayer.GetComponent<RoleHealthControl>().PlayerDecreaseHealth(mainPlayerDamageData);
			}
		}
		
		// In PVP, damage scales with the target's Blood. Example: Blood 500, PVPMultiple 0.3 and
		// skillPlus 10 give 160.
		if(IsOwnToPlayer && gameMode == MainGameMode.PVP)
		{
			List<SimplePlayerData> tempdata = GamePlayerManager.Instance.GetEnemyTeamMenber(ownPlayerID);
			foreach(SimplePlayerData order in tempdata)
			{
				Vector3 tempEnemyPos = order.Object.transform.localPosition;
				float distance = Vector3.Distance(tempEnemyPos,transform.localPosition);
				if(distance <= PropData.Rang)
				{
					if(order.Object.GetComponent<RoleStatusManager>())
					{
						int playerBlood = order.Object.GetComponent<RoleStatusManager>().RoleData.Blood;
						int damage = (int)(playerBlood * PropData.PVPMultiple + skillPlus);
						DamageData tempdamageData = new DamageData();
						tempdamageData.Damage = damage;
						tempdamageData.DamageFrom = ownPlayerID;
						
						if(PropData.Type == PropType.Grenade)
						{
							tempdamageData.Type = DamageType.PROP_GRENADE_DAMAGE;
						}
						else if(PropData.Type == PropType.Rocket)
						{
							tempdamageData.Type = DamageType.PROP_ROCKET_DAMAGE;
						}
						order.Object.gameObject.GetComponent<RoleHealthControl>().PlayerDecreaseHealth(tempdamageData);
					}
				}
			}
		}
		// Bunkers take Damage times BunkerMultiple whoever owns the bomb, with no skill bonus.
		// Null list entries are skipped.
		if(gameMode != MainGameMode.PVP)
		{
			//针对建筑物boss
			List<BunkerControl> tempsum = new List<BunkerControl>();
			for (int i = 0; i < BunkerFactory.Instance.AllBunkerList.Count; i++)
			{
				if(BunkerFactory.Instance.AllBunkerList[i] != null)
				{
					Vector3 tempEnemyPos = BunkerFactory.Instance.AllBunkerList[i].transform.localPosition;
					float distance = Vector3.Distance(tempEnemyPos,transform.localPosition);
					if(distance <= PropData.Rang)
					{
						tempsum.Add(BunkerFactory.Instance.AllBunkerList[i]);
					}
				}
			}
			int damage = (int)(PropData.Damage * PropData.BunkerMultiple);
			for (int i = 0; i < tempsum.Count; i++)
			{
				DamageData tempdamageData = new DamageData();
				tempdamageData.DamageFrom = ownPlayerID;
				tempdamageData.Damage = damage;
				tempdamageData.Type = DamageType.PROP_DAMAGE;
				if(PropData.Type == PropType.Grenade)
				{
					tempdamageData.Type = DamageType.PROP_GRENADE_DAMAGE;
				}
				else if(PropData.Type == PropType.Rocket)
				{
					tempdamageData.Type = DamageType.PROP_ROCKET_DAMAGE;
				}
				tempsum[i].BunkerDecreaseHealth(tempdamageData);
			}
		}
	}
	void SetCannonSkill(int type)
	{
		cannonType = type;
		isforcannon = true;
	}
	void SetCannonModel(CannonBall cannonBall)
	{
		this.cannonBall = cannonBall;
	}
	/// <summary>
	/// Always fills source and blast position. Damage and type are set only when the target is
	/// within range, and the return value reports that. Props that are neither grenades nor rockets
	/// keep the default damage type.
	/// </summary>
	bool BombDamage(GameObject target, out DamageData damageData)
	{
		Vector3 tempMainPlayerPos = target.transform.localPosition;
		float distance = Vector3.Distance(tempMainPlayerPos,transform.localPosition);
		damageData = new DamageData();
		damageData.DamageFromPosition = this.transform.position;
		damageData.DamageFrom = ownPlayerID;
		if(distance <= PropData.Rang)
		{
			int damage = (int)(PropData.Damage * PropData.PlayerMultiple);
			damageData.Damage = damage;
			if(PropData.Type == PropType.Grenade)
			{
				damageData.Type = DamageType.PROP_GRENADE_DAMAGE;
			}
			if(PropData.Type == PropType.Rocket)
			{
				damageData.Type = DamageType.PROP_ROCKET_DAMAGE;
			}
			return true;
		}
		return false;
	}
	//计算与地面的距离
	bool CalculateDistanceToGround()
	{
		//地面遮罩设置
		if (Physics.Raycast(transform.position, Vector3.down, ONGROUND_DISTANCE, BombOnGroundLay)) 
		{
			return true;
		}
		return false;
	}
	//摧毁自己
	void DestroyItself()
	{
		// Hides the warning that InitData showed, using the same owner test.
		if(UIWarmming.Instance)
		{
			if(!IsOwnToPlayer || 
				(IsOwnToPlayer && ownPlayerID != Singleton<PlayerData>.Instance.BaseData.PlayerId))
			{
				UIWarmming.Instance.SetUIWarmingShow(false, PropData.Type); 
			}
		}
		if(warmmingPar)
		{
			GameObject.Destroy(warmmingPar);
		}
		if(gameObject)
		{
			GameObject.Destroy(gameObject);	
		}
	}
	//电池播特效
	bool isDianChiBo=false;
	void IsDianChiBo(bool b)
	{
		isDianChiBo=b;
	}
	void Black_hole()
	{
		GameObject Eff; 
		Eff=Instantiate(Resources.Load("Prefabs/MechaAttackPar/50003"),transform.position,Quaternion.identity)as GameObject;
		// Effects spawned below y = 1 are lifted by one unit.
		if(Eff.GetComponent<Transform>().position.y<1)
		{
			Eff.GetComponent<Transform>().Translate(0f,1f,0f);
		}
		Eff.AddComponent<DeadTime>();
		Eff.GetComponent<DeadTime>().deadTime=10f;
		Eff.GetComponent<DeadTime>().Destroy();

		// The object is destroyed after 10 s, and that also stops the DianChiBo coroutine that is
		// pulling AIs in.
		Invoke("DestroyItself", 10f);
		StartCoroutine(DianChiBo(10));
	}
	IEnumerator DianChiBo(float time)
	{
		yield return null;
		float t=time;
		while(t>0)
		{
			foreach(KeyValuePair<int, AIFunction_Data> data in AIFactory.Instance.AllAliveAIDic)
			{	
				Vector3 starPos=data.Value.gameObject.transform.position;
				Vector3 endPos=gameObject.transform.position;
				// Each tick moves every alive AI a Time.deltaTime share of the gap toward the
				// bomb. At 0.02 s that is 2% of the gap every 0.1 s.
				data.Value.gameObject.transform.position=Vector3.Lerp(starPos,endPos,Time.deltaTime);
			}
			t+=Time.deltaTime;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
