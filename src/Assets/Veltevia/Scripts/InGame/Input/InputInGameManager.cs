/*
 * Keeps the scene's button and axis state objects behind static lookups that the rest of the game
 * queries by string id, in the style of Unity's Input API. Awake stores the instance in a static
 * field, so every static call reads the most recently awakened manager and returns false or 0
 * before one exists. Lookups scan the arrays in order and act on the first entry whose id matches.
 * GetButtonDown and GetButtonUp clear the flag they read, while held state and GetAxis values stay
 * in place, and the UpdateInput broadcasts let components on an entry refresh it just before it is
 * read.
 */
using System;
using UnityEngine;
using MelvaLio.Commom;

/// <summary>
/// Input in game manager
/// </summary>
public class InputInGameManager : MonoBehaviour
{

    public static InputInGameManager thisobj;

    public InputItemProperty[] buttons;

    public InputItemProperty[] axes;

    public GameObject InputInPC;

    void Awake()
    {
        thisobj = this;
        // The PC input object is shown only in the Windows editor and the Windows player, and is
        // hidden on every other platform.
        if (InputInPC != null)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                InputInPC.SetActive(true);
            }
            else
            {
                InputInPC.SetActive(false);
            }
        }
    }
	 
    /// <summary>
    /// Switches the touch look and, on Windows, the PC mouse look on or off together; either one is
    /// skipped when it is absent.
    /// </summary>
    public void SetInputActive(bool active)
    {

        if (InputMouseLookInTouch.Instance != null)
            InputMouseLookInTouch.Instance.IsActive = active;

        if (InputInPC != null)
        {
            if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) && InputInPC.transform.GetComponentInChildren<InputMouseLookInPC>())
                InputInPC.transform.GetComponentInChildren<InputMouseLookInPC>().IsActive = active;
        }
    }

    //关于button输入状态和处理的设置
    public static bool GetButtonDown(String s)
    {
        if (thisobj == null)
            return false;
        int i;
        for (i = 0; i < thisobj.buttons.Length; i++)
        {
            if (s == thisobj.buttons[i].id)
            {
                // Read and clear: only the first caller after a press sees true, and any later
                // query returns false until the flag is set again.
                bool b = thisobj.buttons[i].down;
                thisobj.buttons[i].down = false;
                return b;
            }
        }
        return false;
    }
    public static bool IsAnyButtonDown()
    {
        if (thisobj == null)
            return false;

        bool down = false;
        int i;
        for (i = 0; i < thisobj.buttons.Length; i++)
        {
            // Each button's GameObject and its children get UpdateInput before its down flag is
            // read; the flags are ORed together and not cleared.
            thisobj.buttons[i].BroadcastMessage("UpdateInput", SendMessageOptions.DontRequireReceiver);
            down |= thisobj.buttons[i].down;
        }
        return down;
    }
    public static bool GetButton(String s)
    {
        if (thisobj == null)
            return false;
        int i;
        for (i = 0; i < thisobj.buttons.Length; i++)
        {
            if (s == thisobj.buttons[i].id)
            {
                // Held state is returned without clearing, so it stays true until a button-up or a
                // reset changes it.
                return thisobj.buttons[i].got;
            }
        }
        return false;
    }
    public static bool GetButtonUp(String s)
    {
        if (thisobj == null)
            return false;
        int i;
        for (i = 0; i < thisobj.buttons.Length; i++)
        {
            if (s == thisobj.buttons[i].id)
            {
                bool b = thisobj.buttons[i].up;
                thisobj.buttons[i].up = false;
                return b;
            }
        }
        return false;
    }
    //关于axis输入状态和处理的设置

    public static float GetAxis(String s)
    {
        if (thisobj == null)
            return 0;
        int i;
        for (i = 0; i < thisobj.axes.Length; i++)
        {
            if (s == thisobj.axes[i].id)
            {
                // The axis object refreshes itself before its value is returned, and the value is
                // not reset.
                thisobj.axes[i].BroadcastMessage("UpdateInput", SendMessageOptions.DontRequireReceiver);
                return thisobj.axes[i].axis;
            }
        }
        return 0;
    }
    public static void  ResetInputAxes()
    {
        if (thisobj == null)
            return;

        int i;
        for (i = 0; i < thisobj.axes.Length; i++)
        {
            thisobj.axes[i].axis = 0;
        }

    }
    public static float GetAxisToZero(String s)
    {
        if (thisobj == null)
            return 0;

        int i;
        for (i = 0; i < thisobj.axes.Length; i++)
        {
            if (s == thisobj.axes[i].id)
            {
                thisobj.axes[i].BroadcastMessage("UpdateInput", SendMessageOptions.DontRequireReceiver);
                // Same as GetAxis, but the value is zeroed after it is read, so it is handed out
                // only once unless UpdateInput sets it again.
                float j = thisobj.axes[i].axis;
                thisobj.axes[i].axis = 0;
                return j;
            }

        }
        return 0;
    }

    public static void ResumeData(String s)
    {
        if (thisobj == null)
            return;

        // Unlike the lookups, both loops go on after a match, so every button and axis that shares
        // the id is reset.
        for (int i = 0; i < thisobj.buttons.Length; i++)
        {
            if (s == thisobj.buttons[i].id)
            {
                thisobj.buttons[i].down = false;
                thisobj.buttons[i].up = false;
                thisobj.buttons[i].got = false;
            }
        }
        for (int i = 0; i < thisobj.axes.Length; i++)
        {
            if (s == thisobj.axes[i].id)
                thisobj.axes[i].axis = 0;
        }
    }

    public static void ClearData()
    {
        if (thisobj == null)
            return;

        // Resets every button and axis regardless of id.
        for (int i = 0; i < thisobj.buttons.Length; i++)
        {
            thisobj.buttons[i].down = false;
            thisobj.buttons[i].up = false;
            thisobj.buttons[i].got = false;
        }
        for (int i = 0; i < thisobj.axes.Length; i++)
        {
            thisobj.axes[i].axis = 0;
        }

    }


}
