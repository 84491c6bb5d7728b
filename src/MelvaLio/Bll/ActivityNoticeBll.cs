// The activity notices of the login data, listed by type, read by the player (the server is told) and looked up for their details.
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class ActivityNoticeBll : Singleton<ActivityNoticeBll>
    {
        /// <summary>
        /// ProcessHandler raises this event name once a new notice list has been loaded.
        /// </summary>
        public readonly string ActiveityNoticeListServerReturn = "ActiveityNoticeListServerReturn";

        private List<ActivityNoticeModel> noticeList = new List<ActivityNoticeModel>();

        public void InitActivityNoticeList(ISFSArray sfsArray)
        {
            // Clearing first means each server list replaces the previous one instead of adding to
            // it.
            noticeList.Clear();
            for (int i = 0; i < sfsArray.Size(); i++)
            {
                noticeList.Add(new ActivityNoticeModel(sfsArray.GetSFSObject(i)));
            }
            // Sort uses ActivityNoticeModel's default ordering, so the lists returned by type keep
            // that order.
            noticeList.Sort();
            ProcessHandler(ActiveityNoticeListServerReturn, true);
        }

        public List<ActivityNoticeModel> GetActivityNoticeListByType(ActivityNoticeTypeEnum type)
        {
            // FindAll returns a new list, which is empty when no notice has the type.
            return noticeList.FindAll((n) => n.NoticeType == type);
        }

        public ActivityNoticeModel GetActivityNoticeDetailsInfo(ActivityNoticeTypeEnum type, int id)
        {
            return noticeList.Find((n) => n.NoticeType == type && n.Id == id);
        }

        public ResultActionModel ReadNoticeActivity(ActivityNoticeTypeEnum type, int id)
        {
            ResultActionModel result = new ResultActionModel();
            ActivityNoticeModel notice = GetActivityNoticeDetailsInfo(type, id);
            // An unknown type and id pair fails without contacting the server.
            if (notice == null)
            {
                result.IsSuccess = false;
                return result;
            }
            // The server is told only on the first read; reading again still succeeds but sends no
            // request.
            if (!notice.IsRead)
            {
                notice.SetIsRead();
                NetMessageHandle.Instance.RequestPlayerReadActivityNotice(id);
            }
            result.IsSuccess = true;
            return result;
        }
    }
}
