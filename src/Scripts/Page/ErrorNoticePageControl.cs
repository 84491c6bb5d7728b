/*
 * Provides a singleton error page with high and low variants, plus a floating tip that hides
 * itself. SetErrorNotice with a mode picks which variant object is visible and remembers that
 * mode. The two button handlers then use the remembered mode to decide whether to close the page
 * or return to the main UI through MainGameControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorNoticeControl : BasicPageControl
{

    public GameObject FudongTipsPage;
    public Text FudongTipsText;

    private static ErrorNoticeControl instance;
    public static ErrorNoticeControl Instance
    {
        get
        {
            return instance;
        }
    }

    public enum ErrorMode
    {
        High_Error,
        Low_Error,
        Return_Error,
    }

    public GameObject Error_HighMode_Obj;
    public GameObject Error_LowMode_Obj;
    public Text UIErrorDescription;
 
    private ErrorMode currentErrorMode;

    void Awake()
    {
        // The last instance to wake becomes Instance; until one wakes, Instance is null.
        instance = this;
    }

    /// <summary>
    /// This overload leaves currentErrorMode unchanged, so the buttons act on the last mode set, or
    /// on High_Error by default. If UIErrorDescription is unassigned, the page is not shown at all.
    /// </summary>
    public void SetErrorNotice(string errordescription)
    {
        if (UIErrorDescription)
        {
            UIErrorDescription.text = errordescription;
            SetPageActive();
        }
    }

    public void SetErrorNotice(ErrorMode mode,string errordescription)
    {
        currentErrorMode = mode;
        switch (currentErrorMode)
        {
            case ErrorMode.High_Error:
                if (Error_HighMode_Obj)
                    Error_HighMode_Obj.SetActive(true);
                if (Error_LowMode_Obj)
                    Error_LowMode_Obj.SetActive(false);
                break;
            case ErrorMode.Low_Error:
                if (Error_HighMode_Obj)
                    Error_HighMode_Obj.SetActive(false);
                if (Error_LowMode_Obj)
                    Error_LowMode_Obj.SetActive(true);
                break;
            // Return_Error shows the same low-mode object as Low_Error; only the button handlers
            // treat the two differently.
            case ErrorMode.Return_Error:
                if (Error_HighMode_Obj)
                    Error_HighMode_Obj.SetActive(false);
                if (Error_LowMode_Obj)
                    Error_LowMode_Obj.SetActive(true);
                break;
        }
        SetErrorNotice(errordescription);
    }

    /// <summary>
    /// For High and Return modes this leaves for the main UI; in Low mode the click does nothing.
    /// </summary>
    public void OnClick_SetHighErrorNoticeDeactive()
    {
        if (currentErrorMode == ErrorMode.High_Error && MainGameControl.Instance)
        {
            MainGameControl.Instance.ReturnToMainUI();
        }
        else if (currentErrorMode == ErrorMode.Return_Error && MainGameControl.Instance)
        {
            MainGameControl.Instance.ReturnToMainUI();
        }
    }

    /// <summary>
    /// In Low mode this only hides the page; in Return mode it leaves for the main UI.
    /// </summary>
    public void OnClick_SetLowErrorNoticeDeactive()
    {
        if (currentErrorMode == ErrorMode.Low_Error)
        {
            SetPageDeactive();
        }
        else if (currentErrorMode == ErrorMode.Return_Error && MainGameControl.Instance)
        {
            MainGameControl.Instance.ReturnToMainUI();
        }
    }

    public void SetFudongTips(string Tips)
    {
        FudongTipsText.text = Tips;
        ShowFudongTips();
    }

    public void ShowFudongTips() 
    {   
        FudongTipsPage.SetActive(true);    
        // Each call schedules its own hide 2 s later and does not cancel earlier ones. A tip shown
        // shortly after another is therefore hidden when the first timer fires.
        Invoke("HideFudongTips", 2);
    }   
    
    public void HideFudongTips()
    {
        FudongTipsPage.SetActive(false);
    }

}
