using UnityEngine;

/// <summary>
/// IsEmpty true makes the bullet fly straight ahead and ignore RayHit and the target fields.
/// </summary>
[System.Serializable]
public class BulletBaseData
{
    //子弹是否为空
    public bool IsEmpty;

    //子弹潜在的进行区分处理
    public string BulletOwn;

    //子弹掉落之前射线记录
    public RaycastHit RayHit;

    //子弹调用目标
    public GameObject FunctionObject;

    //子弹调用方法
    public string FunctionName;

    /// <summary>
    /// Passed to the target only when IsUse is true; otherwise FunctionName is sent with no
    /// argument.
    /// </summary>
    public DamageData FunctionValue = new DamageData();
}


public class DamageData  //伤害数据
{
    //是否启用
    public bool IsUse;

    //伤害值
    public int Damage;

    //获取到当前伤害的类型 命中爆头 普通伤害
    public DamageType Type;

    // 那一方发出的攻击
    public int DamageFrom;

    //伤害来自的位置
    public Vector3 DamageFromPosition;

    public string DamageName;

    //承受伤害的真实位置屏幕
    public Vector3 DamagePosition;

    //承受伤害的位置屏幕
    public Vector3 DamageScreenPosition;

    //位置距离
    public Vector3 DamageDistance;

    //承受伤害的Transform
    public Transform DamageTransform;

    //是否服务器
    public bool IsServer;
}
