/*
 * Lets a test page choose inside or outside network mode and passes that choice to
 * LoadingGameManager. The mode is kept in the lazily created InsideNetwork singleton, written by a
 * toggle and read on confirm. The page can also clear saved login entries from PlayerPrefs.
 */
using UnityEngine;

public class InsideNetwork
{
	/// <summary>
	/// Defaults to false, so confirming without touching the toggle passes true to
	/// SeleteNetworkOver.
	/// </summary>
	public bool IsInsideNetwork = false;

	static InsideNetwork instance;
	
	public static InsideNetwork Instance()
	{
		if (instance == null)
		{
			instance = new InsideNetwork();
		}
		return instance;
	}
}

public class TestChooseNetworkPageControl : BasicPageControl {
    static TestChooseNetworkPageControl instance;
    public static TestChooseNetworkPageControl Instance
    {
        get { return instance; }
    }
    void Start()
    {
        // The static instance is set only once Start runs; before that, Instance returns null.
        instance = this;
        if (MelvaLio.Bll.DataControlCenter.IsSkipServer)
        {
            // When IsSkipServer is set, the page confirms by itself after 0.2 s; Invoke finds the
            // method by its name string.
            Invoke("Onclick_NetworkModeconfirm", 0.2f);
        }
    }

    public void Onclick_NetworkModeconfirm()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // The flag is passed inverted: inside network sends false, otherwise true.
        if (InsideNetwork.Instance().IsInsideNetwork == true)
        {
            LoadingGameManager.Instance.SeleteNetworkOver(false);
        }
        else
        {
            LoadingGameManager.Instance.SeleteNetworkOver(true);
        }
        SetPageDeactive();
    }

    public void OnClick_TestCancleUserData()
    {
        // Example: with UserNumber 2 this removes UserName0, Passward0, UserName1 and Passward1,
        // then the count and first-login keys.
        int TempNumber = PlayerPrefs.GetInt("UserNumber", 0);
        if (TempNumber != 0)
        {
            for (int i = 0; i < TempNumber; i++)
            {
                PlayerPrefs.DeleteKey(string.Format("UserName{0}", i));
                PlayerPrefs.DeleteKey(string.Format("Passward{0}", i));
            }
        }
        PlayerPrefs.DeleteKey("UserNumber");
        PlayerPrefs.DeleteKey("IsFirstLogin");
    }

    public void OnValueChange_NetworkMode(bool isinside)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        InsideNetwork.Instance().IsInsideNetwork = isinside;
    }
}
