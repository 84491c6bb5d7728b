/*
 * Help dialog with three tabs: each toggle, when switched on, shows its matching image and hides
 * the other two. Closing resets the tabs so the next opening starts on the first one.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class LegionHelpPage : BasicPageControl
{
    public GameObject Image_Toggle1;
    public GameObject Image_Toggle2;
    public GameObject Image_Toggle3;

    public GameObject Button_Toggle1;
    public GameObject Button_Toggle2;
    public GameObject Button_Toggle3;

    public override void SetPageActive()
    {
        base.SetPageActive();
    }

    /// <summary>
    /// Resets the toggles before the base deactivation, so that state is in place when the page
    /// next opens.
    /// </summary>
    public override void SetPageDeactive()
    {
        InitToggleIsOn();
        base.SetPageDeactive();
    }

    public void InitToggleIsOn()
    {
        Button_Toggle1.GetComponent<Toggle>().isOn = true;
        Button_Toggle2.GetComponent<Toggle>().isOn = false;
        Button_Toggle3.GetComponent<Toggle>().isOn = false;
        Button_Toggle2.GetComponent<Toggle>().interactable = true;
        Button_Toggle3.GetComponent<Toggle>().interactable = true;
    }

    /// <summary>
    /// These handlers react only to a toggle turning on; a toggle turning off changes no images.
    /// </summary>
    public void OnValueChanged_Toggle1()
    {
        if (Button_Toggle1.GetComponent<Toggle>().isOn == true)
        {
            Image_Toggle1.SetActive(true);
            Image_Toggle2.SetActive(false);
            Image_Toggle3.SetActive(false);
        }
    }

    public void OnValueChanged_Toggle2()
    {
        if (Button_Toggle2.GetComponent<Toggle>().isOn == true)
        {
            Image_Toggle1.SetActive(false);
            Image_Toggle2.SetActive(true);
            Image_Toggle3.SetActive(false);
        }
    }

    public void OnValueChanged_Toggle3()
    {
        if (Button_Toggle3.GetComponent<Toggle>().isOn == true)
        {
            Image_Toggle1.SetActive(false);
            Image_Toggle2.SetActive(false);
            Image_Toggle3.SetActive(true);
        }
    }

    /// <summary>
    /// Closes through the page manager, not by calling SetPageDeactive directly.
    /// </summary>
    public void OnClick_CloseButton()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }


   
}
