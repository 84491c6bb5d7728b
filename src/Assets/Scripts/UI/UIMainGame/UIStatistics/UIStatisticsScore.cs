/*
 * Pops up a score bonus label for each score event. Head damage and head deadliness both use the
 * head-kill sample with a headshot-bonus text; every other type uses the common-kill sample with a
 * combo-bonus text. Each copy is activated, parented under ScoreParent, placed from damagepos and
 * kept at unit scale.
 */
using UnityEngine;
using UnityEngine.UI;



public class UIStatisticsScore : MonoBehaviour 
{
    public Transform ScoreParent;
    public GameObject Obj_HeadKillScore;
    public GameObject Obj_CommonKillScore;

    public void OnScoreChange(int score, DamageType damageType, Vector3 damagepos)
    {
        //爆头
        Vector3 screenpos = damagepos;

        if (damageType == DamageType.HEAD_DAMAGE)
        {
            GameObject obj = Instantiate(Obj_HeadKillScore) as GameObject;
            obj.SetActive(true);
            obj.transform.SetParent(ScoreParent);
            // damagepos is used as a screen position and shifted so that the screen centre becomes
            // the local origin; on 1920x1080, (1000, 600, 0) becomes (40, 60, 0).
            obj.transform.transform.localPosition = screenpos -new Vector3( Screen.width / 2f, Screen.height / 2f,0f);
            obj.transform.transform.localScale = Vector3.one;
            if (obj.GetComponentInChildren<Text>())
            {
                obj.GetComponentInChildren<Text>().text = string.Format("爆头加成+{0}", score);
            }
        }
        else if (damageType==DamageType.HEAD_DEADLINESS)
        {
            GameObject obj = Instantiate(Obj_HeadKillScore) as GameObject;
            obj.SetActive(true);
            obj.transform.SetParent(ScoreParent);
            obj.transform.transform.localPosition = screenpos - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            obj.transform.transform.localScale = Vector3.one;
            if (obj.GetComponentInChildren<Text>())
            {
                obj.GetComponentInChildren<Text>().text = string.Format("爆头加成+{0}", score);
            }
        }
        else
        {
            GameObject obj = Instantiate(Obj_CommonKillScore) as GameObject;
            obj.SetActive(true);
            obj.transform.SetParent(ScoreParent);
            obj.transform.transform.localPosition = screenpos - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            obj.transform.transform.localScale = Vector3.one;
            if (obj.GetComponentInChildren<Text>())
            {
                obj.GetComponentInChildren<Text>().text = string.Format("连击加成+{0}", score);
            }
        }
    }
}
