// The game's notices that the server sent.
using System.Collections.Generic;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class NoticeManage
    {
        /// <summary>
        /// Starts as an empty list, so readers need no null check unless the field is reassigned.
        /// </summary>
        public List<NoticeModel> NoticeList = new List<NoticeModel>();
    }
}
