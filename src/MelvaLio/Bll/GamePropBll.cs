/*
 * Holds every prop's configured stats and, per game mode, the current player's three-case carried
 * loadout. Initialize builds one GamePropData per prop id from SimpleDataConfigBll, then reads the
 * loadouts from PlayerPrefs; the change methods update the in-memory lists and write the same
 * PlayerPrefs keys, so loadouts persist between sessions. GamePropManager reads both through
 * GetCarriedPropByGameMode and GetPropData when a match starts.
 */
using MelvaLio.Base.Utils;
using MelvaLio.InGame.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace MelvaLio.Bll
{
    public class GamePropBll : Singleton<GamePropBll>
    {
        /// <summary>
        /// Owned props brought into a match, loadout cases per mode and fight slots; the code uses
        /// the literals 5, 3 and 4 rather than these names.
        /// </summary>
        public const int CARRYPROP_MAX_NUMBER = 5;
        public const int CARRYPROP_MAX_CASE = 3;
        public const int CARRYPROP_MAX_FIGHT = 4;
        private Dictionary<int, GamePropData> gamePropDataDic = new Dictionary<int, GamePropData>();
        /// <summary>
        /// Game mode as int to its three carried prop ids; 0 has no prop data and so acts as an
        /// empty case.
        /// </summary>
        private Dictionary<int, List<int>> gameCarriedProp = new Dictionary<int, List<int>>();
        public GamePropBll()
        {
        }

        protected override void Initialize()
        {
            this.gamePropDataDic.Clear();
            // Id 0 is skipped: with N names in PropType, ids 1 to N-1 are tried, and ids lacking
            // config are left out.
            int num = Enum.GetNames(typeof(PropType)).GetLength(0);
            for (int num2 = 1; num2 < num; num2++)
            {
                this.InitPropPrimaryData(num2, Singleton<SimpleDataConfigBll>.Instance.GetFightPropDic(num2));

            }
            this.InitCarriedPropData();
        }
        private void InitPropPrimaryData(int propid, Dictionary<string, double> prop)
        {
            if (prop == null || prop.Count == 0)
            {
                return;
            }
            if (propid <= 0 || propid >= Enum.GetNames(typeof(PropType)).GetLength(0))
            {
                return;
            }
            GamePropData gamePropData = new GamePropData();
            gamePropData.Id = propid;
            gamePropData.Type = (PropType)propid;
            gamePropData.TempNumber = 0;
            gamePropData.Name = string.Format("Icon_Prop_{0}", propid);
            // Each stat is optional; a missing key leaves the field at 0, and config doubles are
            // narrowed to float.
            if (prop.ContainsKey("reloadTime"))
            {
                gamePropData.ReloadTime = (float)prop["reloadTime"];
            }
            if (prop.ContainsKey("sustainTime"))
            {
                gamePropData.SustainTime = (float)prop["sustainTime"];
            }
            if (prop.ContainsKey("releaseTime"))
            {
                gamePropData.ReleaseTime = (float)prop["releaseTime"];
            }
            if (prop.ContainsKey("triggerTime"))
            {
                gamePropData.TriggerTime = (float)prop["triggerTime"];
            }
            if (prop.ContainsKey("baseDamage"))
            {
                gamePropData.Damage = (float)prop["baseDamage"];
            }
            if (prop.ContainsKey("damageDisrange"))
            {
                gamePropData.Rang = (float)prop["damageDisrange"];
            }
            if (prop.ContainsKey("enemyMultiple"))
            {
                gamePropData.EnemyMultiple = (float)prop["enemyMultiple"];
            }
            if (prop.ContainsKey("playerMultiple"))
            {
                gamePropData.PlayerMultiple = (float)prop["playerMultiple"];
            }

            if (prop.ContainsKey("zombieMultiple"))
            {
                gamePropData.ZombieMultiple = (float)prop["zombieMultiple"];
            }
            if (prop.ContainsKey("bunkerMultiple"))
            {
                gamePropData.BunkerMultiple = (float)prop["bunkerMultiple"];
            }
            if (prop.ContainsKey("machineMultiple"))
            {
                gamePropData.MachineMultiple = (float)prop["machineMultiple"];
            }

            if (prop.ContainsKey("pvpvalueadd"))
            {
                gamePropData.PVPMultiple = (float)prop["pvpvalueadd"];
            }

            // Add throws on a repeated id; Initialize clears the dictionary first, so each id is
            // added once per call.
            this.gamePropDataDic.Add(propid, gamePropData);
        }
        private void InitCarriedPropData()
        {
            int num = Enum.GetNames(typeof(MainGameMode)).GetLength(0);
            for (int i = 0; i < num; i++)
            {
                // Only modes with these int values get a loadout; for others
                // GetCarriedPropByGameMode returns null and the change methods return false.
                if (i == 1 || i == 0 || i == 4 || i == 6)
                {
                    List<int> list = new List<int>();
                    for (int j = 0; j < 3; j++)
                    {
                        // Keys combine player id, mode and case, so each player keeps separate
                        // loadouts; an unset key reads 0.
                        int @int = PlayerPrefs.GetInt(string.Format("CarriedProp_{0}_{1}_{2}", Singleton<PlayerData>.Instance.BaseData.PlayerId, i, j), 0);
                        list.Add(@int);
                    }
                    this.gameCarriedProp.Add(i, list);
                }
            }
        }
        public GamePropData GetPropData(int propid)
        {
            if (!this.gamePropDataDic.ContainsKey(propid))
            {
                return null;
            }
            return this.gamePropDataDic[propid];
        }
        /// <summary>
        /// Sets one case; propid 0 is accepted and empties the case. Rejected input returns false
        /// and writes nothing.
        /// </summary>
        public bool ChangeCarriedProp(MainGameMode mode, int caseid, int propid)
        {
            if (!this.gameCarriedProp.ContainsKey((int)mode))
            {
                return false;
            }
            if (caseid < 0 || caseid >= 3)
            {
                return false;
            }
            if (propid < 0 || propid >= Enum.GetNames(typeof(PropType)).GetLength(0))
            {
                return false;
            }
            this.gameCarriedProp[(int)mode][caseid] = propid;
            PlayerPrefs.SetInt(string.Format("CarriedProp_{0}_{1}_{2}", Singleton<PlayerData>.Instance.BaseData.PlayerId, (int)mode, caseid), propid);
            return true;
        }
        /// <summary>
        /// Replaces a whole loadout of exactly three ids, writing PlayerPrefs only for cases that
        /// differ.
        /// </summary>
        public bool SetCarriedProp(MainGameMode mode, List<int> proplist)
        {
            if (proplist.Count != 3)
            {
                return false;
            }
            if (!this.gameCarriedProp.ContainsKey((int)mode))
            {
                return false;
            }
            for (int i = 0; i < 3; i++)
            {
                if (this.gameCarriedProp[(int)mode][i] != proplist[i])
                {
                    this.gameCarriedProp[(int)mode][i] = proplist[i];
                    PlayerPrefs.SetInt(string.Format("CarriedProp_{0}_{1}_{2}", Singleton<PlayerData>.Instance.BaseData.PlayerId, (int)mode, i), proplist[i]);
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the stored list itself, so a caller's changes alter the loadout in memory
        /// without saving it.
        /// </summary>
        public List<int> GetCarriedPropByGameMode(MainGameMode mode)
        {
            if (this.gameCarriedProp.ContainsKey((int)mode))
            {
                return this.gameCarriedProp[(int)mode];
            }
            return null;
        }
        /// <summary>
        /// True when any case of the mode's loadout holds propid; asking for 0 tells whether a case
        /// is empty.
        /// </summary>
        public bool IsPropInCarried(MainGameMode mode, int propid)
        {
            if (!this.gameCarriedProp.ContainsKey((int)mode))
            {
                return false;
            }
            if (propid < 0 || propid >= Enum.GetNames(typeof(PropType)).GetLength(0))
            {
                return false;
            }
            if (this.gameCarriedProp[(int)mode].Exists((int a) => a == propid))
            {
                return true;
            }
            return false;
        }
    }
}
