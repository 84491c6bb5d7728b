// The player's own battle settings (touch sensitivity), kept in PlayerPrefs; listeners hear each change.
using System;
using UnityEngine;

/// <summary>
/// Holds the touch sensitivity, read once from PlayerPrefs when the object is made (1 if nothing is
/// saved). Setting TouchSensitivity tells any listener at once but stores nothing; the value
/// reaches PlayerPrefs only when SaveData is called.
/// </summary>
public class InGameSettingData
{
    private const string KEY_TOUCHSENSITIVITY = "Slider_Sensitivity_value";

    public Action<float> OnTouchSensitivityChangeAction;

    private float touchSensitivity = PlayerPrefs.GetFloat(KEY_TOUCHSENSITIVITY, 1f);

    public float TouchSensitivity
    {
        get { return touchSensitivity; }
        set
        {
            touchSensitivity = value;
            if (OnTouchSensitivityChangeAction != null)
            {
                OnTouchSensitivityChangeAction(value);
            }
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetFloat(KEY_TOUCHSENSITIVITY, touchSensitivity);
    }
}
