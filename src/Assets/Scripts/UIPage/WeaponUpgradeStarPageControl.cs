//枪械升星页面(升星按钮逻辑在WeaponUpStarButtonControl)
public class WeaponUpgradeStarPageControl : BasicPageControl
{
}
