/*
 * Builds the behaviour of one placed bunker from a BunkerData record. InitBunkerData positions the
 * bunker and attaches what its flags ask for, and DecreaseHealth (directly or through
 * BunkerDecreaseHealth) routes each hit. A bomb bunker uses the record's own Health and explodes
 * through an added PropBombControl. A breakable bunker spreads health and defence over child
 * pieces named "number_number" and hides pieces as they break. Portal and blood-change behaviour
 * are separate components and can be added alongside either kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class BunkerControl : MonoBehaviour {

    /// <summary>
    /// Holds one entry per breakable child piece, filled by InitBrokenData. Hits find their piece
    /// by Name, which is the child GameObject's name.
    /// </summary>
    public List<BunkerBrokenData> thisBrokenDataList = new List<BunkerBrokenData>();
    /// <summary>
    /// Set by InitBunkerData and read by every other method, so InitBunkerData must run before any
    /// hit.
    /// </summary>
    private BunkerData thisBunkerData;
    private PropBombControl bombControl;

    public delegate void BunkerDeadHander(int bunkerid);
    /// <summary>
    /// Raised by BombEffect with the bunker's Name parsed as an integer.
    /// </summary>
    public static event BunkerDeadHander BunkerDead;


    //test
    private int totalBroken;

    public System.Action<List<string>> TipsChangeAction;
    private List<string> tipsList = new List<string>();

    private string tipsShow;
    public System.Action<string> TipsShowAction;
    //test

    public void InitBunkerData(BunkerData data)
    {
        thisBunkerData = data;
        this.transform.position = data.Position;
        this.transform.eulerAngles = data.Angle;
        // IsBomb takes priority over IsBroken, so a bunker gets only one of the two. The portal
        // and blood-change checks below are independent of both.
        if (thisBunkerData.IsBomb)
        {
            InitBombData();
        }
        else if (thisBunkerData.IsBroken)
        {
            InitBrokenData();
        }

        if (thisBunkerData.IsPortal)
        {
            InitPortalData();
        }
        if (thisBunkerData.IsChangeBlood)
        {
            InitChangeBloodData();
        }
    }

    public void DecreaseHealth(string shootname, float damage)
    {
        // Breakable hits lower only piece health, never this value. So this early return stops
        // only bomb bunkers, and it keeps a bomb from exploding twice.
        if (thisBunkerData.Health <= 0)
        {
            return;
        }
        
        if (thisBunkerData.IsBomb)
        {
            if(CheckBomb(damage))
            {
                BombEffect();
            }
        }
        else if (thisBunkerData.IsBroken)
        {
            // shootname must exactly match a piece's child name. Hits on any other collider find
            // no piece and are ignored.
            BunkerBrokenData tempdata = thisBrokenDataList.Find(d => d.Name == shootname);
            if (tempdata == null || tempdata.Obj == null)
            {
                return;
            }
            if(CheckBroken(tempdata, damage))
            {
                BrokenEffect(tempdata);
            }
        }
    }

    public void BunkerDecreaseHealth(DamageData data)
    {
        string shootname = data.DamageName;
        float damage = data.Damage;
        DecreaseHealth(shootname, damage);
    }

    #region BrokenBunker
    
    /// <summary>
    /// "父类名_子类名"
    /// </summary>
    private void InitBrokenData()
    {
        Dictionary<int,int> tempdic = new Dictionary<int,int>();
        // The result includes this object itself. Any name containing '_' must start with two
        // integer parts, or int.Parse throws.
        foreach (var t in GetComponentsInChildren<Transform>())
        {
            string name = t.name;
            if (name.Contains("_"))
            {
                string[] names = name.Split('_');
                int tx = int.Parse(names[0]);
                int ty = int.Parse(names[1]);
                BunkerBrokenData data = new BunkerBrokenData(name, t.gameObject, tx, ty, 0, 0);
                thisBrokenDataList.Add(data);

                if (tempdic.ContainsKey(tx))
                {
                    tempdic[tx]++;
                }
                else
                {
                    tempdic.Add(tx, 1);
                }

            }        
        }


        // totalBroken is not reduced when pieces break, so each piece's base defence share stays
        // Defend / totalBroken.
        totalBroken = thisBrokenDataList.Count;
        for (int i = 0; i < thisBrokenDataList.Count;i++ )
        {
            // tempdic was keyed by the first number, so each piece's Line must hold that number.
            // Example: Health 120 with 3 groups, and a piece in a group of 4, gives 120 / 3 / 4 =
            // 10.
            thisBrokenDataList[i].Health = thisBunkerData.Health/ tempdic.Count / tempdic[ thisBrokenDataList[i].Line];  //血量 (总血量/列数)/行数
            UpdateDefend(thisBrokenDataList[i]);
        }
    }

    private bool CheckBroken(BunkerBrokenData data, float damage)
    {
        // The clamp stops a weak shot from healing. Damage 10 against Defend 4 removes 6, and
        // damage 3 removes 0.
        float realDamage = damage - data.Defend;
        realDamage = Mathf.Max(0, realDamage);

        //test
        tipsShow = string.Format("射击掩体块{0}，扣除血量{1},真实伤害{2}", data.Name, damage, realDamage);
        if (TipsShowAction != null)
        {
            TipsShowAction(tipsShow);
        }
        //test
        
        data.Health -= realDamage;
        if (data.Health <= 0)
        {
            return true;
        }
        return false;
    }

    private void BrokenEffect(BunkerBrokenData data)
    {
        // Breaking one piece also takes down every piece in the same Line whose Row is at or below
        // the hit piece's Row.
        List<BunkerBrokenData> tempdatalist = thisBrokenDataList.FindAll(d => d.Row <= data.Row && d.Line == data.Line && data.Obj != null && data.IsActive);
        for (int i = 0; i < tempdatalist.Count;i++ )
        {
            // Pieces that are already broken are skipped, so their effect is not spawned again.
            if (tempdatalist[i].IsActive)
            {
                //test
                tipsShow = string.Format("{0}破碎", tempdatalist[i].Name);
                if (TipsShowAction != null)
                {
                    TipsShowAction(tipsShow);
                }
                //test

                string Path = string.Format("Prefabs/WorldObjects/Par_Bunker_{0}", this.gameObject.tag);
                GameObject Efx = Resources.Load(Path) as GameObject;
                
                if (Efx != null)
                {
                    GameObject staticEffect = Instantiate(Resources.Load(Path)) as GameObject;
                    if (staticEffect != null)
                    {
                        staticEffect.SetActive(true);
                        staticEffect.transform.position = tempdatalist[i].Obj.transform.position;
                    }
                }

                tempdatalist[i].IsActive = false;
                tempdatalist[i].Obj.SetActive(false);
            }   
        }

        // Every piece's defence is recomputed because fewer active pieces remain in that Line.
        // Each UpdateDefend call also re-sends the status list.
        for (int i = 0; i < thisBrokenDataList.Count ;i++ )
        {
            UpdateDefend(thisBrokenDataList[i]);
        }
           
    }

    private void UpdateDefend(BunkerBrokenData data)
    {
        List<BunkerBrokenData> tempdatalist = thisBrokenDataList.FindAll(d => d.Row < data.Row && d.Line == data.Line && d.Obj != null && d.IsActive);
        // Example: Defend 12 over 6 pieces, with two active lower-Row pieces in the same Line,
        // gives 12 / 6 * 3 = 6.
        data.Defend = thisBunkerData.Defend / totalBroken * (1 + tempdatalist.Count);
        UpdateShowInfo();
    }

    public void UpdateShowInfo()
    {
        // Rebuilds the whole list on each call, one line per piece, and hands the same list
        // instance to TipsChangeAction.
        tipsList.Clear();
        for (int i = 0; i < thisBrokenDataList.Count; i++)
        {
            string tips = string.Format("{0}:  defend={1:00.0}  health={2:00.0}", thisBrokenDataList[i].Name, thisBrokenDataList[i].Defend, thisBrokenDataList[i].Health);
            tipsList.Add(tips);
        }
        if (TipsChangeAction != null)
        {
            TipsChangeAction(tipsList);
        }
    }

    #endregion

    #region BombBunker

    private void InitBombData()
    {
        // The bomb uses BombDamage with a fixed range of 5, no delay and multipliers of 1. Its
        // owner is the local player's id.
        bombControl = this.gameObject.AddComponent<PropBombControl>();
        bombControl.Type = PropBombControl.BombType.ENDPOSITION_TO_BOMB;
        GamePropData thisPropData = new GamePropData();
        thisPropData.Damage = thisBunkerData.BombDamage;
        thisPropData.Rang = 5;
        thisPropData.ReleaseTime = 0;
        thisPropData.MachineMultiple = 1;
        thisPropData.EnemyMultiple = 1;
        thisPropData.PlayerMultiple = 1;
        thisPropData.MachineMultiple = 1;
        bombControl.InitData(thisPropData, true, MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId);

        // Colliders on the root and on all children are switched on so that shots can reach the
        // bomb.
        if (this.gameObject.GetComponent<Collider>())
        {
            this.gameObject.GetComponent<Collider>().enabled = true;
        }
        foreach (var t in this.gameObject.GetComponentsInChildren<Collider>())
        {
            t.enabled = true;
        }
    }

    private bool CheckBomb(float damage)
    {
        // Uses the same clamped damage rule as CheckBroken, but against the bunker's own Defend
        // and Health.
        float realDamage = damage - thisBunkerData.Defend;
        realDamage = Mathf.Max(0, realDamage);

        //test
        tipsShow = string.Format("射击爆炸体{0}，扣除血量{1},真实伤害{2}", thisBunkerData.ID, damage, realDamage);
        if (TipsShowAction != null)
        {
            TipsShowAction(tipsShow);
        }
        //test

        thisBunkerData.Health -= realDamage;
        if (thisBunkerData.Health <= 0)
        {
            return true;
        }
        return false;
    }

    private void BombEffect()
    {
        // Fires the prepared bomb, shakes the follow camera if there is one, then raises
        // BunkerDead.
        bombControl.EditorBomb();
        if (CameraFollowControl.Instance)
        {
            CameraFollowControl.Instance.SetCameraShakeByPosition(0.7f, 1.25f, this.transform.position);
        }

        BunkerDead(int.Parse(thisBunkerData.Name));
    }


    #endregion

    #region ChangeBloodBunker

    private void InitChangeBloodData()
    {
        // The blood-change and portal components read their settings from this same BunkerData.
        BunkerSpecialChangeBlood thisBunkerSpecialChangeBlood = this.gameObject.AddComponent<BunkerSpecialChangeBlood>();
        thisBunkerSpecialChangeBlood.InitData(thisBunkerData);
    }

    #endregion

    #region PortalBunker

    private void InitPortalData()
    {
        BunkerSpecialPortal thisPortalControl = this.gameObject.AddComponent<BunkerSpecialPortal>();
        thisPortalControl.InitData(thisBunkerData);
    }

    #endregion
}
