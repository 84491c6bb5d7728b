/*
 * Plain data holder for one chat row: sender ID, channel, VIP level, name, level, text and click
 * callback. InitModel sets all seven in one call, while ChatSimpleControl sets the properties one
 * by one.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 社交页面左侧简略展示模型
    /// </summary>
    public class ChatSimpleModel
    {
        public int playerID { get; set; }
        public ChannelIndex channel { get; set; }
        public int vipLv { get; set; }
        public string playerName { get; set; }
        public int playerLv { get; set; }
        public string content { get; set; }
        public ChatCallBack chatCallBack { get; set; }

        public void InitModel(int playerId, ChannelIndex channel, int vipLv, string playerName, int playerLv,
            string content, ChatCallBack callBack)
        {
            this.playerID = playerId;
            this.channel = channel;
            this.vipLv = vipLv;
            this.playerName = playerName;
            this.playerLv = playerLv;
            this.content = content;
            this.chatCallBack = callBack;
        }

    }
}
