/*
 * Scene harness for trying bunkers by hand. It starts the factory's test loading and shows
 * progress text, and once the factory reports ready it builds the first loaded bunker. A left
 * click raycasts from the main camera and passes the hit object's name and the current damage to
 * the BunkerControl on the hit's root. Buttons step through the loaded bunkers, change damage and
 * edit the BunkerData used for the next bunker built, while the current bunker's hit and piece
 * text is shown in UI fields.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class BunkerFactoryTest : MonoBehaviour {


    private BunkerFactory bunkerFactory;

    private Ray ray ;
    private RaycastHit hit;

    private GameObject currentBunkerObj;

    private float Damage;
    private int currentBunker;
    private int maxBunker;

    public Text Text_Damage;
    public Text Text_BunkerName;
    public Text Text_Tips;
    public Text Text_CommonTips;

    public GameObject Obj_Loading;
    public Text Text_LoadingTips;

    public GameObject Obj_DataInput;
    public InputField DataHealth;
    public InputField DataDefend;
    public InputField DataBombDamage;
    public InputField DataBombRang;
    public Toggle IsBroken;
    public Toggle IsBomb;

    public BunkerData Data = new BunkerData();

    void Start()
    {
        // Requires a BunkerFactory on the same GameObject. The tips handler is attached before
        // loading starts so that the first message is shown.
        bunkerFactory = this.transform.GetComponent<BunkerFactory>();
        bunkerFactory.LoadingTipsAction += LoadingTips;

        if (Obj_Loading)
        {
            Obj_Loading.SetActive(true);
        }

        bunkerFactory.StartFactoryTest();
    }

    private void LoadingTips(string tips)
    {
        if (Text_LoadingTips)
        {
            Text_LoadingTips.text = tips;          
        }
    }

    private void InitData()
    {
        Damage = 10;
        currentBunker = 0;
        maxBunker = bunkerFactory.BunkerNameList.Count;
        UpdateCreateBunker();
        UpdateUIShow();
    }

    void Update()
    {
        if (bunkerFactory.IsBunkerReady)
        {
            InitData();

            // Clearing the flag here makes InitData run once per ready signal.
            bunkerFactory.IsBunkerReady = false;
            if (Obj_Loading)
            {
                Obj_Loading.SetActive(false);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.root != null)
                {
                    // Only the root is checked for BunkerControl, matching where the factory adds
                    // it. The child's name is what breakable bunkers match against their pieces.
                    BunkerControl tempbunkercontrol = hit.transform.root.GetComponent<BunkerControl>();
                    if (tempbunkercontrol != null)
                    {
                        tempbunkercontrol.DecreaseHealth(hit.transform.name, Damage);
                    }
                }
            }        
        }
    }

    public void OnClick_LastBunker()
    {
        currentBunker--;
        // Wraps around: stepping back from 0 lands on the last index, and stepping past the end
        // returns to 0.
        if (currentBunker < 0)
        {
            currentBunker = maxBunker - 1;
        }
        UpdateCreateBunker();
        UpdateUIShow();

    }

    public void OnClick_NextBunker()
    {
        currentBunker++;
        if (currentBunker >= maxBunker)
        {
            currentBunker = 0;
        }
        UpdateCreateBunker();
        UpdateUIShow();
    }

    public void OnClick_PlusDamage()
    {
        Damage++;
        UpdateUIShow();
    }

    public void OnClick_DescreaseDamage()
    {
        // Damage may reach zero or go negative, and BunkerControl then clamps the real damage to
        // 0.
        Damage--;
        UpdateUIShow();
    }

    private void UpdateUIShow()
    {
        if (Text_Damage)
        {
            Text_Damage.text = Damage.ToString();
        }
        if (Text_BunkerName)
        {
            Text_BunkerName.text = string.Format("Bunker_{0}", currentBunker);
        }
    }

    private void UpdateCreateBunker()
    {
        // Handlers are detached from the old bunker before it is destroyed, so only the displayed
        // bunker writes to the text fields.
        if (currentBunkerObj)
        {
            currentBunkerObj.GetComponent<BunkerControl>().TipsChangeAction -= TipsChange;
            currentBunkerObj.GetComponent<BunkerControl>().TipsShowAction -= TipsShow;
            Destroy(currentBunkerObj);
        }
        // Edits from OnClick_ChangeBunkerData take effect on the next bunker built. BunkerNameList
        // must have at least one entry.
        Data.Name = bunkerFactory.BunkerNameList[currentBunker];
        currentBunkerObj = bunkerFactory.CreateBunkerByIndexInTest(Data);
        currentBunkerObj.GetComponent<BunkerControl>().TipsChangeAction += TipsChange;
        currentBunkerObj.GetComponent<BunkerControl>().TipsShowAction += TipsShow;
        // Pushes the initial piece list to the tips field without waiting for a hit.
        currentBunkerObj.GetComponent<BunkerControl>().UpdateShowInfo();
    }

    private void TipsChange(List<string> tipslist)  //test
    {
        // Joins all lines with four spaces, and an empty list shows an empty string.
        string tips = string.Empty;
        if (tipslist.Count != 0)
        {
            tips = tipslist[0];
        }

        for (int i = 1; i < tipslist.Count;i++ )
        {
            tips = string.Format("{0}    {1}", tips, tipslist[i]);
        }

        if (Text_Tips)
        {
            Text_Tips.text = tips.ToString();  //test
        }
    }
    private void TipsShow(string tips)
    {
        if (Text_CommonTips)
        {
            Text_CommonTips.text = tips.ToString();
        }
    }

    public void OnClick_ChangeBunkerData()
    {
        // int.Parse throws on empty or non-numeric input. Fields parsed before the failing one
        // stay changed, and the panel stays open.
        Data.Health = int.Parse(DataHealth.text);
        Data.Defend = int.Parse(DataDefend.text);
        Data.BombDamage = int.Parse(DataBombDamage.text);
        Data.BombRang = int.Parse(DataBombRang.text);
        Data.IsBroken = IsBroken.isOn;
        Data.IsBomb = IsBomb.isOn;

        Obj_DataInput.SetActive(false);
    }

    public void OnClick_ChangeBunkerDataActive()
    {
        Obj_DataInput.SetActive(true);
    }
    //test
}
