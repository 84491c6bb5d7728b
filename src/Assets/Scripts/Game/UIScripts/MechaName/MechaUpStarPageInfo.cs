/*
 * Drives the mecha star-up page. UpdataUpStarPage caches the shared page model from
 * MechaPageController, then fills up to three cost material slots, the current and next mecha
 * panels, the 3D preview of the next mecha and the star-level colour effects, in that order. At or
 * above the star limit the next-mecha column and 3D preview are skipped, every material slot is
 * hidden and a max-star marker shows. UpStarAction plays a three-part particle effect that travels
 * from the left particle to the right one and is hidden after three seconds. MechaCamera switches
 * the 3D preview camera on only while the star-up page is current.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

    public class MechaUpStarPageInfo : MonoBehaviour
    {
        public GameObject LeftParticle;
        public GameObject MidParticle;
        public GameObject RighrtParticle;

        /// <summary>
        /// Set from MechaPageController on the first refresh and not replaced afterwards, so later
        /// refreshes read the same model object.
        /// </summary>
        private MechaPageModel mechaPageModel;

        public MechaBase nowMecha;

        public MechaBase nextMecha;

        /// <summary>
        /// Groups of Inspector-assigned UI references, one MechaBase for the current mecha column
        /// and one for the next.
        /// </summary>
        [Serializable]
        public class MechaBase
        {
            public Text Name;
            public Text Level;
            public Slider StarNum;
            public Text MaxLevel;
            public Text FightPower;
            public Text FirePower;
            public Skill skill;
            public Cannon cannon;
        }
        [Serializable]
        public class Skill
        {
            public Image BG;
            public Image Icon;
            public Text Name;
            public Text Level;
        }
        [Serializable]
        public class Cannon
        {
            public Image BG;
            public Image Icon;
            public Text Name;
            public Text Level;
        }
        /// <summary>
        /// Three material slots are expected, since UIShowUpGradeMaterial indexes entries 0 to 2.
        /// </summary>
        public List<GameObject> upStarMeterialsList;
        public GameObject MaxStar;
        public GameObject Right;
        public GameObject ParticleUpStar;

        public Image OldMechEffect;
        public Image NewMechEffect;
        /// <summary>
        /// Looked up by name on first activation and reused after that.
        /// </summary>
        GameObject Mecha_Camera;
        /// <summary>
        /// The spawned 3D preview; the previous one is destroyed before each new spawn.
        /// </summary>
        GameObject mecha;
        private void InitMechaPageModel()
        {
            if (mechaPageModel != null)
            {
                return;
            }
            mechaPageModel = MechaPageController.Instance.MechaPageModel;
        }
        private void InitUi()
        {
            //现在机甲的UI信息
            nowMecha.Name.text = mechaPageModel.MechaName;
            // Shows level over max level, e.g. level 12 of 40 reads "Lv12/40".
            nowMecha.Level.text = "Lv" + mechaPageModel.MechaLevel + "/" + mechaPageModel.MechaMaxLevel;
            nowMecha.StarNum.value = mechaPageModel.MechaStarLevel;
            nowMecha.MaxLevel.text = mechaPageModel.MechaMaxLevel.ToString();
            // Format "f0" rounds to a whole number.
            nowMecha.FightPower.text = mechaPageModel.MechaFightPower.ToString("f0");
            nowMecha.FirePower.text = mechaPageModel.MechaFirePower.ToString("f0");
            MechaPageController.Instance.UIMechaNameColor(mechaPageModel.MechaStarLevel, nowMecha.Name);

            nowMecha.skill.Name.text = mechaPageModel.MechaSkillName;
            nowMecha.skill.Level.text = "Lv." + mechaPageModel.MechaSkillLevel;
            nowMecha.skill.Icon.sprite = UICommonUtils.LoadSprite(mechaPageModel.MechaSkillImage);
            MechaPageController.Instance.UIMechaSkillColor(mechaPageModel.MechaSkillLevel, nowMecha.skill.BG);

            nowMecha.cannon.Name.text = mechaPageModel.CannonName;
            nowMecha.cannon.Level.text = mechaPageModel.CannonStageLevel + "阶" + mechaPageModel.CannonStarLevel + "星";
            nowMecha.cannon.Icon.sprite = UICommonUtils.LoadSprite(mechaPageModel.CannonImage);
            MechaPageController.Instance.UIConnonIconColor(mechaPageModel.CannonStageLevel, nowMecha.cannon.BG);

            // At the star limit there is no next state, so the next-mecha column is not written
            // and every material slot is hidden.
            if (mechaPageModel.MechaStarLevel >= MechaSystemManager.Instance.GetSatrLimit())
            {
                MaxStar.SetActive(true);
                Right.SetActive(false);

                for (int i = 0; i < upStarMeterialsList.Count; i++)
                {
                    upStarMeterialsList[i].SetActive(false);
                }
            }
            else
            {

                //下个机甲的UI信息
                nextMecha.Name.text = mechaPageModel.NextMechaName;
                nextMecha.Level.text = "Lv" + mechaPageModel.NextMechaLevel + "/" + mechaPageModel.NextMechaMaxLevel;
                nextMecha.StarNum.value = mechaPageModel.NextMechaStarLevel;
                nextMecha.MaxLevel.text = mechaPageModel.NextMechaMaxLevel.ToString();
                nextMecha.FightPower.text = mechaPageModel.NextMechaFightPower.ToString("f0");
                // Next fire power is shown as current plus NextMechaFirePower, e.g. 120 and 30
                // show 150.
                nextMecha.FirePower.text = (mechaPageModel.MechaFirePower + mechaPageModel.NextMechaFirePower).ToString("f0");

                MechaPageController.Instance.UIMechaNameColor(mechaPageModel.NextMechaStarLevel, nextMecha.Name);
                nextMecha.skill.Name.text = mechaPageModel.NextMechaSkillName;
                nextMecha.skill.Level.text = "Lv." + mechaPageModel.NextMechaSkillLevel;
                nextMecha.skill.Icon.sprite = UICommonUtils.LoadSprite(mechaPageModel.NextMechaSkillImage);
                MechaPageController.Instance.UIMechaSkillColor(mechaPageModel.NextMechaSkillLevel, nextMecha.skill.BG);

                nextMecha.cannon.Name.text = mechaPageModel.NextCannonName;
                nextMecha.cannon.Level.text = mechaPageModel.NextCannonStageLevel + "阶" + mechaPageModel.NextCannonStarLevel + "星";
                nextMecha.cannon.Icon.sprite = UICommonUtils.LoadSprite(mechaPageModel.NextCannonImage);
                MechaPageController.Instance.UIConnonIconColor(mechaPageModel.NextCannonStageLevel, nextMecha.cannon.BG);
            }
        }
        private void UIShowUpGradeMaterial()
        {
            CommonItemModel upStarMeterialsModel = null;
            MechaMatBaseModel mechaMeterial = null;
            // Walks a fixed three slots; slots past the cost list length are hidden, e.g. two
            // costs fill slots 0 and 1 and hide slot 2.
            for (int i = 0; i < 3; i++)
            {
                if (i < mechaPageModel.UpStarCostItemList.Count)
                {
                    upStarMeterialsModel = mechaPageModel.UpStarCostItemList[i];
                    mechaMeterial = MechaMatBll.Instance.GetMechaMaterial(upStarMeterialsModel.ItemID);

                    MechaUpGradeMeterials meterial = upStarMeterialsList[i].GetComponent<MechaUpGradeMeterials>();
                    // The slot's colour level comes from MechaMatBll, looked up by the cost item's
                    // id.
                    meterial.InitData(upStarMeterialsModel.ItemType, upStarMeterialsModel.ItemID, upStarMeterialsModel.ItemNumber, mechaMeterial.ColorLevel);
                }
                else
                {
                    upStarMeterialsList[i].SetActive(false);
                }
            }
        }

        private void SetViewColor()
        {
            int OldStarLevel = mechaPageModel.MechaStarLevel;
            int NewStarLevel = mechaPageModel.NextMechaStarLevel;
            MechaPageController.Instance.UIMechaNameColor(OldStarLevel, OldMechEffect);
            MechaPageController.Instance.UIMechaNameColor(NewStarLevel, NewMechEffect);
        }


        /// <summary>
        /// Number used to pick the next mecha's 3D prefab; stays 0 until Init3DModel runs below the
        /// star limit.
        /// </summary>
        int newMechaId = 0;
        /// <summary>
        /// 下个机甲模型id
        /// </summary>
        public int NewMechaId
        {
            get
            {
                return newMechaId;
            }
        }
        private void Init3DModel()
        {
            if (mechaPageModel.MechaStarLevel >= MechaSystemManager.Instance.GetSatrLimit())
            {
                return;
            }

            PlayerMechaModel playerMechaModel = MechaSystemManager.Instance.GetPlayerMechaModel(MechaSystemManager.Instance.equipPlayerMechaID);
            // Star levels 0 to 2 pick prefabs Mecha_1 to Mecha_3; a higher result uses the
            // equipped mecha's own id, e.g. star 3 gives 4, which is over 3, so mechaId is taken.
            newMechaId = mechaPageModel.MechaStarLevel + 1;
            if (newMechaId > 3)
            {
                newMechaId = playerMechaModel.mechaId;
            }
            string MechaIcon = "Mecha_" + newMechaId.ToString();
            // The preview is rebuilt only when the anchor under Mecha_Camera exists in the scene;
            // otherwise any earlier preview stays.
            if (GameObject.Find("Mecha_Camera/Image_3DshowIcon"))
            {
                if (mecha != null)
                {
                    Destroy(mecha);
                }

                GameObject spawnPoint = GameObject.Find("Mecha_Camera/Image_3DshowIcon");
                mecha = Instantiate(Resources.Load("Prefabs/3DShow/Mecha/" + MechaIcon), Vector3.zero, Quaternion.identity) as GameObject;
                mecha.transform.SetParent(spawnPoint.transform);
                mecha.transform.localScale = Vector3.one;
                mecha.transform.localPosition = Vector3.zero;

                mecha.transform.localRotation = new Quaternion(0, 0, 0, 0);
                // Final placement goes through RectTransform, so the prefab must carry one; this
                // overrides the zero local position set above.
                mecha.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -0.9f, 4.5f);
            }
        }
        private void Mecha_CameraActive()
        {
            if (Mecha_Camera == null)
            {
                if (GameObject.Find("Mecha_Camera"))
                {
                    Mecha_Camera = GameObject.Find("Mecha_Camera");
                }
            }
            Mecha_Camera.SetActive(true);
        }
        private void Mecha_CameraDeactive()
        {
            if (Mecha_Camera)
            {
                Mecha_Camera.SetActive(false);
            }
        }
        private void PlayUpStarParticle()
        {
            // Cancels the pending ClossParticle call, so triggering again restarts the effect with
            // a fresh three-second timer.
            CancelInvoke();

            LeftParticle.SetActive(false);
            MidParticle.SetActive(false);
            RighrtParticle.SetActive(false);

            Vector3 Form = LeftParticle.transform.localPosition;
            // The middle particle is moved onto the right one only to read the target in local
            // space; To is its local position at that spot.
            MidParticle.transform.position = RighrtParticle.transform.position;
            Vector3 To = MidParticle.transform.localPosition;

            // Turns the particle's up axis to point from start to target, so the effect faces
            // along its path.
            Vector3 eulerAngles = Quaternion.FromToRotation(new Vector3(0, 1, 0), To - Form).eulerAngles;

            MidParticle.transform.rotation = Quaternion.Euler(eulerAngles);
            // Moved back to the start point before the animation carries it to To.
            MidParticle.transform.position = Form;


            LeftParticle.SetActive(true);
            MidParticle.SetActive(true);
            RighrtParticle.SetActive(true);


            MidParticle.GetComponent<UICommonAnimation>().Form = Form;
            MidParticle.GetComponent<UICommonAnimation>().To = To;
            MidParticle.GetComponent<UICommonAnimation>().Duration = 0.5f;
            // UICommonAnimation moves it from Form to To over half a second.
            MidParticle.GetComponent<UICommonAnimation>().PlayForward();

            // Invoked by method name as a string, so a rename of ClossParticle stops the effect
            // from being hidden.
            Invoke("ClossParticle", 3f);
        }
        private void ClossParticle()
        {
            LeftParticle.SetActive(false);
            MidParticle.SetActive(false);
            RighrtParticle.SetActive(false);
        }
        #region 事件
        public void UpStarAction()
        {
            PlayUpStarParticle();
        }
        public void UpdataUpStarPage()
        {
            // The model must be cached first, since every later step reads it.
            InitMechaPageModel();
            UIShowUpGradeMaterial();
            InitUi();
            Init3DModel();
            SetViewColor();
        }
        #endregion
        /// <summary>
        /// 页面切换机甲模型显示处理
        /// </summary>
        public void MechaCamera()
        {
            // Any page other than "MechaUpStarPage" hides the preview camera.
            if (AllPageManager.Instance.currentPageName == "MechaUpStarPage")
            {
                Mecha_CameraActive();
            }
            else
            {
                Mecha_CameraDeactive();
            }
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                UpStarAction();
            }
        }
    }
