// Stands for Yunva IM's CmdChannel: the channel of the native library a command came on (the high part of its command id).
namespace YunvaIM
{
    public enum CmdChannel
    {
        IM_LOGIN = 1,
        IM_FRIEND = 2,
        IM_CHAT = 4,
        IM_CLOUD = 5,
        IM_CHANNEL = 6,
        IM_LBS = 8,
        IM_TOOLS = 9,
    }
}
