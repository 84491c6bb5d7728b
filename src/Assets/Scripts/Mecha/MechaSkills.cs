/*
 * Launches the mecha's skill attacks. DoMechaSkill records the camera's forward direction and
 * starts one coroutine for the skill id. Each firing coroutine instantiates the missile prefab,
 * builds a path of two or three points and hands it to iTween, then tells the missile's Daodan
 * component where the path ends. Targets come either from a ray cast from the screen centre
 * against PropLayer, which also sets isCollide, or from a random entry of the AI position list.
 * InitMechaSkills must run first because it sets the static instance, the layer mask and the
 * prefab, while the healing skill restores power and hit points instead of firing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MechaSkills : MonoBehaviour
{
    /// <summary>
    /// 每一个小球出发的间隔
    /// </summary>
    public float WaitTime = 0.1f;
    /// <summary>
    /// 标识能拾取的层
    /// </summary>
    public LayerMask PropLayer;

    /// <summary>
    /// Missile prefab loaded from Resources in InitMechaSkills; every firing coroutine instantiates
    /// it, so it must be loaded before DoMechaSkill is called.
    /// </summary>
    private GameObject DaoDan;
    /// <summary>
    /// Written by Update_PropRay_Pos: true when the centre ray hit something on PropLayer. Skills
    /// read it right after calling that method to choose their fallback target.
    /// </summary>
    private bool isCollide = false;

    /// <summary>
    /// Assigned in InitMechaSkills rather than in Awake, so Instance stays null until that method
    /// has run.
    /// </summary>
    public static MechaSkills instance;
    /// <summary>
    /// Captured in DoMechaSkill and read by the coroutines at each spawn, so a later skill call
    /// also changes the launch facing of missiles a running coroutine has yet to spawn.
    /// </summary>
    private Vector3 cameraForward;

    /// <summary>
    /// Taken from the same GameObject in InitMechaSkills.
    /// </summary>
    private ObjectPoolManager objectPool;
    /// <summary>
    /// 出发球的单例
    /// </summary>
    public static MechaSkills Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// 初始化机甲的技能.
    /// </summary>
    public void InitMechaSkills()
    {
        instance = this;
        objectPool = GetComponent<ObjectPoolManager>();
        // Overwrites whatever mask was set in the Inspector with this fixed value.
        PropLayer = 0x1B00;
        // 加载道弹
        DaoDan = Resources.Load("Pre_UI/MechaWeapon/Missile") as GameObject;
    }

    /// <summary>
    /// 执行机甲技能.
    /// </summary>
    public void DoMechaSkill(Transform trans, List<Vector3> AIsPos, int id)
    {
        // Read once per call, before the switch, so every missile of this skill starts facing the
        // same way as the camera did at the moment of the call.
        cameraForward = Camera.main.transform.forward;
        // id is compared with MechaSkillItems values; ids not listed, and the DIANCHIPINGZHANG id,
        // start no coroutine.
        switch (id)
        {
            case (int)MechaSkillItems.XUNHANGDAN_TRUE:
                StartCoroutine(XunhangSkill(trans, AIsPos));
                break;
            case (int)MechaSkillItems.ZHUIZONGDAN_TRUE:
                StartCoroutine(ZhuizongSkill(trans, AIsPos));
                break;
            case (int)MechaSkillItems.LEITINGDAN_TRUE:
                StartCoroutine(LeiTing(trans, AIsPos));
                break;
            case (int)MechaSkillItems.DIANCHIBODAN_TRUE:
                StartCoroutine(DianChiBo(trans, AIsPos));
                break;
            case (int)MechaSkillItems.YILIAOJIQIREN_TRUE:
                StartCoroutine(YiLiaoJiQiRen());
                break;
            case (int)MechaSkillItems.DIANCHIPINGZHANG_TRUE:
                break;
            case (int)MechaSkillItems.RANSHAODAN_TRUE:
                StartCoroutine(RanShaoDan(trans, AIsPos));
                break;
            case (int)MechaSkillItems.POTEDAN_TRUE:
                StartCoroutine(PoJiaDan(trans, AIsPos));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 射线检测.
    /// </summary>
    public Vector3 Update_PropRay_Pos()
    {
        Vector3 point = Vector3.zero;
        RaycastHit hitInfo;
        hitInfo = new RaycastHit();
        // The aim point is the screen centre, not the mouse; on a 1920x1080 screen it is (960,
        // 540).
        Vector3 mousePosition = new Vector3((float)Screen.width / 2,
                                        (float)Screen.height / 2,
                                        0);
        Ray rayOfPos = Camera.main.ScreenPointToRay(mousePosition);
        // Only colliders on PropLayer within 200 units count. The bool result is not used;
        // hitInfo.transform is checked instead, and it stays null on a miss because hitInfo was
        // freshly created.
        Physics.Raycast(rayOfPos, out hitInfo, 200f, (int)PropLayer);
        if (hitInfo.transform != null)
        {
            point = hitInfo.point;
            isCollide = true;
        }
        else
        {
            // On a miss the point 50 units along the same ray is returned, so callers always
            // receive a position.
            point = Camera.main.ScreenPointToRay(mousePosition).GetPoint(50f);
            isCollide = false;
        }
        return point;
    }

    /// <summary>
    /// Fires 10 missiles on arcs whose end points scatter around the aimed point; the list argument
    /// is not read.
    /// </summary>
    IEnumerator XunhangSkill(Transform trans, List<Vector3> q)
    {
        // Waits one frame, so the ray and the launch position are taken in the frame after the
        // skill call.
        yield return null;

        Vector3[] dotsPosition = new Vector3[3];
        Vector3 pos = trans.position;
        Vector3 endPos = Update_PropRay_Pos();
        // When the ray missed, the far point is moved to the launcher's height so the missiles
        // come down level with it.
        if (!isCollide)
        {
            endPos = new Vector3(endPos.x, trans.position.y, endPos.z);
        }
        // 连续发射10个小球
        for (int j = 0; j < 10; j++)
        {
            // 实例化小球
            GameObject newObj = Instantiate(DaoDan) as GameObject;
            // 添加路点
            newObj.transform.position = pos;
            newObj.transform.forward = cameraForward;
            dotsPosition[0] = pos;
            // End point is scattered by up to 6 on x and z and keeps the aim height; an aim of
            // (10, 0, 20) gives x between 4 and 16 and z between 14 and 26.
            dotsPosition[2] = new Vector3(Random.Range(endPos.x - 6, endPos.x + 6), endPos.y, Random.Range(endPos.z - 6, endPos.z + 6));

            float random_x = (pos.x + endPos.x) * 0.5f;
            float random_y = (pos.y + endPos.y) * 0.5f;
            float random_z = (pos.z + endPos.z) * 0.5f;

            // The middle control point lies within 2 of the start/aim midpoint on x and z and 5
            // units above the higher of the two heights; a start at y 0 and an aim at y 3 put it
            // at y 8.
            if (pos.y < endPos.y)
            {
                dotsPosition[1] = new Vector3(Random.Range(random_x - 2, random_x + 2), endPos.y + 5, Random.Range(random_z - 2, random_z + 2));
            }
            else
            {
                dotsPosition[1] = new Vector3(Random.Range(random_x - 2, random_x + 2), pos.y + 5, Random.Range(random_z - 2, random_z + 2));
            }
            //[path] in the world coordinat

            ItweemPlay(dotsPosition, newObj);
            // Daodan polls until the missile is within 0.5 of this point, so it must be the same
            // point the path ends on.
            newObj.GetComponent<Daodan>().AttackPos(dotsPosition[2]);
            yield return new WaitForSeconds(WaitTime);
        }
    }
    /// <summary>
    /// Same arc as XunhangSkill, but each of the 10 missiles aims exactly at a randomly chosen AI
    /// position, so AIsPos must hold at least one entry.
    /// </summary>
    IEnumerator ZhuizongSkill(Transform trans, List<Vector3> AIsPos)
    {

        yield return null;

        Vector3[] dotsPosition = new Vector3[3];
        Vector3 pos = trans.position;

        // 连续发射10个小球
        for (int j = 0; j < 10; j++)
        {
            // 伤害范围内随机选一个AI作为目标
            int aiNumber = Random.Range(0, AIsPos.Count);
            // Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1;
            // the same AI can be chosen several times.
            Vector3 endPos = AIsPos[aiNumber];

            // 实例化小球
            GameObject newObj = Instantiate(DaoDan) as GameObject;

            // 添加路点
            newObj.transform.position = pos;
            newObj.transform.forward = cameraForward;
            dotsPosition[0] = pos;
            dotsPosition[2] = endPos;

            float random_x = (pos.x + endPos.x) * 0.5f;
            float random_y = (pos.y + endPos.y) * 0.5f;
            float random_z = (pos.z + endPos.z) * 0.5f;

            if (pos.y < endPos.y)
            {
                dotsPosition[1] = new Vector3(Random.Range(random_x - 2, random_x + 2), endPos.y + 5, Random.Range(random_z - 2, random_z + 2));
            }
            else
            {
                dotsPosition[1] = new Vector3(Random.Range(random_x - 2, random_x + 2), pos.y + 5, Random.Range(random_z - 2, random_z + 2));
            }

            ItweemPlay(dotsPosition, newObj);

            newObj.GetComponent<Daodan>().AttackPos(dotsPosition[2]);
            yield return new WaitForSeconds(WaitTime);
        }

    }
    /// <summary>
    /// Five missiles on straight two-point paths. The ray is cast once: on a hit all five go to
    /// that point, on a miss each missile picks its own random AI position, so AIsPos must then be
    /// non-empty.
    /// </summary>
    IEnumerator LeiTing(Transform trans, List<Vector3> AIsPos)
    {
        yield return null;
        Vector3 pos = trans.position;
        Vector3[] dotsPosition = new Vector3[2];
        Vector3 endPos = Update_PropRay_Pos();
        for (int j = 0; j < 5; j++)
        {
            if (!isCollide)
            {
                endPos = AIsPos[Random.Range(0, AIsPos.Count)];
            }
            GameObject newObj = Instantiate(DaoDan) as GameObject;

            // 添加路点
            newObj.transform.position = pos;
            newObj.transform.forward = cameraForward;
            dotsPosition[0] = pos;
            dotsPosition[1] = endPos;


            ItweemPlay(dotsPosition, newObj);
            newObj.GetComponent<Daodan>().AttackPos(dotsPosition[1]);
            yield return new WaitForSeconds(WaitTime);
        }
    }
    /// <summary>
    /// Fires a single missile at the ray's hit point or, on a miss, at a random AI position, then
    /// marks it through IsDianChiBo; the closing wait only delays the end of the coroutine.
    /// </summary>
    IEnumerator DianChiBo(Transform trans, List<Vector3> AIsPos)
    {
        yield return null;
        Vector3 pos = trans.position;
        Vector3[] dotsPosition = new Vector3[2];
        Vector3 endPos = Update_PropRay_Pos();
        if (!isCollide)
        {
            endPos = AIsPos[Random.Range(0, AIsPos.Count)];
        }
        GameObject newObj = Instantiate(DaoDan) as GameObject;

        // 添加路点
        newObj.transform.position = pos;
        newObj.transform.forward = cameraForward;
        dotsPosition[0] = pos;
        dotsPosition[1] = endPos;


        ItweemPlay(dotsPosition, newObj);
        newObj.GetComponent<Daodan>().AttackPos(dotsPosition[1]);
        // SendMessage without options requires a receiver, so some component on the missile must
        // define IsDianChiBo.
        newObj.SendMessage("IsDianChiBo", true);
        yield return new WaitForSeconds(WaitTime);
    }
    /// <summary>
    /// Healing skill: shows an effect in front of the RealCamera object for 3 seconds, restores
    /// half of the mecha's maximum power and half of each mercenary's maximum hit points, both
    /// capped at their maximum.
    /// </summary>
    IEnumerator YiLiaoJiQiRen()
    {
        yield return null;
        Transform trans = GameObject.Find("RealCamera").transform;
        GameObject par = Instantiate(Resources.Load("Prefabs/MechaAttackPar/50004"), Vector3.zero, Quaternion.identity) as GameObject;
        par.transform.SetParent(trans);
        // Places the effect 5 units ahead of and 1 unit below the camera object it is parented to.
        par.transform.localPosition = new Vector3(0, -1, 5);
        par.transform.localScale = Vector3.one;
        par.AddComponent<DeadTime>();
        par.GetComponent<DeadTime>().deadTime = 3;
        par.GetComponent<DeadTime>().Destroy();
        // With MaxPower 100 and NowPower 70 this yields 120, which the check below clamps back to
        // 100.
        Mecha.Instance.GetDataSystem.NowPower += (Mecha.Instance.GetDataSystem.MaxPower * 0.5f);
        if (Mecha.Instance.GetDataSystem.NowPower > Mecha.Instance.GetDataSystem.MaxPower)
        {
            Mecha.Instance.GetDataSystem.NowPower = Mecha.Instance.GetDataSystem.MaxPower;
        }
        List<GameObject> list = GamePlayerManager.Instance.MainMercenary;
        for (int i = 0; i < list.Count; i++)
        {
            MercenaryControl control = list[i].GetComponent<MercenaryControl>();
            // The test is >= 0, so a mercenary at exactly 0 hit points is healed as well.
            if (control.GetMercenaryData.NowHp >= 0)
            {
                // Half of MaxHp is truncated to an int before adding; with MaxHp 99 and NowHp 80
                // the sum is 80 + 49 = 129, capped to 99.
                control.GetMercenaryData.NowHp = Mathf.Min(control.GetMercenaryData.NowHp + (int)(control.GetMercenaryData.MaxHp * 0.5f), control.GetMercenaryData.MaxHp);
                // The UI callback is invoked only when something has subscribed to it.
                if (UIMercenaryInfo.MercenaryBloodChange != null)
                {
                    UIMercenaryInfo.MercenaryBloodChange(control.GetMercenaryData.mercenaryModel.playerEmployeeId, control.GetMercenaryData.NowHp);
                }
            }
        }
    }
    IEnumerator DianChiPingZhang()
    {
        yield return null;
    }
    /// <summary>
    /// Works like XunhangSkill but fires three missiles, each marked as cannon skill 3 and given a
    /// CannonBall model with EffectChance 10.
    /// </summary>
    IEnumerator RanShaoDan(Transform trans, List<Vector3> q)
    {
        yield return null;
        Vector3[] dotsPosition = new Vector3[3];
        Vector3 pos = trans.position;
        Vector3 endPos = Update_PropRay_Pos();
        if (!isCollide)
        {
            endPos = new Vector3(endPos.x, trans.position.y, endPos.z);
        }
        // 连续发射3个小球
        for (int j = 0; j < 3; j++)
        {
            // 实例化小球
            GameObject newObj = Instantiate(DaoDan) as GameObject;
            // 添加路点
            newObj.transform.position = pos;
            newObj.transform.forward = cameraForward;
            dotsPosition[0] = pos;
            dotsPosition[2] = new Vector3(Random.Range(endPos.x - 6, endPos.x + 6), endPos.y, Random.Range(endPos.z - 6, endPos.z + 6));

            float random_x = (pos.x + endPos.x) * 0.5f;
            float random_y = (pos.y + endPos.y) * 0.5f;
            float random_z = (pos.z + endPos.z) * 0.5f;

            if (pos.y < endPos.y)
            {
                dotsPosition[1] = new Vector3(Random.Range(random_x - 2, random_x + 2), endPos.y + 5, Random.Range(random_z - 2, random_z + 2));
            }
            else
            {
                dotsPosition[1] = new Vector3(Random.Range(random_x - 2, random_x + 2), pos.y + 5, Random.Range(random_z - 2, random_z + 2));
            }
            //[path] in the world coordinat

            ItweemPlay(dotsPosition, newObj);
            newObj.GetComponent<Daodan>().AttackPos(dotsPosition[2]);
            newObj.SendMessage("SetCannonSkill", 3);
            // A new CannonBall is created in each iteration, so each missile receives its own
            // model object.
            CannonBall cannonball = new CannonBall();
            cannonball.EffectChance = 10;
            newObj.SendMessage("SetCannonModel", cannonball);
            yield return new WaitForSeconds(WaitTime);
        }
    }
    IEnumerator PoJiaDan(Transform trans, List<Vector3> AIsPos)
    {
        yield return null;
    }
    /// <summary>
    /// 实现抛物线运动.
    /// </summary>
    /// <param name="paths"></param>
    /// <param name="zidanObject"></param>
    private void ItweemPlay(Vector3[] paths, GameObject zidanObject)
    {
        // Speed 50 makes iTween time the move by path length, so longer arcs take longer. Setting
        // movetopath to false skips the extra leg from the object to the path start, since callers
        // already place the missile at paths[0], and orienttopath keeps the missile turned along
        // the curve.
        Hashtable cirlce = new Hashtable();
        cirlce.Add("path", paths);
        cirlce.Add("easeType", iTween.EaseType.linear);
        cirlce.Add("speed", (float)50);
        cirlce.Add("movetopath", false);
        cirlce.Add("orienttopath", true);//设定物体朝移动方向
        iTween.MoveTo(zidanObject, cirlce);
    }
}
