//军团活跃度页面
public class ActivePage : BasicPageControl
{
}
