using UnityEngine;
using MelvaLio.Game.PVE;
using System.Collections.Generic;
using MelvaLio.Base.Utils;

public class PVETest : MonoBehaviour {
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        #region 与parameters相关
        if (Input.GetKeyUp(KeyCode.I))
        {
            Debug.LogError("测试parameters");
            Parameters p1 = new Parameters();
            p1.PutInt("item1", 1);
            Parameters p2 = new Parameters();
            p2.PutInt("item2", 2);
            p1.PutParameters("item2", p2);
            // p3 is read back by the key item2 it was stored under, so its dump can be compared
            // with what was put into p2 (item2 = 2).
            Parameters p3 = p1.GetParameters("item2");
            Debug.Log(p1.GetDump());
            Debug.Log(p3.GetDump());
            List<Parameters> l1 = new List<Parameters>();
            for (int i = 0; i < 3; ++i)
            {
                Parameters p = new Parameters();
                p.PutInt("item4", 4);
                l1.Add(p);
            }
            p1.PutArray("list", l1);
            // The explicit cast throws InvalidCastException if GetParametersArray returns anything
            // other than a List<Parameters>.
            List<Parameters> l2 = (List<Parameters>)p1.GetParametersArray("list");
            Debug.Log("count"+l2.Count);
            foreach (Parameters p in l2)
            {
                Debug.Log(p.GetDump());
            }
        }
        // K starts an else-if chain, so at most one of K through W runs per frame, the first
        // matching key winning. K, L and M fire when the key is released (GetKeyUp), while N
        // onward fire on the frame the key goes down (GetKeyDown).
        if (Input.GetKeyUp(KeyCode.K))
        {
            Debug.LogError("测试获取单章的信息");
            // The upper bound is exclusive, so chapters 1 to 5 are queried; the same range is used
            // by every chapter sweep below.
            for (int i = 1; i < 6; ++i)
            {
                Parameters p = PVEManager.Instance.GetChapterInfo(i);
                Debug.Log(p.GetDump());
            }
        }
        else if (Input.GetKeyUp(KeyCode.L))
        {
            Debug.LogError("测试获取星星信息");
            for (int i = 1; i < 6; ++i)
            {
                Debug.Log(string.Format("第{0}章可获取的星星数:{1}",i,PVEManager.Instance.GetPVEChapterStarCount(i)));
            }
            Debug.Log(string.Format("所有章共获取星星数:{0}",PVEManager.Instance.GetAllPVEChapterDeliveredStar()));
        }
        else if (Input.GetKeyUp(KeyCode.M))
        {
            Debug.LogError("测试获取单章下所有关卡列表信息");
            for (int i = 1; i < 6; ++i)
            {
                List<Parameters> li = PVEManager.Instance.GetPVESectionList(i);
                foreach (Parameters p in li)
                {
                    Debug.Log(p.GetDump());
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.N))
        {
            Debug.LogError("测试获取单个关卡的信息");
            // Fixed arguments select chapter 1, section 1, normal mode (isSpecial false); the
            // limit query adds difficulty 1 as its fourth argument.
            Parameters p = PVEManager.Instance.GetPVESectionInfo(1, 1, false);
            Debug.Log(p.GetDump());
            p = PVEManager.Instance.GetPVESectionLimit(1, 1, false, 1);
            Debug.Log(p.GetDump());
        }
        else if (Input.GetKeyDown(KeyCode.O))
        {
            Debug.LogError("测试获取某关卡的任务信息");
            List<Parameters> li = PVEManager.Instance.GetPVEMissionInfo(1, 2, false);
            foreach (Parameters p in li)
            {
                Debug.Log(p.GetDump());
            }
        }
        else if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.LogError("测试某个关卡的固定产出");
            List<Parameters> li = PVEManager.Instance.GetPVESectionReward(1, 2, false, 1);
            foreach (Parameters p in li)
            {
                Debug.Log(p.GetDump());
            }
        }
        else if (Input.GetKeyDown(KeyCode.Q))
        {
            Debug.LogError("测试关卡解锁功能");
            for (int i = 1; i < 6; ++i)
            {
                List<Parameters> li = PVEManager.Instance.GetPVESectionList(i);
                foreach (Parameters p in li)
                {
                    // Each entry from GetPVESectionList is read for its chapter, section and
                    // isSpecial keys, which are fed back to the manager so every listed section is
                    // checked.
                    int chapter = p.GetInt("chapter");
                    int section = p.GetInt("section");
                    bool isSpec = p.GetBool("isSpecial");
                    // j covers difficulties 1, 2 and 3; a chapter listing 4 sections therefore
                    // logs 12 lines.
                    for (int j = 1; j < 4; ++j)
                    {
                        MelvaLio.Model.ResultActionModel model = PVEManager.Instance.IsSectionUnlock(chapter, section, isSpec, j);
                        Debug.Log(string.Format("第{0}章第{1}关{2}模式,难度{3}{4}解锁",chapter,section,isSpec?"精英":"普通",j,model.IsSuccess?"可以":"不能"));
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            Debug.LogError("测试关卡能否进入功能");
            for (int i = 1; i < 6; ++i)
            {
                List<Parameters> li = PVEManager.Instance.GetPVESectionList(i);
                foreach (Parameters p in li)
                {
                    int chapter = p.GetInt("chapter");
                    int section = p.GetInt("section");
                    bool isSpec = p.GetBool("isSpecial");
                    for (int j = 1; j < 4; ++j)
                    {
                        // Same sweep as the unlock test, but asking CanEnterPVESection; each
                        // outcome is reported only through IsSuccess.
                        MelvaLio.Model.ResultActionModel model = PVEManager.Instance.CanEnterPVESection(chapter, section, isSpec, j);
                        Debug.Log(string.Format("第{0}章第{1}关{2}模式,难度{3}{4}进入", chapter, section, isSpec ? "精英" : "普通", j, model.IsSuccess ? "可以" : "不能"));
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            Debug.LogError("测试关卡是否开启扫荡");
            for (int i = 1; i < 6; ++i)
            {
                List<Parameters> li = PVEManager.Instance.GetPVESectionList(i);
                foreach (Parameters p in li)
                {
                    int chapter = p.GetInt("chapter");
                    int section = p.GetInt("section");
                    bool isSpec = p.GetBool("isSpecial");
                    for (int j = 1; j < 4; ++j)
                    {
                        // The fifth argument is fixed at 1 for every section and difficulty in
                        // this sweep.
                        MelvaLio.Model.ResultActionModel model = PVEManager.Instance.IsPVESectionCanMopUp(chapter, section, isSpec, j,1);
                        Debug.Log(string.Format("第{0}章第{1}关{2}模式,难度{3}{4}扫荡", chapter, section, isSpec ? "精英" : "普通", j, model.IsSuccess ? "可以" : "不能"));
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.T))
        {
            // Enters chapter 1, section 1, normal mode, difficulty 1; key U then passes that same
            // section with an empty list as its last argument.
            bool isEnter = PVEManager.Instance.EnterIntoPVESection(1, 1, false, 1);
        }
        else if (Input.GetKeyDown(KeyCode.U))
        {
            bool isSuc = PVEManager.Instance.PassPVESection(1, 1, false, 1, new List<int>());
        }
        else if (Input.GetKeyDown(KeyCode.V))
        {
            Debug.LogError("测试PVE商城");
            List<Parameters> li = PVEManager.Instance.Store;
            foreach (Parameters p in li)
            {
                Debug.Log(p.GetDump());
            }
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            Debug.LogError("测试PVE闯关信息");
            // Uses the same section as T and U; the entry check runs before the record for that
            // section is read and dumped.
            PVEManager.Instance.CanEnterPVESection(1, 1, false, 1);
            Parameters p = PVEManager.Instance.GetPVESectionRecord(1, 1, false, 1);
            Debug.Log(p.GetDump());
        }
        #endregion
	}
}
