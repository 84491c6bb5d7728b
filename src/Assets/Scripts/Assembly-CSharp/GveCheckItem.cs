/*
 * One player slot on the matching page. It fills its photo, name, small photo and frame from
 * server Parameters (Init), a room MemberModel (InitRoomMember), or the local player and legion
 * (UpdateMyMessage). Until uicheck.IsSure is set, Update cycles placeholder sprites for skins 1
 * and 2, except on a slot whose GameObject is named "My". Sprites are looked up by names built
 * from the skin id.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using System;

/// <summary>
/// GVE检测匹配敌人的UI的道具item
/// </summary>
public class GveCheckItem : MonoBehaviour
{
    #region UI Class
    [Serializable]
    public class UICheckEnimy
    {
        public Image Image_Photo;
        public Text Text_Name;
        public Text Text_ArmyName;
        public Image Image_Army;
        /// <summary>
        /// False while the slot still shows cycling placeholders. InitRoomMember sets it; after
        /// Init, the caller has to set it.
        /// </summary>
        public bool IsSure;
        public Image SmallPhoto;
        public Image Frame;
    }
    #endregion

    #region UI Varaibles
    public UICheckEnimy uicheck;
    #endregion

    /// <summary>
    /// Animation counter. Update advances it by 2 per second and resets it to 1 at 3, so (int)id
    /// alternates between 1 and 2 about every half second.
    /// </summary>
    public float id=1.0f;
    /// <summary>
    /// Initializes data.
    /// </summary>
    public void Init(Parameters data)
    {
        // Null data leaves the slot as it was, placeholder cycling included.
        if (data == null)
        {
            return;
        }

        // Army widgets are hidden for players filled from server data.
        if (this.uicheck.Image_Army)
        {
            uicheck.Image_Army.gameObject.SetActive(false);
        }

        if (this.uicheck.Text_ArmyName)
        {
            this.uicheck.Text_ArmyName.gameObject.SetActive(false);
        }

        if (this.uicheck.Image_Photo)
        {
            // Example: skinId 5 loads "Player5_Bg" here, and "Hero5_S" and "Player_Frame_5_0"
            // below.
            this.uicheck.Image_Photo.sprite = UICommonUtils.LoadSprite("Player" + data.GetInt("skinId") + "_Bg");
        }

        if (this.uicheck.Text_Name)
        {
            this.uicheck.Text_Name.text = data.GetUtfString("nickName");
        }

        if (this.uicheck.SmallPhoto)
        {
            this.uicheck.SmallPhoto.sprite = UICommonUtils.LoadSprite("Hero" + data.GetInt("skinId") + "_S");
        }

        if (this.uicheck.Frame)
        {
            this.uicheck.Frame.sprite = UICommonUtils.LoadSprite("Player_Frame_" + data.GetInt("skinId") + "_0");
        }
    }

    public void InitRoomMember(MemberModel data)
    {
        // Null leaves the slot unchanged and IsSure untouched.
        if(data == null)
            return ;
        if (this.uicheck.Image_Army)
        {
            uicheck.Image_Army.gameObject.SetActive(false);
        }

        if (this.uicheck.Text_ArmyName)
        {
            this.uicheck.Text_ArmyName.gameObject.SetActive(false);
        }

        if (this.uicheck.Image_Photo)
        {
            this.uicheck.Image_Photo.sprite = UICommonUtils.LoadSprite("Player" + data.SkinID + "_Bg");
        }

        if (this.uicheck.Text_Name)
        {
            this.uicheck.Text_Name.text = data.Name;
        }

        if (this.uicheck.SmallPhoto)
        {
            this.uicheck.SmallPhoto.sprite = UICommonUtils.LoadSprite("Hero" + data.SkinID + "_S");
        }

        if (this.uicheck.Frame)
        {
            this.uicheck.Frame.sprite = UICommonUtils.LoadSprite("Player_Frame_" + data.SkinID + "_0");
        }

        // Marks the slot confirmed so Update stops replacing its sprites.
        this.uicheck.IsSure = true;
    }

    /// <summary>
    /// Updates my message.
    /// </summary>
    public void UpdateMyMessage()
    {
        // Reads the local player's data. This method does not set IsSure; the "My" name check in
        // Update is what keeps such a slot from cycling.
        var tempPlayerInfo = PlayerGameDataInfoBll.GetPlayerInfo();

        if (this.uicheck.Image_Army)
        {
            // The icon object is shown only when the legion icon name is non-null. If that sprite
            // fails to load, the object stays active with its previous sprite.
            if (this.uicheck.Image_Army && Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionIcon != null)
            {
                this.uicheck.Image_Army.gameObject.SetActive(true);
                if (UICommonUtils.LoadSprite(Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionIcon) != null)
                {
                    this.uicheck.Image_Army.sprite = UICommonUtils.LoadSprite(Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionIcon);
                }
            }
            else
            {
                this.uicheck.Image_Army.gameObject.SetActive(false);
            }
        }


        if (this.uicheck.Text_ArmyName)
        {
            // LegionName is written even when the icon is hidden.
            this.uicheck.Text_ArmyName.text = Singleton<LegionSystemManager>.Instance.LegionBaseInfo.LegionName;
        }

        if (this.uicheck.Image_Photo)
        {
            this.uicheck.Image_Photo.sprite = UICommonUtils.LoadSprite("Player" + tempPlayerInfo.SkinId + "_Bg");
        }

        if (this.uicheck.Text_Name)
        {
            this.uicheck.Text_Name.text = tempPlayerInfo.NickName;
        }

        if (this.uicheck.SmallPhoto)
        {
            this.uicheck.SmallPhoto.sprite = UICommonUtils.LoadSprite("Hero" + tempPlayerInfo.SkinId + "_S");
        }

        if (this.uicheck.Frame)
        {
            this.uicheck.Frame.sprite = UICommonUtils.LoadSprite("Player_Frame_" + tempPlayerInfo.SkinId + "_0");
        }
    }

    private void Update()
    {
        id += Time.deltaTime*2;
        // Resets to exactly 1 instead of subtracting 2, so any overshoot is dropped. Example: 2.98
        // plus 0.04 gives 3.02, which becomes 1.
        if (id >= 3)
        {
            id = 1;
        }
        // While a slot is unconfirmed and not named "My", its three sprites are reloaded every
        // frame.
        if(!this.uicheck.IsSure && this.transform.name!="My")
        {
            if (this.uicheck.Image_Photo)
            {
                this.uicheck.Image_Photo.sprite = UICommonUtils.LoadSprite("Player" + (int)id + "_Bg");
            }
            if (this.uicheck.Frame)
            {
                this.uicheck.Frame.sprite = UICommonUtils.LoadSprite("Player_Frame_" + (int)id + "_0");
            }
            if (this.uicheck.SmallPhoto)
            {
                this.uicheck.SmallPhoto.sprite = UICommonUtils.LoadSprite("Hero" + (int)id + "_S");
            }
        }
    }
}
