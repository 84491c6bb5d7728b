/*
 * Drives the mecha unit panel: it copies stats, levels and experience from the shared
 * MechaPageModel into the UI, and runs two upgrade presentations that end by comparing the panel's
 * stored levels and experience against the model's oldPlayerMechaModel entries. The slot-machine
 * path (UpdataLaoHuJi) opens the shade, spins each reel in Laohuji, shows the result from
 * MechaSystemManager, fires ray effects toward units that gained experience, then refreshes data
 * and closes the shade. The one-key path (UpdataYiJianPeiYang) shows a burst over seven units for
 * one second before the same check and close. The comparison must run before InitUi, which
 * overwrites the values it compares.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using System.Collections.Generic;

using static MechaEnum;
/// <summary>
/// mecha unit ui
/// </summary>
public class MechaUnitPageInfo : MonoBehaviour {
	
    /// <summary>
    /// Set by InitMechaPageModel and read by InitUi and CheckUnitUpLvOrAddEx; the one-key path
    /// reads it without setting it, so UpdataUnitPage or a slot run must come first.
    /// </summary>
    private MechaPageModel mechaPageModel;
	
    public Text UnitEnergy;
    public Text UnitCRT;
    public Text UnitATK;
    public Text UnitReload;
    public Text UnitFireRate;
    public Text UnitAcc;
    public Text UnitPierce;
    public Text MachineryUnit;
    public GameObject ImageUp;
    public GameObject ImageDown;
    public GameObject ImageEasyLock;
    public GameObject ButtonEasy;
    public List<GameObject> Particle;
    public List<GameObject> BaoKai;
    public List<GameObject> DongHua;
    private List<GameObject> OneKeyParticle;
	
    /// <summary>
    /// Unit ids from the latest slot result in reel order, 1-based as GetUnitIndexPosition expects;
    /// UnitRayAnimation reads them by reel index.
    /// </summary>
    private List<int> unitId = new List<int>();
    /// <summary>
    /// Inspector list in MechaUnitType order: entry i matches dictionary key i + 1 and unit id i +
    /// 1. It needs at least as many entries as the model's UnitBaseList, and at least seven for the
    /// one-key burst.
    /// </summary>
    public List<UnitBase> unitBaseList = new List<UnitBase>();
    private List<double> unitPropertyList = new List<double>();
	
    /// <summary>
    /// Slot reels; each needs UnitSimpleList, RectTransform and Animation components, and the slot
    /// result needs one entry per reel.
    /// </summary>
    public List<GameObject> Laohuji = new List<GameObject>();
	
    [System.Serializable]
    public class UnitBase {
		
        public string Name;
        public int level;
        public float experience;
        public float maxExperience;
        public Text Lv;
        public Text Level;
        public Slider Experience;
		
        public GameObject TargetPos;
        public Text UnitFosterTip;
    }
	
    /// <summary>
    /// 初始化UI数据
    /// </summary>
    void InitMechaPageModel() {
		
        // Caches the controller's model on the first call only; later calls keep that first
        // reference.
        if (mechaPageModel != null) {
            return;
        }
		
        mechaPageModel = MechaPageController.Instance.MechaPageModel;
    }
	
    private void InitUi() {
		
        UnitEnergy.text = mechaPageModel.UnitEnergy.ToString();
        // F2 gives two decimals, e.g. 12.5 becomes "12.50"; crit and pierce also get a percent
        // sign.
        UnitCRT.text = mechaPageModel.UnitCRT.ToString("f2") + "%";
        UnitATK.text = mechaPageModel.UnitATK.ToString("f2");
        UnitReload.text = mechaPageModel.UnitReload.ToString("f2");
        UnitFireRate.text = mechaPageModel.UnitFireRate.ToString("f2");
        UnitAcc.text = mechaPageModel.UnitAcc.ToString("f2");
        UnitPierce.text = mechaPageModel.UnitPierce.ToString("f2") + "%";
        MachineryUnit.text = "机械零件:0" + mechaPageModel.MachineryUnit.ToString();
		
        // Loops over the model's count but also indexes the inspector list, so that list must be
        // at least as long. Level and experience are stored as well as shown because
        // CheckUnitUpLvOrAddEx compares against them.
        for (int i = 0; i < mechaPageModel.UnitBaseList.Count; i++) {
			
            unitBaseList[i].level = mechaPageModel.UnitBaseList[i].Level;
            unitBaseList[i].Lv.text =  unitBaseList[i].level.ToString();
            unitBaseList[i].Level.text = unitBaseList[i].level.ToString();
			
            unitBaseList[i].experience = (float)mechaPageModel.UnitBaseList[i].Experience;
            unitBaseList[i].maxExperience = (float)mechaPageModel.UnitBaseList[i].MaxExperience;
            unitBaseList[i].Experience.maxValue = (float)mechaPageModel.UnitBaseList[i].MaxExperience;
            unitBaseList[i].Experience.value = (float)mechaPageModel.UnitBaseList[i].Experience;
        }
	
        // Only tints the button: VIP 5 gives gray, VIP 6 or above gives white; nothing here blocks
        // clicks.
        if (Singleton<PlayerData>.Instance.BaseData.UserVIPLevel < 6) {
            ButtonEasy.GetComponent<Image> ().color = Color.gray;
        } else {
            ButtonEasy.GetComponent<Image> ().color = Color.white;
        }
    }
	
    IEnumerator OpenLaoHuJi() {
	
        // Waits one frame before touching the reels.
        yield return null;
		
        // Puts every reel back at the origin, marked empty and with no open particle, before
        // spinning.
        for (int i =0; i < Laohuji.Count; i++) {
            Laohuji[i].GetComponent<UnitSimpleList> ().IsNull = true;
            Laohuji[i].GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (0f, 0f, 0f);
            Laohuji[i].GetComponent<UnitSimpleList> ().SetOpenParticle = false;
        }
		
        // Starts reels 0.5 s apart; with three reels the last starts at 1.0 s, and the extra wait
        // below writes results at 2.0 s.
        for (int i =0; i <  Laohuji.Count; i++) {
            Laohuji[i].GetComponent<Animation>().Play();
            yield return new WaitForSeconds(0.5f);
        }
		
        yield return new WaitForSeconds (0.5f);
		
        List<UnitSlotMachineModel> result = Singleton<MechaSystemManager>.Instance.SlotMachineResult;
		
        unitId.Clear();
        unitId = new List<int>();
        // result is indexed by reel, so it needs at least Laohuji.Count entries; only reels whose
        // experience is nonzero get their open particle.
        for (int i =0; i < Laohuji.Count; i++) {
			
            if (result[i].unitExp != 0) {
                Laohuji[i].GetComponent<UnitSimpleList> ().SetOpenParticle = true;
            }
            Debug.Log ("result[" + i + "].unitExp=" + result[i].unitExp);
            Laohuji[i].GetComponent<UnitSimpleList> ().IsNull = false;
            Laohuji[i].GetComponent<UnitSimpleList> ().Result (result[i].unitId);
            unitId.Add (result[i].unitId);
        }
		
        // Results stay up for 4 s. Rays read unitId by result index, so result must not have more
        // entries than there are reels, and BaoKai and DongHua need an entry for each index.
        yield return new WaitForSeconds (4f);
        SetParticleDeactive ();
        for (int i = 0; i < result.Count; i++) {
            if (result[i].unitExp != 0) {
                UnitRayAnimation (i, unitId[i]);
            }
        }
        // Compares before the refresh, because InitUi below overwrites the stored level and
        // experience and would hide any change.
        CheckUnitUpLvOrAddEx ();
		
        MechaPageController.Instance.UpdataMechaPageData ();
        InitMechaPageModel ();
        InitUi ();
        CloseShade ();
    }
    /// <summary>
    /// BaoKai is moved onto the unit and toggled off and on so its effects restart. DongHua is
    /// turned so its local up axis points from the unit toward DongHua's own position, then tweens
    /// from its origin to BaoKai's local position over 0.5 s.
    /// </summary>
    private void UnitRayAnimation (int i, int unitId) {
		
        BaoKai[i].transform.position = GetUnitIndexPosition (unitId).transform.position;
		
        BaoKai[i].SetActive (false);
        BaoKai[i].SetActive (true);
		
        DongHua[i].transform.localPosition = Vector3.zero;
        Vector3 posA = GetUnitIndexPosition (unitId).transform.position;
        Vector3 posB = DongHua[i].transform.position;
        Vector3 dir = Quaternion.FromToRotation (new Vector3 (0, 1 , 0), posB - posA).eulerAngles;
        DongHua[i].transform.rotation = Quaternion.Euler (dir);

        DongHua[i].GetComponent<UICommonAnimation> ().Form = Vector3.zero;
        DongHua[i].GetComponent<UICommonAnimation> ().To = BaoKai[i].transform.localPosition;
        DongHua[i].GetComponent<UICommonAnimation> ().Duration = 0.5f;
		
        DongHua[i].SetActive (false);
        DongHua[i].SetActive (true);
        DongHua[i].GetComponent<UICommonAnimation> ().PlayForward ();
    }
    /// <summary>
    /// Key (MechaUnitType)(i + 1) ties list index 0 to enum value 1. A lower stored level gives a
    /// level tip; otherwise lower experience gives an experience tip, so a unit shows at most one
    /// tip. If no unit gets a tip, an error tip page opens instead.
    /// </summary>
    private void CheckUnitUpLvOrAddEx () {
		
        bool shadow = true;
        for (int i = 0; i < unitBaseList.Count; i++) {
			
            if (unitBaseList[i].level < mechaPageModel.oldPlayerMechaModel.PlayerMechaUnitDic[(MechaUnitType)(i + 1)].unitLevel) {
				
                unitBaseList[i].level = mechaPageModel.oldPlayerMechaModel.PlayerMechaUnitDic[(MechaUnitType)(i + 1)].unitLevel;
                ActiveUnitFosterTip (i,0);
                shadow = false;
				
            } else if (unitBaseList[i].experience < mechaPageModel.oldPlayerMechaModel.PlayerMechaUnitDic[(MechaUnitType)(i + 1)].unitExp) {
				
                unitBaseList[i].experience = mechaPageModel.oldPlayerMechaModel.PlayerMechaUnitDic[(MechaUnitType)(i + 1)].unitExp;
                ActiveUnitFosterTip (i,1);
                shadow = false;
            }
        }
        if (shadow) {
            CommonToolPageManager.Instance.Current_Tips = "没有出现相同的零件";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
        }
    }
    /// <summary>
    /// type 0 shows the new level and type 1 shows the name with experience; any other value leaves
    /// the text unchanged.
    /// </summary>
    private void ActiveUnitFosterTip (int i,int type) {
		
        unitBaseList[i].UnitFosterTip.gameObject.SetActive (true);
        unitBaseList[i].UnitFosterTip.transform.localPosition = Vector3.zero;
        unitBaseList[i].UnitFosterTip.transform.localScale = Vector3.one;		
        if (type == 0) {
            unitBaseList[i].UnitFosterTip.GetComponent<Text> ().text = "等级提升Lv." + unitBaseList[i].level;
        }	
        if (type == 1) {
            unitBaseList[i].UnitFosterTip.GetComponent<Text> ().text = unitBaseList[i].Name + " " + unitBaseList[i].experience;
        }
		
        Vector3 lastPos = new Vector3 (unitBaseList[i].UnitFosterTip.transform.localPosition.x ,
                                       unitBaseList[i].UnitFosterTip.transform.localPosition.y + 70f,
                                       unitBaseList[i].UnitFosterTip.transform.localPosition.z);
        // Lerp with t = 1 returns lastPos exactly, so the tip jumps from (0,0,0) to (0,70,0) with
        // no motion.
        unitBaseList[i].UnitFosterTip.transform.localPosition = Vector3.Lerp (unitBaseList[i].UnitFosterTip.transform.localPosition, lastPos, 1f);
		
        // Each call schedules its own hide; the first one to fire hides every tip and every BaoKai
        // and DongHua effect.
        Invoke ("DeActiveUnitFosterTip",3f);
		
    }
    private void DeActiveUnitFosterTip () {
        for (int i = 0; i < unitBaseList.Count; i++) {
            unitBaseList[i].UnitFosterTip.gameObject.SetActive (false);
        }
        for (int i = 0; i < BaoKai.Count; i++) {
            BaoKai[i].SetActive (false);
        }
        for (int i = 0; i < DongHua.Count; i++) {
            DongHua[i].SetActive (false);
        }
    }
	
    /// <summary>
    /// Maps a 1-based id to the parent of that unit's experience slider: id 1 reads
    /// unitBaseList[0].
    /// </summary>
    public GameObject GetUnitIndexPosition(int unitId) {
        GameObject tmp = unitBaseList[unitId - 1].Experience.transform.parent.gameObject;
        return  tmp;
    }
	
    /// <summary>
    /// Raises the shade, swaps ImageUp for ImageDown and shows the lock while an animation runs.
    /// </summary>
    private void OpenShade () {
        MechaOtherPageControl.Instance.SetUnitShadeActive ();
        ImageUp.SetActive (false);
        ImageDown.SetActive (true);
        ImageEasyLock.SetActive (true);
    }
    /// <summary>
    /// Undoes OpenShade and asks the controller to refresh page data again.
    /// </summary>
    private void CloseShade () {
        MechaOtherPageControl.Instance.SetUnitShadeDeactive ();
        ImageDown.gameObject.SetActive (false);
        ImageUp.gameObject.SetActive (true);
        ImageEasyLock.SetActive (false);
		
        MechaPageController.Instance.UpdataMechaPageData ();
    }
    /// <summary>
    /// 中断协程进行的粒子特效
    /// </summary>
    private void SetParticleDeactive () {
        for (int i = 0;i < Particle.Count;i++) {
            // Unity's bool conversion also skips destroyed objects here.
            if (Particle[i]) {
                Particle[i].SetActive (false);
            }
        }
    }
	
    private void OneKeyPeiYang () {
        // Sets the lock and shade but, unlike OpenShade, leaves ImageUp and ImageDown as they are.
        ImageEasyLock.SetActive(true);
        MechaOtherPageControl.Instance.SetUnitShadeActive ();
        PlayOneKeyParticle ();
    }
    private void PlayOneKeyParticle () {
        CreatOneKeyParticle ();
        for (int i = 0; i < OneKeyParticle.Count;i++) {
            OneKeyParticle[i].SetActive (true);
        }
        // After one second StopOneKeyParticle hides the burst and runs the check.
        Invoke ("StopOneKeyParticle",1f);
    }
    private void StopOneKeyParticle () {
        for (int i = 0; i < OneKeyParticle.Count; i++) {
            OneKeyParticle[i].SetActive (false);
        }
        // Check first, then CloseShade refreshes data, then InitUi redraws from the cached model
        // reference.
        CheckUnitUpLvOrAddEx ();
        CloseShade ();
        InitUi ();
    }
    /// <summary>
    /// Destroys copies from any earlier run, then clones BaoKai[0] under units 1 to 7; the world
    /// position is set after parenting so each copy sits on its unit.
    /// </summary>
    private void CreatOneKeyParticle () {
        if (OneKeyParticle != null) {
            for (int i = 0; i < OneKeyParticle.Count; i++) {
                Destroy (OneKeyParticle[i]);
            }
        }
        OneKeyParticle = new List<GameObject>();
        for (int i = 0; i < 7; i++) {
            GameObject newParticle = Instantiate (BaoKai[0]) as GameObject;
            newParticle.transform.SetParent (GetUnitIndexPosition (i + 1).transform);
            newParticle.transform.localScale = Vector3.one;
            newParticle.transform.position = GetUnitIndexPosition (i + 1).transform.position;
			
            OneKeyParticle.Add (newParticle);
        }
    }
	
    public void UpdataUnitPage () {
        InitMechaPageModel ();
        InitUi ();
    }
    public void UpdataLaoHuJi () {
        // The shade opens before the coroutine starts and is closed by CloseShade at its end.
        OpenShade ();
        StartCoroutine (OpenLaoHuJi ());
    }
    public void UpdataYiJianPeiYang () {
        OneKeyPeiYang ();
    }
}
