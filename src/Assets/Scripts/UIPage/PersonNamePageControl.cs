//聊天中点击玩家名字弹出的页面
public class PersonNamePageControl : BasicPageControl
{
}
