// Stands for Yunva IM's P2PChatMsg: one private chat message (sender, text, extra field).
namespace YunvaIM
{
    public class P2PChatMsg
    {
        public int userID;
        public string name;
        public string data;
        public string ext1;
    }
}
