/*
 * Builds a game notice or activity from a server ISFSObject keyed by short names. Each field is
 * read only when its key is present, so absent keys leave defaults. Timestamps go through
 * DateTimeUtils.GetJavalLongTimeToDateTime, content through NoticeTranslate, and the extra string
 * sets how the notice is shown. After construction the object is read-only except for SetIsRead,
 * and CompareTo orders notices by publish start time.
 */
using System;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    public class ActivityNoticeModel : IComparable<ActivityNoticeModel>
    {
        public ActivityNoticeModel(ISFSObject sfsObj)
        {
            if (sfsObj.ContainsKey("id"))
            {
                Id = sfsObj.GetInt("id");
            }
            if (sfsObj.ContainsKey("sort"))
            {
                Sort = sfsObj.GetInt("sort");
            }
            if (sfsObj.ContainsKey("nt"))
            {
                NoticeType = (ActivityNoticeTypeEnum) sfsObj.GetInt("nt");
            }
            if (sfsObj.ContainsKey("ti"))
            {
                Title = sfsObj.GetUtfString("ti");
            }
            if (sfsObj.ContainsKey("co"))
            {
                Content = sfsObj.GetUtfString("co");
                // Content holds the text only after NoticeTranslate.TranslateNotice has rewritten
                // the raw server string.
                Content = NoticeTranslate.TranslateNotice(Content);
            }
            if (sfsObj.ContainsKey("tips"))
            {
                Tips = sfsObj.GetUtfString("tips");
            }
            // Activity timestamps of zero or less are skipped, so the nullable time stays null.
            // For example, ast = 0 means the activity has no start time.
            long nowTs = 0;
            if (sfsObj.ContainsKey("ast"))
            {
                nowTs = sfsObj.GetLong("ast");
                if (nowTs > 0)
                {
                    ActivityStartTime = DateTimeUtils.GetJavalLongTimeToDateTime(sfsObj.GetLong("ast"));
                }
            }
            if (sfsObj.ContainsKey("aet"))
            {
                nowTs = sfsObj.GetLong("aet");
                if (nowTs > 0)
                {
                    ActivityEndTime = DateTimeUtils.GetJavalLongTimeToDateTime(sfsObj.GetLong("aet"));
                }
            }
            // Publish times have no zero check and are not nullable. When pst or pet is missing,
            // the time stays DateTime.MinValue.
            if (sfsObj.ContainsKey("pst"))
            {
                PublishStartTime = DateTimeUtils.GetJavalLongTimeToDateTime(sfsObj.GetLong("pst"));
            }
            if (sfsObj.ContainsKey("pet"))
            {
                PublishEndTime = DateTimeUtils.GetJavalLongTimeToDateTime(sfsObj.GetLong("pet"));
            }
            if (sfsObj.ContainsKey("ire"))
            {
                IsRead = sfsObj.GetBool("ire");
            }
            if (sfsObj.ContainsKey("sta"))
            {
                State = sfsObj.GetInt("sta");
            }

            // extra is "0" for a text-only notice, or "type;image" or "type;image;page". For
            // example, "2;banner;shop" sets ContentType to 2, ImageName to banner and PageName to
            // shop.
            if (sfsObj.ContainsKey("extra"))
            {
                string extra = sfsObj.GetUtfString("extra");
                if (extra == "0")
                {
                    ContentType = ActivityContentType.OnlyText;
                    // Returning here leaves ImageName and PageName null.
                    return;
                }

                string[] extraArray = extra.Split(new[] { ';' });
                if (extraArray.Length >= 2)
                {
                    // int.Parse throws FormatException when the first part is not an integer, and
                    // that aborts the constructor. A one-part value other than "0" leaves
                    // ContentType at its default.
                    int enum_type = int.Parse(extraArray[0]);
                    ContentType = (ActivityContentType)enum_type;
                    ImageName = extraArray[1];
                }
                // Four or more parts set the image but not the page.
                if (extraArray.Length == 3)
                {
                    PageName = extraArray[2];
                }
            }

        }

        /// <summary>
        /// 主键ID
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; private set; }

        /// <summary>
        /// 公告类型   （游戏公告，游戏活动）
        /// </summary>
        public ActivityNoticeTypeEnum NoticeType { get; private set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// 公告内容
        /// </summary>
        public string Content { get; private set; }
        /// <summary>
        /// 提示
        /// </summary>
        public string Tips { get; private set; }
        /// <summary>
        /// 是否发布
        /// </summary>
        public int State { get; private set; }

        /// <summary>
        /// 活动开始时间
        /// </summary>
        public DateTime? ActivityStartTime { get; private set; }

        /// <summary>
        /// //活动结束时间
        /// </summary>
        public DateTime? ActivityEndTime { get; private set; }

        /// <summary>
        /// 是否已读
        /// </summary>
        public bool IsRead { get; private set; }

        /// <summary>
        /// 发布开始时间
        /// </summary>
        public DateTime PublishStartTime { get; private set; }

        /// <summary>
        /// //发布结束时间（视为统一的过期时间）
        /// </summary>
        public DateTime PublishEndTime { get; private set; }

        //是否已超期
        public bool NoticeIsTimeOut
        {
            // Compares local DateTime.Now with PublishEndTime. A notice built without pet has
            // PublishEndTime at MinValue and so always counts as timed out.
            get { return DateTime.Now >= PublishEndTime; }
        }

        /// <summary>
        /// Stays at the enum's zero value when extra is missing or has fewer than two parts.
        /// </summary>
        public ActivityContentType ContentType { get; private set; }

        public string ImageName { get; private set; }

        public string PageName { get; private set; }

        /// <summary>
        /// Only sets the local flag; nothing else is notified. Calling it again does nothing.
        /// </summary>
        public void SetIsRead()
        {
            if (IsRead)
            {
                return;
            }
            IsRead = true;
        }

        /// <summary>
        /// Sorts ascending by PublishStartTime, so List.Sort puts earlier notices first. A null
        /// other counts as equal rather than throwing.
        /// </summary>
        public int CompareTo(ActivityNoticeModel other)
        {
            if (other == null)
            {
                return 0;
            }
            return PublishStartTime.CompareTo(other.PublishStartTime);
        }
    }
}
