/*
 * Keeps the unlock rules for the game's systems and the objects that show a lock on each. Lock
 * objects are registered by name and rules by ID. InitTrigger then shows each rule's lock object
 * while the rule is locked and hides it otherwise. TriggerType3 unlocks every level-based rule the
 * given level reaches and redraws, and the IsLock and IsOpen queries look a rule up by its lock
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

//系统开放控制：按触发条件锁定、解锁各个功能按钮
public class SystemControl : MonoBehaviour
{
    //一个功能的开放条件
    public class SystemModel
    {
        public int ID;
        public int TriggerType;         //3:玩家等级达到TriggerValue开放
        public int TriggerValue;
        public string LockName;         //锁定对象名称
        public string SystemName;
        public int LockState;           //1:锁定
        public string Tips;             //锁定时的提示

        public SystemModel(int id, int triggerType, int triggerValue, string lockName, string systemName, int lockState, string tips)
        {
            ID = id;
            TriggerType = triggerType;
            TriggerValue = triggerValue;
            LockName = lockName;
            SystemName = systemName;
            LockState = lockState;
            Tips = tips;
        }
    }

    private static SystemControl instance;
    public static SystemControl Instance
    {
        get { return instance; }
    }

    public SystemControlData Data;
    public GameObject GetProp1;                 //战斗准备时的第一个道具
    public bool IsLock;                         //页面需要刷新锁定状态
    public bool isHideBefore;                   //一次只显示一个弹出页面
    public bool ShowNoticeOncePageFlag;
    public bool ShowOncePageFlag;

    private Dictionary<string, GameObject> lockObjects = new Dictionary<string, GameObject>();
    private List<SystemModel> systemModels = new List<SystemModel>();

    void Awake()
    {
        instance = this;
        // Data is always set after Awake, because the component is added when the inspector leaves
        // it empty.
        if (Data == null)
        {
            Data = gameObject.AddComponent<SystemControlData>();
        }
    }

    public void AddLockObject(string lockName, GameObject obj)
    {
        // A second registration under the same name replaces the first.
        lockObjects[lockName] = obj;
    }

    public void AddSystemModel(SystemModel model)
    {
        // Any rule with the same ID is dropped first, so re-adding a rule updates it instead of
        // duplicating it. The new rule goes to the end of the list.
        systemModels.RemoveAll((SystemModel m) => { return m.ID == model.ID; });
        systemModels.Add(model);
    }

    //按锁定状态显示锁定对象
    public void InitTrigger()
    {
        foreach (SystemModel model in systemModels)
        {
            GameObject obj;
            // A rule whose lock object is missing, or already destroyed, is skipped.
            if (lockObjects.TryGetValue(model.LockName, out obj) && obj)
            {
                obj.SetActive(model.LockState == 1);
            }
        }
    }

    //玩家升级：开放达到等级的功能
    public void TriggerType3(int level)
    {
        foreach (SystemModel model in systemModels)
        {
            // This only unlocks: no rule is locked again here. Example: TriggerValue 10 unlocks at
            // level 10 or higher, not at 9.
            if (model.TriggerType == 3 && model.TriggerValue <= level)
            {
                model.LockState = 0;
            }
        }
        InitTrigger();
    }

    public bool IsOpenPage(string pageName)
    {
        string tips = string.Empty;
        // The page name is used as the lock name, so only a page whose name matches a rule's
        // LockName can be reported closed.
        return !IsLockSystem(pageName, ref tips);
    }

    public bool IsLockShop(ref string tips)
    {
        return IsLockSystem("Button_Shop", ref tips);
    }

    //其唯一调用者(GoodInfoPageControl.OnClick_GoToSoldPage)在返回false时拒绝出售并显示tips：返回道具功能是否已开放，锁定时给出锁定提示
    public bool IsLockProp(ref string tips)
    {
        return !IsLockSystem("Button_Prop", ref tips);
    }

    public bool IsLockPropUp(ref string tips)
    {
        return IsLockSystem("Button_PropUpgrade", ref tips);
    }

    public bool IsLockWeaponUp(ref string tips)
    {
        return IsLockSystem("Button_WeaponUpgrade", ref tips);
    }

    public bool IsLockWeapon()
    {
        string tips = string.Empty;
        return IsLockSystem("Button_SecondWeapon", ref tips);
    }

    public bool IsLockPVP()
    {
        string tips = string.Empty;
        return IsLockSystem("Button_PVP", ref tips);
    }

    public bool IsLockGVE()
    {
        string tips = string.Empty;
        return IsLockSystem("Button_GVE", ref tips);
    }

    private bool IsLockSystem(string lockName, ref string tips)
    {
        // The first rule with that lock name wins. An unknown name, or any state other than 1,
        // counts as unlocked and leaves tips unchanged.
        SystemModel model = systemModels.Find((SystemModel m) => { return m.LockName == lockName; });
        if (model == null || model.LockState != 1)
        {
            return false;
        }
        tips = model.Tips;
        return true;
    }
}
