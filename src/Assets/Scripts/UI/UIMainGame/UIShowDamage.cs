/*
 * Spawns a floating damage number for each damage event from GameStatisticsManager. The damage
 * type selects one of three sample objects and an animation-name prefix; the copy is parented
 * under DamageParent, its Text shows the amount and a randomly indexed clip is played. The static
 * instance is set in Awake, the handler is subscribed in Start and unsubscribed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowDamage : MonoBehaviour
{
    public Transform DamageParent;
    public GameObject[] UIDamageSamples;
    static private UIShowDamage instance = null;
    static public UIShowDamage Instance
    {
        get
        {
            return instance;
        }
    }
    protected void Awake()
    {
        instance = this;
    }
    void Start()
    {
        InGameDataSingleton.Instance.GameStatisticsManager.OnDamageChangeAction += OnDamageChange;
    }
    void OnDisable()
    {
        InGameDataSingleton.Instance.GameStatisticsManager.OnDamageChangeAction -= OnDamageChange;
    }
    public void OnDamageChange(int damage,DamageType type, Vector3 pos)
    {
        GameObject obj;
        string path = string.Empty; ;
        // UIDamageSamples needs at least three entries: index 1 for head hits, 2 for critical and
        // prop hits, 0 for every other type.
        if (type == DamageType.HEAD_DAMAGE||type==DamageType.HEAD_DEADLINESS)
        {
            obj = Instantiate(UIDamageSamples[1]) as GameObject;
            path = "Ani_MainGame_ShootDamage_Type3_";
        }
        else if (type == DamageType.CRITICAL_DAMAGE || type == DamageType.PROP_DAMAGE || type == DamageType.PROP_ROCKET_DAMAGE)
        {
            obj = Instantiate(UIDamageSamples[2]) as GameObject;
            path = "Ani_MainGame_ShootDamage_Type2_";
        }
        else
        {
            Object o = Instantiate(UIDamageSamples[0]);
            obj = o as GameObject;
            path = "Ani_MainGame_ShootDamage";
        }
        Vector3 screenpos = Camera.main.WorldToScreenPoint(pos);
        obj.SetActive(true);
        obj.transform.SetParent(DamageParent);
        obj.transform.transform.localPosition = new Vector3(0,5,0);
        obj.transform.transform.localScale = Vector3.one;
        Text text = obj.GetComponentInChildren<Text>();
        if (text)
        {
            text.text = damage.ToString();
        }
        Animation ani = obj.GetComponentInChildren<Animation>();
        if (ani)
        {
            // The clip name is the prefix plus a random index below the clip count; with 3 clips a
            // head hit plays one of ..._Type3_0 to ..._Type3_2, and an ordinary hit plays
            // Ani_MainGame_ShootDamage0 to Ani_MainGame_ShootDamage2.
            int index=Random.Range(0, ani.GetClipCount());
            path += index + string.Empty;
            ani.Play(path);
        }
    }
}
