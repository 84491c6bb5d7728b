// The loading page shown while a battle scene is made ready; MainGameControl closes it when the battle may begin.
public class InGameLoadingPageControl : BasicPageControl
{
}
