/*
 * Builds PVP kill-feed entries. While enabled in PVP mode it subscribes to the statistics
 * manager's kill event. Each event clones a template under the feed parent and writes the killer
 * and victim ids as names. It then fills their portraits from skin ids and swaps the center icon
 * for grenade and rocket kills. When the local player is the killer, it also plays the matching
 * headshot, grenade or rocket animation.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVP;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;

public class UIPVPKillInfo : MonoBehaviour
{
    public GameObject Obj_SampleKillInfo;
    public Transform Tran_KillInfo_Parent;
    public Animation KillTypeAni_Head;
    public Animation KillTypeAni_Grenade;
    public Animation KillTypeAni_Rocket;

    #region PVP
    void OnEnable()
    {
        // Subscribing and unsubscribing both check the current mode, so they pair up only if the
        // mode is the same at enable and disable.
        if (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode == MainGameMode.PVP)
        {
            MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.OnKillInfoChangeAction += OnKillInfoChange;
        }
    }

    void OnDisable()
    {
        if (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode == MainGameMode.PVP)
        {
            MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.OnKillInfoChangeAction -= OnKillInfoChange;
        }
    }

    void OnKillInfoChange(int killid, int deadid, DamageType type)
    {
        if (Obj_SampleKillInfo != null)
        {
            // The clone is activated explicitly because the template object can be kept inactive.
            GameObject CloneKillInfo = Instantiate(Obj_SampleKillInfo) as GameObject;
            CloneKillInfo.SetActive(true);
            CloneKillInfo.transform.SetParent(Tran_KillInfo_Parent);
            // SetParent keeps the world transform by default, so scale is reset to one under the
            // new parent.
            CloneKillInfo.transform.localScale = Vector3.one;

            CloneKillInfo.transform.FindChild("Obj_PVPKill/Obj_Killplayer/Text_Name").GetComponent<Text>().text = killid.ToString();
            CloneKillInfo.transform.FindChild("Obj_PVPKill/Obj_Deadplayer/Text_Name").GetComponent<Text>().text = deadid.ToString();
            // The local player's portrait comes from its own skin id; the list loop below runs
            // afterwards and overwrites it if the list also holds that id.
            if (killid == PlayerGameDataInfoBll.GetPlayerInfo().PlayerId)
            {
                CloneKillInfo.transform.FindChild("Obj_PVPKill/Obj_Killplayer/Image_Icon").GetComponent<Image>().sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(PlayerGameDataInfoBll.GetPlayerInfo().SkinId));
            }
            else if (deadid == PlayerGameDataInfoBll.GetPlayerInfo().PlayerId)
            {
                CloneKillInfo.transform.FindChild("Obj_PVPKill/Obj_Deadplayer/Image_Icon").GetComponent<Image>().sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(PlayerGameDataInfoBll.GetPlayerInfo().SkinId));
            }

            // Each entry is checked against the victim first, then the killer; entries matching
            // neither are ignored, though a sprite is still loaded for them.
            foreach (var item in Singleton<PVPManager>.Instance.PlayerInfoList)
            {
                int id = item.GetInt("playerId");
                int skinId = item.GetInt("skinId");

                Sprite s = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(skinId));
                if (id == deadid)
                {
                    CloneKillInfo.transform.FindChild("Obj_PVPKill/Obj_Deadplayer/Image_Icon").GetComponent<Image>().sprite = s;
                }
                else if (id == killid)
                {
                    CloneKillInfo.transform.FindChild("Obj_PVPKill/Obj_Killplayer/Image_Icon").GetComponent<Image>().sprite = s;
                }
            }

            // Other damage types keep the template's center image; SetNativeSize resizes it to the
            // new sprite.
            if (type == DamageType.PROP_GRENADE_DAMAGE)
            {
                CloneKillInfo.transform.FindChild("Obj_PVPKill/Image").GetComponent<Image>().sprite = UICommonUtils.LoadSprite("AI_Brand2");
                CloneKillInfo.transform.FindChild("Obj_PVPKill/Image").GetComponent<Image>().SetNativeSize();
            }
            else if (type == DamageType.PROP_ROCKET_DAMAGE)
            {
                CloneKillInfo.transform.FindChild("Obj_PVPKill/Image").GetComponent<Image>().sprite = UICommonUtils.LoadSprite("AI_Brand6");
                CloneKillInfo.transform.FindChild("Obj_PVPKill/Image").GetComponent<Image>().SetNativeSize();
            }
        }

        // Runs even when no template is set; the killer id is compared with PlayerData's id, not
        // the PlayerGameDataInfoBll id used for portraits above.
        if (killid == Singleton<PlayerData>.Instance.BaseData.PlayerId)
        {
            if (type == DamageType.HEAD_DAMAGE && KillTypeAni_Head)
            {
                KillTypeAni_Head.Play();
            }

            if (type == DamageType.PROP_GRENADE_DAMAGE && KillTypeAni_Grenade)
            {
                KillTypeAni_Grenade.Play();
            }

            if (type == DamageType.PROP_ROCKET_DAMAGE && KillTypeAni_Rocket)
            {
                KillTypeAni_Rocket.Play();
            }
        }
    }

    #endregion
}
