using System.Collections.Generic;
using MelvaLio.Model;

// The chat messages of this run, kept so a reopened chat page can show them again
public static class ChatMessageData
{
    public class MessageModel
    {
        public int playerId;
        public ChannelIndex channel;
        public int vipLv;
        public string nickName;
        public int playerLv;
        public string textMsg;
        public string wildcard;
    }

    public static List<MessageModel> MessageList = new List<MessageModel>();

    public static void Init()
    {
        if (MessageList == null)
        {
            MessageList = new List<MessageModel>();
        }
    }

    public static void AddMessage(MessageModel model)
    {
        MessageList.Add(model);
    }
}
