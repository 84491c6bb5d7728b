/*
 * Fades a hidden-option panel by player status: fully opaque during the ready-to-attack and attack
 * statuses of modes 1 and 2, and at 0.4 alpha otherwise. InitData subscribes to the player's
 * RoleStatusManager status event to receive these changes.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.InGame.Data;

public class UIPlayerHiddenInfo : UIBasicInfo
{
    public CanvasGroup Group_HiddenOption;

    /// <summary>
    /// Expects the player to carry RoleStatusManager; each call adds another subscription.
    /// </summary>
    public override void InitData(GameObject player)
    {
        RoleStatusManager rolestatus = player.GetComponent<RoleStatusManager>();
        rolestatus.OnPlayerStatusChangeAction += OnPlayerStatusChange;
    }

    void OnPlayerStatusChange(MelvaLio.InGame.Data.PlayerStatus status)
    {

        switch (status)
        {
            case PlayerStatus.MODE1_READYTOATTACK:
            case PlayerStatus.MODE1_ATTACK:
            case PlayerStatus.MODE2_READYTOATTACK:
            case PlayerStatus.MODE2_ATTACK:
                {
                    if (Group_HiddenOption)
                    {
                        Group_HiddenOption.alpha = 1f;
                    }
                }
                break;
            // Every other status, including values added to the enum later, falls back to the
            // dimmed alpha.
            default:
                {
                    if (Group_HiddenOption)
                    {
                        Group_HiddenOption.alpha = 0.4f;
                    }
                }
                break;
        }
    }
}
