/*
 * Owns a role's weapons and its firing and reloading state. InitializePlayerData builds the weapon
 * list only once, picking the data source by game mode: leader weapons in the default mode and for
 * the local GVE player, and PVPManager or GVEManagerBll data otherwise. It instantiates each
 * prefab under WeaponsParent[0], then selects the current weapon with a full refill and parents it
 * to the given hand. Almost every later call goes through the WeaponControl at ThisWeaponNumber:
 * Update rebuilds the aim ray each frame, and firing and reloading are delegated to the weapon.
 * Changes to weapon, zoom, ammo, reload timer, aim type and shots are announced through the public
 * Action fields.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Game.PVP;

public class RoleAttackControl : MonoBehaviour
{
    public Transform AIMuzzle;//AI将枪抬起来后射击的枪口
    public Transform Roletarget;//AI需要肉眼可见的目标
    /// <summary>
    /// Indexed by the integer value of WeaponHand; GetEmptyHand reads indices 0 and 1, so at least
    /// two parents are needed.
    /// </summary>
    public Transform[] WeaponsParent;//放置枪械的父节点

    /// <summary>
    /// Filled in order primary then secondary, so index 0 is the primary when one exists;
    /// UpdateWeaponUse reports index 0 as primary and index 1 as secondary.
    /// </summary>
    List<WeaponControl> WeaponControlList = new List<WeaponControl>();
    string[] EquipWeapons;//装备武器列表
    /// <summary>
    /// Starts at 0 and is not reset when InitializePlayerData runs again, so a re-initialised role
    /// keeps the weapon it last held.
    /// </summary>
    int ThisWeaponNumber;//当前拿着的武器序号
    /// <summary>
    /// Zoom and non-zoom guns share a two-step fire: the first SetFireBegin call only sets this
    /// flag, and later calls actually shoot.
    /// </summary>
    bool isZoomCanShoot = false;//是否可以射击
    /// <summary>
    /// Set after a zoom gun's shot; IsZoomFireOver consumes it and clears both flags so the next
    /// shot must be armed again.
    /// </summary>
    bool isZoomShootOver = false;//点射是否结束

    #region 当前枪切换处理
    /// <summary>
    /// Called with the current weapon's data and the next weapon's data, or null as the second
    /// argument when only one weapon exists.
    /// </summary>
    public System.Action<WeaponBaseData, WeaponBaseData> OnCurrentWeaponChangeAction;

    #endregion

    #region 瞄准设置
    bool isCurrentGunZoom = false;
    public System.Action<bool> OnCurrentGunZoomChangeAction;
    #endregion

    #region 弹量设置
    int currentBulletNumber = 0;
    int maxBulletNumber = 0;
    public System.Action<int, int> OnBulletNumberChangeAction;
    #endregion

    #region 装弹设置
    public bool IsLoading = false;
    /// <summary>
    /// Full reload duration of the current weapon, copied from its data in ChangeCurrentWeapon.
    /// </summary>
    float loadingTimer = 0f;
    /// <summary>
    /// Countdown for the reload in progress, decremented by UpdateLoading and reset to loadingTimer
    /// on start or stop.
    /// </summary>
    float loadingPaseTimer = 0f;
    public System.Action<bool, float> OnWeaponLoadingTimerChangeAction;

    #endregion

    #region 瞄准目标设置
    AimObjectType currentAimObjectType = AimObjectType.NONE;
    public System.Action<AimObjectType> OnCurrentAimObjectTypeChangeAction;
    #endregion

    #region 射击次数
    public System.Action OnShootingOnceAction;

    #endregion

    #region 武器使用上报
    /// <summary>
    /// Each flag lets the statistics manager hear about the matching weapon at most once per
    /// component instance.
    /// </summary>
    bool premaryWeaponIsUse = false;
    bool secondWeaponIsUse = false;

    #endregion
    MainGameMode currentGameMode;

    //当前持枪的手
    WeaponHand currentWeaponHand;
    //瞄准的物体的Tag
    Transform currentAimTag;

    //战斗武器数据
    public WeaponBaseData CurrentWeaponBaseData
    {
        get
        {
            // Returns null instead of throwing when the list is empty or the index is past its
            // end.
            if (ThisWeaponNumber < WeaponControlList.Count)
            {
                return WeaponControlList[ThisWeaponNumber].weaponData;
            }
            return null;
        }
    }
    //当前使用的武器
    public WeaponControl CurrentWeaponControl
    {
        get
        {
            if (ThisWeaponNumber < WeaponControlList.Count)
            {
                return WeaponControlList[ThisWeaponNumber];
            }
            return null;
        }
    }

    //点射是否可以射击
    public bool IsZoomCanShoot
    {
        get { return isZoomCanShoot; }
    }

    //当前持枪手
    public Transform GetCurrentHand
    {
        get
        {
            return WeaponsParent[(int)currentWeaponHand];
        }
    }
    //空闲持枪手
    public Transform GetEmptyHand
    {
        get
        {
            // HAND_RIGHT maps to parent 0 and any other hand to parent 1.
            int index = currentWeaponHand == WeaponHand.HAND_RIGHT ? 0 : 1;
            return WeaponsParent[index];
        }
    }

    //当前枪械是否可瞄准
    public bool IsCurrentGunZoom
    {
        get { return isCurrentGunZoom; }
    }

    //枪械是否需要装填
    public bool IsNeedLoading
    {
        get
        {
            // Uses <= so a negative count also asks for a reload.
            return (currentBulletNumber <= 0);
        }
    }

    //装弹时间
    public float LoadingTimer
    {
        get { return loadingTimer; }
    }

    //每帧更新射击射线
    void Update()
    {
        // While the game is paused the aim ray and target info are left as they were.
        if (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)
        {
            return;
        }

        //更新射击射线
        UpdateShootingRay();
    }
    //显示或隐藏当前武器
    public void SetCurrentWeaponShow(bool show)
    {
        // Needs a non-empty weapon list, as do the other members that index WeaponControlList
        // directly.
        WeaponControlList[ThisWeaponNumber].gameObject.SetActive(show);
    }
    //初始化玩家数据
    public void InitializePlayerData(int playerid, bool isLocal, int stance, WeaponHand handtype)
    {
        currentGameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        // Weapons are created only on the first call; later calls skip creation and just reselect
        // with a full refill and a new hand.
        if(WeaponControlList.Count == 0)
        {
            switch (currentGameMode)
            {
                case MainGameMode.PVP:
                InitializePlayerDataInPvp(playerid, isLocal, stance);
                break;
                case MainGameMode.GVE:
                InitializePlayerDataInGve(playerid, isLocal, stance);
                break;
                default:
                InitializePlayerDataInCommon(playerid);
                break;
            }
        }

        //切换(ThisWeaponNumber)当前使用的武器(固定编号 目前0-1)
        ChangeCurrentWeapon(ThisWeaponNumber, true);
        //切换手的持枪方式(左手或右手)
        ChangeWeaponHand(handtype);
    }
    //初始化玩家数据_副本随机获取武器数据
    void InitializePlayerDataInCommon(int playerid)
    {
        WeaponControlList.Clear();
        // A missing primary leaves the secondary at index 0.
        WeaponFightingDataModel primaryWeapon = PlayerWeaponBll.GetLeaderPrimaryWeaponFightingData();
        WeaponFightingDataModel secondaryWeapon = PlayerWeaponBll.GetLeaderSecondaryWeaponFightingData();
        if (primaryWeapon!=null)
        {
            CreateWeaponInCommon(playerid, primaryWeapon);
        }
        if (secondaryWeapon != null)
        {
            CreateWeaponInCommon(playerid, secondaryWeapon);
        }
    }
    //初始化玩家数据_PVP武器获取
    void InitializePlayerDataInPvp(int playerid, bool islocal, int stance)
    {
        WeaponControlList.Clear();
        if (islocal)
        {
            // A slot is used only if its key exists and its value is not null, so a player can end
            // up with zero, one or two weapons.
            if (MelvaLio.Base.Utils.Singleton<PVPManager>.Instance.GetCurrentPlayerPvpFightingPropData().ContainsKey(WeaponOnHandTypeEnum.Primary))
            {
                PvpFightingDataModel primaryWeapon = MelvaLio.Base.Utils.Singleton<PVPManager>.Instance.GetCurrentPlayerPvpFightingPropData()[WeaponOnHandTypeEnum.Primary];
                if (primaryWeapon != null)
                {
                    CreateWeaponInPVP(playerid, primaryWeapon);
                }
            }
            if (MelvaLio.Base.Utils.Singleton<PVPManager>.Instance.GetCurrentPlayerPvpFightingPropData().ContainsKey(WeaponOnHandTypeEnum.Secondary))
            {
                PvpFightingDataModel secondaryWeapon = MelvaLio.Base.Utils.Singleton<PVPManager>.Instance.GetCurrentPlayerPvpFightingPropData()[WeaponOnHandTypeEnum.Secondary];
                if (secondaryWeapon != null)
                {
                    CreateWeaponInPVP(playerid, secondaryWeapon);
                }
            }
        }
        else
        {
            // Remote players' weapons are looked up by their stance rather than by player id.
            if (MelvaLio.Base.Utils.Singleton<PVPManager>.Instance.GetOtherPlayerPvpFightingData(stance).ContainsKey(WeaponOnHandTypeEnum.Primary))
            {
                PvpFightingDataModel primaryWeapon = MelvaLio.Base.Utils.Singleton<PVPManager>.Instance.GetOtherPlayerPvpFightingData(stance)[WeaponOnHandTypeEnum.Primary];
                if (primaryWeapon != null)
                {
                    CreateWeaponInPVP(playerid, primaryWeapon);
                }
            }
            if (MelvaLio.Base.Utils.Singleton<PVPManager>.Instance.GetOtherPlayerPvpFightingData(stance).ContainsKey(WeaponOnHandTypeEnum.Secondary))
            {
                PvpFightingDataModel secondaryWeapon = MelvaLio.Base.Utils.Singleton<PVPManager>.Instance.GetOtherPlayerPvpFightingData(stance)[WeaponOnHandTypeEnum.Secondary];
                if (secondaryWeapon != null)
                {
                    CreateWeaponInPVP(playerid, secondaryWeapon);
                }
            }
        }
    }
    //初始化玩家数据_PVE武器获取
    void InitializePlayerDataInGve(int playerid, bool islocal, int stance)
    {
        WeaponControlList.Clear();
        if (islocal)
        {
            // The local GVE player is equipped exactly like the default mode, from the leader's
            // weapon data.
            WeaponFightingDataModel primaryWeapon = PlayerWeaponBll.GetLeaderPrimaryWeaponFightingData();
            WeaponFightingDataModel secondaryWeapon = PlayerWeaponBll.GetLeaderSecondaryWeaponFightingData();
            if (primaryWeapon != null)
            {
                CreateWeaponInCommon(playerid, primaryWeapon);
            }
            if (secondaryWeapon != null)
            {
                CreateWeaponInCommon(playerid, secondaryWeapon);
            }
        }
        else
        {
            if (MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.GetOtherPlayerPvpFightingData(stance).ContainsKey(WeaponOnHandTypeEnum.Primary))
            {
                PvpFightingDataModel primaryWeapon = MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.GetOtherPlayerPvpFightingData(stance)[WeaponOnHandTypeEnum.Primary];
                if (primaryWeapon != null)
                {
                    CreateWeaponInGVE(playerid, primaryWeapon);
                }
            }
            if (MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.GetOtherPlayerPvpFightingData(stance).ContainsKey(WeaponOnHandTypeEnum.Secondary))
            {
                PvpFightingDataModel secondaryWeapon = MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.GetOtherPlayerPvpFightingData(stance)[WeaponOnHandTypeEnum.Secondary];
                if (secondaryWeapon != null)
                {
                    // Remote GVE weapons go through CreateWeaponInGVE, which initialises the
                    // weapon from WeaponBaseInfo only.
                    CreateWeaponInGVE(playerid, secondaryWeapon);
                }
            }
        }
    }
    //切换武器
    public void ExChangeWeapon(WeaponHand hand)
    {
        // Cycles through the list: with two weapons 0 becomes 1 and 1 wraps to 0; with one weapon
        // it stays 0.
        ThisWeaponNumber++;
        if (ThisWeaponNumber >= WeaponControlList.Count)
        {
            ThisWeaponNumber = 0;
        }
        // No refill here, so each weapon keeps the ammo it had when last put away.
        ChangeCurrentWeapon(ThisWeaponNumber, false);
        ChangeWeaponHand(hand);
    }
    //设置持枪手
    public void ChangeWeaponHand(WeaponHand hand)
    {
        currentWeaponHand = hand;
        //填充
        WeaponControlList[ThisWeaponNumber].gameObject.transform.parent = WeaponsParent[(int)hand];
        // Unlike creation, which keeps the prefab's local offset, this pins the weapon to the
        // hand's origin with identity rotation and unit scale.
        WeaponControlList[ThisWeaponNumber].gameObject.transform.localPosition = Vector3.zero;
        WeaponControlList[ThisWeaponNumber].gameObject.transform.localRotation = Quaternion.identity;
        WeaponControlList[ThisWeaponNumber].gameObject.transform.localScale = Vector3.one;
    }
    //设置持枪手
    public void ChangeWeaponHand()
    {
        // Any hand value other than HAND_LEFT switches to the left hand.
        if (currentWeaponHand == WeaponHand.HAND_LEFT)
        {
            ChangeWeaponHand(WeaponHand.HAND_RIGHT);
        }
        else
        {
            ChangeWeaponHand(WeaponHand.HAND_LEFT);
        }
    }
    //点射是否可以射击
    public bool IsZoomFireOver()
    {
        // Returns true once per finished zoom shot and disarms, so the next SetFireBegin only
        // re-arms. Non-zoom guns never set isZoomShootOver, so they always return false.
        if (isCurrentGunZoom && isZoomShootOver)
        {
            isZoomCanShoot = false;
            isZoomShootOver = false;
            return true;
        }
        return false;
    }

    //获取射击射线
    public void UpdateShootingRay()
    {
        //获取AimObjectType通知UI变化
        AimObjectType aimobjecttype = WeaponControlList[ThisWeaponNumber].UpdateAimRay(out currentAimTag);
        // The listener fires only when the aim type actually changes, not every frame.
        if (currentAimObjectType != aimobjecttype)
        {
            currentAimObjectType = aimobjecttype;
            if (OnCurrentAimObjectTypeChangeAction != null)
            {
                OnCurrentAimObjectTypeChangeAction(currentAimObjectType);
            }
        }
        //获取AimTag
        if (currentAimTag != null)
        {
            if (currentGameMode == MainGameMode.PVP)
            {
                int aimroleid = 0;
                // A PVP role's root name is expected to be two parts split by '_', with the first
                // part holding "ID" and a number. For example "ID12_Role" splits into "ID12" and
                // "Role", giving 12. Names that do not split into exactly two parts or do not
                // parse show nothing.
                string tagstring = currentAimTag.root.name;
                string[] splitstr = tagstring.Split('_');
                if (splitstr.Length == 2)
                {
                    string id_str = splitstr[0].Replace("ID", string.Empty);
                    if (int.TryParse(id_str, out aimroleid))
                    {
                        GamePlayerManager.Instance.SetRoleMessageShowByID(aimroleid);
                    }
                }
            }
            else
            {
                int aimmercenaryid = 0;
                // Outside PVP the root object's name must itself be an integer id; otherwise no
                // info is shown.
                if (int.TryParse(currentAimTag.root.name, out aimmercenaryid))
                {
                    AIFactory.Instance.SetAIMessageShowByIC(aimmercenaryid);
                }
            }
        }
        else
        {
            // With nothing under the aim, the info display for the current mode is hidden each
            // frame.
            if (currentGameMode == MainGameMode.PVP)
            {
                GamePlayerManager.Instance.SetRoleMessageDeactive();
            }
            else
            {
                AIFactory.Instance.SetAIMessageShowDeactive();
            }
        }
    }

    //玩家射击开始
    public bool SetFireBegin()
    {
        bool isshootingsave = false;
        // The first call only arms the gun. It records weapon usage, sets isZoomCanShoot and
        // returns false without shooting. After that, each call fires once, and non-zoom guns stay
        // armed until SetShootResume or a reload clears the flag.
        if (isZoomCanShoot)
        {
            // True only when the weapon actually released a shot; the ammo count is resynced
            // whether or not it did.
            isshootingsave = WeaponControlList[ThisWeaponNumber].SetFireOnce();
            if (isshootingsave)
            {
                if (OnShootingOnceAction != null)
                {
                    OnShootingOnceAction();
                }
            }

            UpdateBulletNumber();//更新装弹数量

            if (isCurrentGunZoom)
            {
                // For zoom guns the shot is marked finished so IsZoomFireOver can disarm before
                // the next one.
                isZoomShootOver = true;
            }

            return isshootingsave;
        }
        else
        {
            UpdateWeaponUse();
            isZoomCanShoot = true;
            return isshootingsave;
        }
    }
    //玩家射击开始(多发)
    public bool UpdateAllFireing()
    {
        // Skips the arming step, so each call can fire. Ammo sync and usage reporting happen only
        // when a shot was released.
        if (WeaponControlList[ThisWeaponNumber].SetFireOnce())
        {
            if (OnShootingOnceAction != null)
            {
                OnShootingOnceAction();
            }
            UpdateBulletNumber();//更新装弹数量
            UpdateWeaponUse();
            return true;
        }
        return false;
    }
    public void SetShootResume()
    {
        // Disarms both flags and tells the weapon to stop firing, so the next SetFireBegin starts
        // again from the arming step.
        isZoomCanShoot = false;
        isZoomShootOver = false;
        SetFireOver();
    }

    //玩家射击结束
    public void SetFireOver()
    {
        WeaponControlList[ThisWeaponNumber].SetFireOver();
    }

    //Pvp射击 单发
    public void SetFireOnceInPVP()
    {
        WeaponControlList[ThisWeaponNumber].SetFireOnceInNetwork();
    }

    #region 装弹相关接口

    //Is LoadingCan Active
    public bool IsLoadingCanActive()
    {
        // Same checks as SetLoadingBegin, with no side effects.
        if (currentBulletNumber == maxBulletNumber)
        {
            return false;
        }
        if (IsLoading)
        {
            return false;
        }
        return true;
    }
    //装弹开始
    public bool SetLoadingBegin()
    {
        //弹量满了不允许装弹
        if (currentBulletNumber == maxBulletNumber)
        {
            return false;
        }
        //正在装弹无法装弹
        if (IsLoading)
        {
            return false;
        }

        // The countdown starts at the full duration, and listeners receive (true, duration) to
        // show the reload.
        loadingPaseTimer = loadingTimer;

        if (OnWeaponLoadingTimerChangeAction != null)
        {
            OnWeaponLoadingTimerChangeAction(true, loadingPaseTimer);
        }

        IsLoading = true;

        return true;
    }
    public void SetLoadingBeginInPvp()
    {
        // Skips the full-clip and already-loading checks and raises no event.
        loadingPaseTimer = loadingTimer;
        IsLoading = true;
    }

    //装弹中
    public bool UpdateLoading()
    {
        if (IsLoading)
        {
            // With loadingTimer 2 the countdown reaches zero about 2 seconds of frames later, and
            // SetLoadingOver runs in that same call.
            loadingPaseTimer -= Time.deltaTime;
            if (loadingPaseTimer <= 0)
            {
                SetLoadingOver();
            }
        }
        // Returns true whenever no reload is running, including when none was started.
        return !IsLoading;
    }

    //装弹完成
    public void SetLoadingOver()
    {
        // The weapon refills itself first, so UpdateBulletNumber then reads the new count.
        WeaponControlList[ThisWeaponNumber].LoadingOver();

        if (OnWeaponLoadingTimerChangeAction != null)
        {
            OnWeaponLoadingTimerChangeAction(false, 0f);
        }
        UpdateBulletNumber();
        if (isCurrentGunZoom)
        {
            // After a reload a zoom gun is disarmed, so the next shot needs the arming call again.
            isZoomCanShoot = false;
            isZoomShootOver = false;
        }
        IsLoading = false;

    }
    //装弹中止
    public void SetLoadingStop()
    {
        IsLoading = false;
        // Stopping discards progress, and the ammo count is not touched.
        loadingPaseTimer = loadingTimer;
        if (OnWeaponLoadingTimerChangeAction != null)
        {
            OnWeaponLoadingTimerChangeAction(false, 0f);
        }
    }
    #endregion
    //联网射线接口
    public Ray UpdateShootingRayPvp()
    {
        return WeaponControlList[ThisWeaponNumber].UpdateShootRayInNetwork();
    }

    //更新弹量接口2
    void UpdateBulletNumber()
    {
        int temp = WeaponControlList[ThisWeaponNumber].NowBulletNumber;
        if (currentBulletNumber != temp)
        {
            // Listeners are told only on a real change, paired with the max set by
            // ChangeCurrentWeapon.
            currentBulletNumber = temp;
            if (OnBulletNumberChangeAction != null)
            {
                OnBulletNumberChangeAction(currentBulletNumber, maxBulletNumber);
            }
        }
    }

    //创建枪械1
    GameObject CreateWeaponInCommon(int playerid, WeaponFightingDataModel property)
    {
        string imgName = property.PlayerWeaponInfo.WeaonBaseInfo.Image;
        // The prefab path is MainGameData.Path_Weapon formatted with the weapon's image name,
        // which also becomes the instance name.
        string weaponPath = string.Format(MainGameData.Path_Weapon, imgName);

        GameObject thisWeapon = Instantiate(Resources.Load(weaponPath)) as GameObject;
        thisWeapon.name = imgName;

        // Setting parent keeps the world position, so the prefab's local position and angles are
        // saved and restored. The weapon then sits at its authored offset inside the hand.
        Vector3 originalposition = thisWeapon.transform.localPosition;
        Vector3 originalangle = thisWeapon.transform.localEulerAngles;
        //创建的枪械归属在右手
        thisWeapon.transform.parent = WeaponsParent[0];
        thisWeapon.transform.localPosition = originalposition;
        thisWeapon.transform.localEulerAngles = originalangle;
        thisWeapon.transform.localScale = Vector3.one;

        // A prefab with no WeaponControl is still created and parented but never added to the
        // list, so the code above does not manage it.
        WeaponControl thisWeaponControl = thisWeapon.GetComponent<WeaponControl>();
        if (thisWeaponControl != null)
        {
            WeaponControlList.Add(thisWeaponControl);
            thisWeaponControl.InitWeaponDataInCommon(playerid, property);
        }
        return thisWeapon;
    }
    //创建枪械2
    GameObject CreateWeaponInPVP(int playerid, PvpFightingDataModel pvpproperty)
    {
        string imgName = pvpproperty.WeaponBaseInfo.Image;
        string weaponPath = string.Format(MainGameData.Path_Weapon, imgName);

        GameObject thisWeapon = Instantiate(Resources.Load(weaponPath)) as GameObject;
        thisWeapon.name = imgName;

        Vector3 originalposition = thisWeapon.transform.localPosition;
        Vector3 originalangle = thisWeapon.transform.localEulerAngles;
        //创建的枪械归属在右手
        thisWeapon.transform.parent = WeaponsParent[0];
        thisWeapon.transform.localPosition = originalposition;
        thisWeapon.transform.localEulerAngles = originalangle;
        thisWeapon.transform.localScale = Vector3.one;
        WeaponControl thisWeaponControl = thisWeapon.GetComponent<WeaponControl>();
        if (thisWeaponControl != null)
        {
            WeaponControlList.Add(thisWeaponControl);
            thisWeaponControl.InitWeaponDataInPVP(playerid, pvpproperty);
        }
        return thisWeapon;
    }
    //创建枪械3
    GameObject CreateWeaponInGVE(int playerid, PvpFightingDataModel property)
    {
        string imgName = property.WeaponBaseInfo.Image;
        string weaponPath = string.Format(MainGameData.Path_Weapon, imgName);

        GameObject thisWeapon = Instantiate(Resources.Load(weaponPath)) as GameObject;
        thisWeapon.name = imgName;

        Vector3 originalposition = thisWeapon.transform.localPosition;
        Vector3 originalangle = thisWeapon.transform.localEulerAngles;
        //创建的枪械归属在右手
        thisWeapon.transform.parent = WeaponsParent[0];
        thisWeapon.transform.localPosition = originalposition;
        thisWeapon.transform.localEulerAngles = originalangle;
        thisWeapon.transform.localScale = Vector3.one;

        WeaponControl thisWeaponControl = thisWeapon.GetComponent<WeaponControl>();
        if (thisWeaponControl != null)
        {
            WeaponControlList.Add(thisWeaponControl);
            thisWeaponControl.InitWeaponDataInGVE(playerid, property.WeaponBaseInfo);
        }
        return thisWeapon;
    }

    //切换武器
    void ChangeCurrentWeapon(int weaponindex, bool fullbullet)
    {
        // Only the selected weapon is activated; all others are deactivated.
        for (int a = 0; a < WeaponControlList.Count; a++)
        {
            if (a == weaponindex)
            {
                WeaponControlList[a].SetIsActive(true);
            }
            else
            {
                WeaponControlList[a].SetIsActive(false);
            }
        }
        //读取当前枪械是否可瞄准
        isCurrentGunZoom = WeaponControlList[weaponindex].weaponData.IsZoomAim;
        //读取当前枪械最大弹量
        maxBulletNumber = WeaponControlList[weaponindex].weaponData.BulletNumber;

        if (fullbullet)
        {
            // A full refill reloads every weapon in the list, not only the selected one.
            for (int a = 0; a < WeaponControlList.Count; a++)
            {
                if (WeaponControlList[a] != null)
                {
                    WeaponControlList[a].LoadingOver();
                }
            }
        }

        currentBulletNumber = WeaponControlList[weaponindex].NowBulletNumber;
        loadingTimer = WeaponControlList[weaponindex].weaponData.LoadingTimer;

        if (OnCurrentWeaponChangeAction != null)
        {
            if (WeaponControlList.Count <= 1)
            {
                OnCurrentWeaponChangeAction(WeaponControlList[weaponindex].weaponData, null);
            }
            else
            {
                // The second argument is the next weapon in cycle order; with two weapons and
                // index 1, the other is index 0.
                int othernumber = weaponindex + 1;
                if (othernumber >= WeaponControlList.Count)
                {
                    othernumber = 0;
                }
                OnCurrentWeaponChangeAction(WeaponControlList[weaponindex].weaponData, WeaponControlList[othernumber].weaponData);
            }
        }

        // Ammo and zoom listeners are always notified here, even if the values did not change.
        if (OnBulletNumberChangeAction != null)
        {
            OnBulletNumberChangeAction(currentBulletNumber, maxBulletNumber);
        }

        if (OnCurrentGunZoomChangeAction != null)
        {
            OnCurrentGunZoomChangeAction(isCurrentGunZoom);
        }
    }

    void UpdateWeaponUse()
    {
        if (!premaryWeaponIsUse && ThisWeaponNumber == 0)
        {
            premaryWeaponIsUse = true;
            // SetWeaponIsUse(true) reports the weapon at index 0 and SetWeaponIsUse(false) reports
            // index 1.
            MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.SetWeaponIsUse(true);
        }

        if (!secondWeaponIsUse && ThisWeaponNumber == 1)
        {
            secondWeaponIsUse = true;
            MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.SetWeaponIsUse(false);
        }
    }

}
