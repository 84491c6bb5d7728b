/*
 * Turns HUD elements on or off to match the current game mode, player mode, and player position.
 * Start shows only the objects listed for the current game mode and subscribes to player-mode
 * changes. Update waits until the main player exists, then in BEACHING mode subscribes once to its
 * position updates. Those updates show the carrier button only near the first carrier path point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;

public class UIShowInfo : MonoBehaviour
{
    [Serializable]
    public struct OptionWithMode
    {
        public GameObject ButtonObj;
        public PlayerMode ButtonMode;
    }

    [Serializable]
    public struct OptionWithGameMode
    {
        public GameObject UIObj;
        public MainGameMode UIGameMode;
    }

    public GameObject Obj_ButtonUpCarrier;
    private Vector3 carrierPosition;
    private float activeDistance = 2.5f;

    /// <summary>
    /// Entries tie a button to the player mode in which it is visible. Each mode change shows every
    /// entry whose mode matches and hides the rest.
    /// </summary>
    public List<OptionWithMode> OptionWithModeList = new List<OptionWithMode>();
    public List<OptionWithGameMode> OptionWithGameModeList = new List<OptionWithGameMode>();

    private bool AddActionOnce = true;

    void Start()
    {
        GamePlayerManager.Instance.OnCurrentPlayerModeChangeAction += OnCurrentPlayerModeChange;
        MainGameMode gamemode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        foreach (var option in OptionWithGameModeList)
        {
            if (option.UIGameMode == gamemode)
            {
                option.UIObj.SetActive(true);
            }
            else
            {
                option.UIObj.SetActive(false);
            }
        }
    }

    void Update()
    {
        // Runs only until the main player appears. The flag is cleared then, whatever the mode, so
        // the position handler is added at most once.
        if (!AddActionOnce) return;

        GameObject mainplayer = GamePlayerManager.Instance.MainPlayer;
        if (mainplayer != null)
        {
            if (MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode == MainGameMode.BEACHING)
            {
                RoleMovementControl _rolemovecontrol = mainplayer.GetComponent<RoleMovementControl>();
                _rolemovecontrol.OnPlayerPositionChangeAction += OnPlayerPositionChange;
            }

            AddActionOnce = false;
        }
    }

    private void OnCurrentPlayerModeChange(PlayerMode mode)
    {
        foreach (var option in OptionWithModeList)
        {
            if (option.ButtonMode == mode)
            {
                option.ButtonObj.SetActive(true);
            }
            else
            {
                option.ButtonObj.SetActive(false);
            }
        }
    }

    private void OnPlayerPositionChange(Vector3 playerpos)
    {
        // Distance is measured to the first carrier path point, within 2.5 units. For example, a
        // player 2.0 away sees the button and one 3.0 away does not.
        carrierPosition = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CarrierPathData.CarrierPointList[0];
        float _distance = Vector3.Distance(carrierPosition, playerpos);
        if (_distance <= activeDistance)
        {
            if (Obj_ButtonUpCarrier)
            {
                Obj_ButtonUpCarrier.SetActive(true);
            }
        }
        else
        {
            if (Obj_ButtonUpCarrier)
            {
                Obj_ButtonUpCarrier.SetActive(false);
            }
        }
    }
}
