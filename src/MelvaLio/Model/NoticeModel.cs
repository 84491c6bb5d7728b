/*
 * Plain holder for a notice, with public mutable fields and optional publish and end times; it has
 * no parsing or logic.
 */
using System;

namespace MelvaLio.Model
{
    public class NoticeModel
    {
        public int NoticeId;
        public string Title;
        public string Content;
        public int ServerId;
        public DateTime? PublishTime;
        public DateTime? EndTime;
        public int NoticeType;

        public NoticeModel()
        {
        }
    }
}
