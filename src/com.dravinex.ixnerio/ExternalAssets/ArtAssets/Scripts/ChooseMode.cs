// The kinds of chosen goods by their short name, as UICommonPageData.ChooseGoodType.
public static class ChooseMode
{
    public const UICommonPageData.ChooseGoodType Weapon = UICommonPageData.ChooseGoodType.Weapon;
}
