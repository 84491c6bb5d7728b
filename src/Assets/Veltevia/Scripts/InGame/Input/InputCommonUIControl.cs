using UnityEngine;

/// <summary>
/// Input common user interface control.
/// </summary>
public class InputCommonUIControl : MonoBehaviour
{
    public InputItemProperty CurrentInputItem;

    public bool IsTestInPC = false;

    public KeyCode TestKeyInPC;

    /// <summary>
    /// Raises the button down event.
    /// </summary>
    public void ButtonDown_OnClick()
    {
        // Clearing first drops any unread up flag left from an earlier release.
        ResumeData();
        CurrentInputItem.down = true;
        CurrentInputItem.got = true;
 
    }

    /// <summary>
    /// Raises the button got event.
    /// </summary>
    public void ButtonGot_OnClick()
    {
        CurrentInputItem.got = true;

    }

    /// <summary>
    /// Raises the button up event.
    /// </summary>
    public void ButtonUp_OnClick()
    {
        ResumeData();
        CurrentInputItem.up = true;
        CurrentInputItem.got = false;
      
    }

    /// <summary>
    /// Resumes the data.
    /// </summary>
    public void ResumeData()
    {
        CurrentInputItem.down = false;
        CurrentInputItem.up = false;
    }

    /// <summary>
    /// Release is checked before hold and press, so on a release frame got is cleared first. On a
    /// press frame GetKey is also true, so got is set and then down is set last.
    /// </summary>
    void Update()
    {
        if (!IsTestInPC)
            return;

        if (Input.GetKeyUp(TestKeyInPC))
        {
            ButtonUp_OnClick();
        }

        if (Input.GetKey(TestKeyInPC))
        {
            ButtonGot_OnClick();
        }

        if (Input.GetKeyDown(TestKeyInPC))
        {
            ButtonDown_OnClick();
        }
    }
}
