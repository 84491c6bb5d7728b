// Turns the SFS objects of the server's replies into the game's models, Parameters and dictionaries.
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Scripts.NetScript
{
    /// <summary>
    /// Each converter reads a reply into a new result. Array converters keep the array's order, and
    /// an empty array gives an empty list.
    /// </summary>
    public static class ISFSObjectCovertToModel
    {
        /// <summary>
        /// Makes one model per array element, each built by the model's own constructor from that
        /// element.
        /// </summary>
        public static List<PlayerAllServerInfoModel> ConverToPlayerAllServerInfoList(ISFSArray arr)
        {
            List<PlayerAllServerInfoModel> list = new List<PlayerAllServerInfoModel>();
            for (int i = 0; i < arr.Size(); i++)
            {
                list.Add(new PlayerAllServerInfoModel(arr.GetSFSObject(i)));
            }
            return list;
        }

        public static List<NoticeModel> ConvertToNoticeModel(ISFSArray arr)
        {
            List<NoticeModel> list = new List<NoticeModel>();
            for (int i = 0; i < arr.Size(); i++)
            {
                ISFSObject obj = arr.GetSFSObject(i);
                NoticeModel notice = new NoticeModel();
                // noticeId, title, content, serverId and noticeType are read without key checks;
                // only the two times are optional.
                notice.NoticeId = obj.GetInt("noticeId");
                notice.Title = obj.GetUtfString("title");
                notice.Content = obj.GetUtfString("content");
                notice.ServerId = obj.GetInt("serverId");
                notice.NoticeType = obj.GetInt("noticeType");
                // A missing publishTime or endTime leaves the property at its default; a present
                // one is a long turned into a DateTime by DateTimeUtils.
                if (obj.ContainsKey("publishTime"))
                {
                    notice.PublishTime = DateTimeUtils.GetJavalLongTimeToDateTime(obj.GetLong("publishTime"));
                }
                if (obj.ContainsKey("endTime"))
                {
                    notice.EndTime = DateTimeUtils.GetJavalLongTimeToDateTime(obj.GetLong("endTime"));
                }
                list.Add(notice);
            }
            return list;
        }

        /// <summary>
        /// 进入关卡时随机到的奖励，valid为是否有奖励
        /// </summary>
        public static Parameters ConvertSectionRandomReward(ISFSObject obj)
        {
            Parameters reward = new Parameters();
            // valid is true exactly when the reply has mtId. Example: sId 3, mtId 2, mId 7 and num
            // 5 give valid true, sectionid 3, matType 2, matId 7 and matCount 5. A reply without
            // mtId gives only valid false.
            reward.PutBool("valid", obj.ContainsKey("mtId"));
            if (obj.ContainsKey("mtId"))
            {
                reward.PutInt("sectionid", obj.GetInt("sId"));
                reward.PutInt("matType", obj.GetInt("mtId"));
                reward.PutInt("matId", obj.GetInt("mId"));
                reward.PutInt("matCount", obj.GetInt("num"));
            }
            return reward;
        }

        /// <summary>
        /// These public converters share ConvertToDic, ConvertToDicList or the Parameters
        /// constructor, so results of the same kind have the same shape.
        /// </summary>
        public static Dictionary<string, object> ConvertPlayerBuyPveSectionChallengeRecordDic(ISFSObject obj)
        {
            return ConvertToDic(obj);
        }

        public static List<Dictionary<string, object>> ConvertToPlayerWeaponDicList(ISFSArray arr)
        {
            return ConvertToDicList(arr);
        }

        public static List<Dictionary<string, object>> ConvertToOtherPlayerEmployDicList(ISFSArray arr)
        {
            return ConvertToDicList(arr);
        }

        public static Dictionary<string, object> ConvertToOtherPlayerGameDataInfoDic(ISFSObject obj)
        {
            return ConvertToDic(obj);
        }

        public static Parameters ConvertPvpOrPvcEveryDayShopData(ISFSObject obj)
        {
            return new Parameters(obj);
        }

        public static Parameters ConvertToPvpOrChallengeShopDic(ISFSObject obj)
        {
            return new Parameters(obj);
        }

        public static Parameters ConverPVPTeammatesData(ISFSObject obj)
        {
            return new Parameters(obj);
        }

        /// <summary>
        /// One Parameters per array element, in array order.
        /// </summary>
        public static List<Parameters> ConvertPVPWeaponDataList(ISFSArray arr)
        {
            List<Parameters> list = new List<Parameters>();
            for (int i = 0; i < arr.Size(); i++)
            {
                list.Add(new Parameters(arr.GetSFSObject(i)));
            }
            return list;
        }

        /// <summary>
        /// Copies every top-level key with its raw data value; nested SFS objects are not turned
        /// into dictionaries.
        /// </summary>
        private static Dictionary<string, object> ConvertToDic(ISFSObject obj)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            foreach (string key in obj.GetKeys())
            {
                dic[key] = obj.GetData(key).Data;
            }
            return dic;
        }

        /// <summary>
        /// Makes one dictionary per array element, in array order, through ConvertToDic.
        /// </summary>
        private static List<Dictionary<string, object>> ConvertToDicList(ISFSArray arr)
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            for (int i = 0; i < arr.Size(); i++)
            {
                list.Add(ConvertToDic(arr.GetSFSObject(i)));
            }
            return list;
        }
    }
}
