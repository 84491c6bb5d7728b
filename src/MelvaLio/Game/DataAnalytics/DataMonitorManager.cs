using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

namespace MelvaLio.Game.DataAnalytics
{
    internal class DataMonitorManager : MelvaLio.Base.Utils.Singleton<DataMonitorManager>
    {
        private Dictionary<string, DataMonitor> dataMonitorHolder = new Dictionary<string, DataMonitor>();
        private string segmentReson = null;

        public string Reson
        {
            get
            {
                return segmentReson;
            }
            set
            {
                this.segmentReson = value;
            }
        }

        private void Initialize()
        {
            MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.Create();
        }

        /// <summary>
        /// 关卡订单标识:  固定前缀（3种）+ 服务器事先分配的关卡的ID
        /// 普通（只有简单难度有） 困难 噩梦
        /// </summary>
        public string FormatSectionID(int chapter, int section, bool isSpecial, int hardLevel)
        {
            string prefix = "普通";
            switch (hardLevel)
            {
                case 1:
                    prefix = "普通";
                    break;
                case 2:
                    prefix = "困难";
                    break;
                case 3:
                    prefix = "噩梦";
                    break;
                default:
                    break;
            }
            return string.Format("{0}PVE_{1}_{2}", prefix, chapter, section);
        }

        /// <summary>
        /// 表示闯关成功或失败，success为1表示成功，fail为-1表示失败。
        /// 特别注意： 
        /// 1. 应配置游戏中关卡（任务、副本等）唯一ID，并且以其作为订单ID传过来。 这个可以是游戏服务器事先分配好的关卡ID
        /// 2. 关卡如果分成章节，应该在游戏中关卡唯一ID前加章节前缀，以保持订单ID在游戏服内的唯一性。
        /// </summary>
        public void RecordPVELevel(int chapter, int section, bool isSpecial, int hardLevel, int status, string reason)
        {
            string missionId = FormatSectionID(chapter, section, isSpecial, hardLevel);
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordTaskOrLevel(missionId, status, reason);
            }
#endif
            string data = String.Format("1:{0}={1},{2}", missionId, status, reason);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void FinishMission(string MissionName, int MissionStatus, string MissionReason)
        {
            //MissionStatus : 1开始任务，2完成任务，3失败任务。
            //MissionReason : 开始任务（即发送开始订单）和完成任务（即发送完成订单）和失败任务（即发送失败订单）
            MissionStatus = 3; //所有任务失败时就写3
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordTaskOrLevel(MissionName, MissionStatus, MissionReason);
            }
#endif
        }

        public void RecordConsume(string objectName, int number, string position = "")
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordConsume(objectName, number, position);
            }
#endif
            string data = String.Format("2:{0}={1}", objectName, number);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordReward(int number, string reson)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordReward(number, reson);
            }
#endif
            string data = String.Format("3:{0}={1}", number, reson);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordPurchase(string item, int number, int price)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordPurchase(item, number, price);
            }
#endif
            string data = String.Format("4:{0}={1}-{2}", item, number, price);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordJewelYE(int p)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordJewelYE(p);
            }
#endif
            string data = string.Format("17:{0}", p);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordGoldYE(int p)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordGoldYE(p);
            }
#endif
        }

        public void RecordPVPGoldYE(int p)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordPVPGoldYE(p);
            }
#endif
        }

        public void RecordWeaponUpdate(int userId, int weaponId, string weaponName, int weaponLv, int star, int pingzhi)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordWeaponUpdate(userId, weaponId, weaponName, weaponLv, star, pingzhi);
            }
#endif
            string data = String.Format("5:{0}={1}-{2}-{3}-{4}-{5}", userId, weaponId, weaponName, weaponLv, star, pingzhi);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordPVP(string str)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordPVP(str);
            }
#endif
            string data = string.Format("14:{0}", str);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordPVC(string PVCname, int PVCnum)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordPVC(PVCname, PVCnum);
            }
#endif
            string data = string.Format("15:{0}-{1}", PVCname, PVCnum);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordNewHand(int index)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordNewHand(index);
            }
#endif
            string data = string.Format("16:{0}", index);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordEquipUpdate(int userId, string EquipId, string EquipName, int EquipLv)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordEquipUpdate(userId, EquipId, EquipName, EquipLv);
            }
#endif
            string data = String.Format("6:{0}={1}-{2}-{3}", userId, EquipId, EquipName, EquipLv);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordWeaponEquipUpdate(string WeaponName, string EquipName, int EquipLv)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordWeaponEquipUpdate(WeaponName, EquipName, EquipLv);
            }
#endif
            string data = String.Format("7:{0}={1}-{2}", WeaponName, EquipName, EquipLv);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordWeaponUpdatePurchase(string goodsName, int price)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordWeaponUpdatePurchase(goodsName, price);
            }
#endif
            string data = string.Format("8:{0}-{1}", goodsName, price);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordWeaponProdUpdatePurchase(string goodsName, int price)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordWeaponProdUpdatePurchase(goodsName, price);
            }
#endif
            string data = string.Format("14:{0}-{1}", goodsName, price);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecodeEquipUpdatePurchase(string goodsName, int price)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecodeEquipUpdatePurchase(goodsName, price);
            }
#endif
            string data = string.Format("15:{0}-{1}", goodsName, price);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordGoldPurchase(string type, string goodsName, int price, int number, string position = "")
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordGoldPurchase(type, goodsName, price, number, position);
            }
#endif
            string data = String.Format("9:{0}={1}-{2}-{3}", type, goodsName, price, number);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordPKGoldPurchase(string type, string goodsName, int price, int number, string position)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordPKGoldPurchase(type, goodsName, price, number, position);
            }
#endif
            string data = String.Format("10:{0}={1}-{2}-{3}", type, goodsName, price, number);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordJewelPurchase(string type, string goodsName, int price, int number, string position = "")
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordJewelPurchase(type, goodsName, price, number, position);
            }
#endif
            string data = String.Format("11:{0}={1}-{2}-{3}", type, goodsName, price, number);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordMonth(int NumId)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordMonth(NumId);
            }
#endif
            string data = String.Format("12:{0}", NumId);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordSevenDay(int numDay)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordSevenDay(numDay);
            }
#endif
            string data = String.Format("13:{0}", numDay);
            MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>.Instance.LogData(data);
        }

        public void RecordWeaponAdd(string weaponName)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordWeaponAdd(weaponName);
            }
#endif
        }

        public void RecordBugZhuanshiCount(int count)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordBugZhuanshiCount(count);
            }
#endif
        }

        public void RecordBugGoldCount(int count)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MelvaLio.Commom.MonoSingleton<TalkingData>.Instance.RecordBugGoldCount(count);
            }
#endif
        }

        public void Record(string key, object data, string reson)
        {
            if (!dataMonitorHolder.ContainsKey(key))
            {
                DataMonitor dm = new DataMonitor(key, data, reson);
                dataMonitorHolder.Add(key, dm);
            }

            dataMonitorHolder[key].Record(data, reson);
        }

        public void Record(string key, object data)
        {
            if (!dataMonitorHolder.ContainsKey(key))
            {
                DataMonitor dm = new DataMonitor(key, data, segmentReson);
                dataMonitorHolder.Add(key, dm);
            }

            dataMonitorHolder[key].Record(data, segmentReson);
        }

        public void RecordIncrment(string key, int val)
        {
            if (!dataMonitorHolder.ContainsKey(key))
            {
                DataMonitor dm = new DataMonitor(key, 0, segmentReson);
                dataMonitorHolder.Add(key, dm);
            }

            int newVal = (int)this.dataMonitorHolder[key].Data + val;
            dataMonitorHolder[key].Record(newVal, segmentReson);
        }

        public void RegisterDataHandler(string key, DataChangedHandler dh)
        {
            if (dataMonitorHolder.ContainsKey(key))
            {
                dataMonitorHolder[key].Register(dh);
            }
            else
            {
                this.Record(key, 0);
                dataMonitorHolder[key].Register(dh);
            }
        }

        public void UnregisterDataHandler(string key, DataChangedHandler dh)
        {
            if (dataMonitorHolder.ContainsKey(key))
            {
                dataMonitorHolder[key].Unregister(dh);
            }
        }

        public void Refresh()
        {
            Dictionary<string, DataMonitor> copyDics = new Dictionary<string, DataMonitor>(dataMonitorHolder);
            foreach (DataMonitor dm in copyDics.Values)
            {
                dm.Refresh("Init");
            }
        }

        public object Get(string key)
        {
            if (dataMonitorHolder.ContainsKey(key))
            {
                return dataMonitorHolder[key].Data;
            }

            return null;
        }
    }
}
