/*
 * Missile behaviour. AttackPos starts a coroutine that checks every frame whether the object is
 * within 0.5 units of the end point, then plays a sound and sends Throw and CreateTarget messages.
 * ID and SetPoolManager record where PutBackToPool returns the object, so SetPoolManager must be
 * called before PutBackToPool.
 */
using UnityEngine;
using System.Collections;

public class Daodan : MonoBehaviour
{
    private float distanceToTarget;
    private int id = 0;
    private ObjectPoolManager Objectpool;
    private float totalTime;

    /// <summary>
    /// 返回ObjPool的放入位置
    /// </summary>
    public int ID
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// 设置返回的Objectpool
    /// </summary>
    public void SetPoolManager(ObjectPoolManager obj)
    {
        Objectpool = obj;
    }

    /// <summary>
    /// 放入对象池
    /// </summary>
    public void PutBackToPool()
    {
        Objectpool.RecyleObj(id);
    }

    public void AttackPos(Vector3 endpos)
    {
        StartCoroutine(DaoDanAttack(endpos));
    }

    IEnumerator DaoDanAttack(Vector3 endpos)
    {
        distanceToTarget = Vector3.Distance(transform.position, endpos);

        // The distance is measured before each yield, so arrival is detected in the frame after
        // the missile comes within 0.5 units.
        while (distanceToTarget > 0.5f)
        {
            distanceToTarget = Vector3.Distance(transform.position, endpos);
            yield return null;
        }
        MusicManager.Instance.PlayAudio("25", false, 9, gameObject, 1.0f);
        // Throw is sent with default options and so needs a receiver on this GameObject;
        // CreateTarget may have none.
        gameObject.SendMessage("Throw", endpos);
        // 发射子弹、创建标靶、播放音效
        gameObject.SendMessage("CreateTarget", endpos, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
    }
}
