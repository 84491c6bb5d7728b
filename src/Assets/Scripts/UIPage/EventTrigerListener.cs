//按下、抬起、点击事件监听，与SignInGoodsEvent相同
public class EventTrigerListener : SignInGoodsEvent
{
}
