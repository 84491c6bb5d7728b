/// <summary>
/// 统一的对象类（子弹，音效，漂浮文字）
/// </summary>
public abstract class BaseObject
{

    /// <summary>
    /// 对象实体
    /// </summary>
    public UnityEngine.GameObject gameObject;

    /// <summary>
    /// 对象是否使用中
    /// </summary>
    /// <returns></returns>
    public abstract bool IsActive();

    /// <summary>
    /// 设置对象状态
    /// </summary>
    /// <param name="flag"></param>
    public abstract void SetActive(bool flag);

    /// <summary>
    /// Wraps an existing scene object. The pool passes a freshly instantiated prefab here.
    /// </summary>
    public BaseObject(UnityEngine.GameObject obj)
    {
        gameObject = obj;
    }

    public BaseObject() { }

}
