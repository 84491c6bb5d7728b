/*
 * Turns one finger's drag inside a screen zone into look axes written to two input items. Awake
 * publishes the instance through a static property that InputInGameManager uses to switch it on
 * and off. Start builds the accept zone and the dead zones from UI rects. Each active Update then
 * claims a finger that begins inside the zone but outside every dead zone, writes its smoothed
 * movement to the axes, and clears them when the finger rests or lifts. Zones use GUI coordinates
 * with the origin at the top left, so touch positions are flipped before testing and OnGUI can
 * draw the zones directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Input mouse look in touch.
/// </summary>
[Serializable]
public class InputMouseLookInTouch : InputBaseTouch
{
    public InputItemProperty InputX;

    public InputItemProperty InputY;

    public Camera InputCamera;

    GUITexture GUIBorder;

    public List<RectTransform> RectZoneList;

    public float TouchSettingSensitivity;

    private static InputMouseLookInTouch instance;

    public static InputMouseLookInTouch Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Each Awake overwrites the static instance, so the property returns the last one
        // awakened.
        instance = this;
    }
    void Start()
    {
        GUIBorder = transform.FindChild("Tex_Border") ? transform.FindChild("Tex_Border").GetComponent<GUITexture>() : null;
        if (GUIBorder)
        {
            // The border texture keeps its color but is made fully transparent.
            GUIBorder.color = new Color(GUIBorder.color.r, GUIBorder.color.g, GUIBorder.color.b, 0);
        }

        InitZoneData();
        // Overrides any serialized value, so the touch multiplier starts at 1 each time.
        TouchSettingSensitivity=1;
    }

    public void InitZoneData()
    {
        // With no rects listed, the zones are left unchanged.
        if (RectZoneList.Count == 0)
            return;
      
        // The accept zone becomes the whole screen.
        TouchZone = new Rect(0, 0, Screen.width, Screen.height);

        // Clearing also drops rects added through AddDeadZone, and only list entries from index 1
        // on become dead zones.
        DeadZone.Clear();
        for (int i = 1; i < RectZoneList.Count; i++)
        {
            DeadZone.Add(RectTranformToRect(RectZoneList[i]));
        }
        
    }
    Rect RectTranformToRect(RectTransform rt)
    {
        if (InputCamera != null)
        {
            // Converts to GUI space: the left edge is the projected x minus width times pivot x,
            // and the top is the screen height minus the projected y minus the part above the
            // pivot. A 100-high rect with pivot y 0.5 at screen y 200 on a 1080 screen gets top
            // 1080 − 200 − 50 = 830.
            Rect rect = new Rect(
                InputCamera.WorldToScreenPoint(rt.position).x - rt.rect.width * rt.pivot.x,
                Screen.height - InputCamera.WorldToScreenPoint(rt.position).y - rt.rect.height * (1 - rt.pivot.y),
                rt.rect.width,
                rt.rect.height
                );
            return rect;
        }
        // Without a camera the result is an empty rect, which contains no point.
        return new Rect(0,0,0,0);
    }

    public List<Rect> DeadZone = new List<Rect>();

    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    public int lastLeftFingerId = -1;

    public int lastRightFingerId = -1;

    protected Vector2 lastPosition = Vector2.zero;

    protected Vector2 lastdetaPosition = Vector2.zero;

    protected Vector2 AccumulativeMoveDistance = Vector2.zero;

    /// <summary>
    /// Frees the tracked finger and clears the motion state and both axes, so looking stops at
    /// once.
    /// </summary>
    void ResetLeft()
    {
        lastLeftFingerId = -1;
        AccumulativeMoveDistance = Vector2.zero;
        lastPosition = Vector2.zero;
        lastdetaPosition = Vector2.zero;
        InputX.axis = 0;
        InputY.axis = 0;
    }

    void ResetRight()
    {
        lastRightFingerId = -1;
        InputX.axis = 0;
        InputY.axis = 0;
    }

    void UpdateFunction()
    {
        int count = Input.touchCount;
        // With no touches at all both sides are reset, so no axis value lingers.
        if (count == 0)
        {
            ResetLeft();
            ResetRight();
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                // 获取第i号触点位置
                Touch touch = Input.GetTouch(i);

                // A touch held by the right-side id is ignored here.
                if (lastRightFingerId != touch.fingerId)
                {
                    // A finger is claimed only in its Began phase, only while none is tracked and
                    // only inside the effective zone; later fingers are ignored until it lifts.
                    if (lastLeftFingerId == -1 && touch.phase == TouchPhase.Began && CheckIsEffective(touch.position))
                    {
                        lastPosition = touch.position;
                        lastLeftFingerId = touch.fingerId;
                    }
                    if (lastLeftFingerId == touch.fingerId)
                    {
                        // A resting finger gives no look movement, and its position becomes the
                        // new base.
                        if (touch.phase == TouchPhase.Stationary)
                        {
                            lastPosition = touch.position;
                            InputX.axis = 0;
                            InputY.axis = 0;
                        }
                        else if (touch.phase == TouchPhase.Moved)
                        {

                            // The base moves halfway toward the finger: from (100,100) with the
                            // finger at (120,100) it becomes (110,100), the delta is (10,0), and
                            // with sensitivity 1 the X axis becomes 0.1.
                            Vector2 temp = Vector2.Lerp(lastPosition, touch.position, 0.5f);
                            lastdetaPosition = temp - lastPosition;
                            lastPosition = temp;

                            AccumulativeMoveDistance += lastdetaPosition;

                            InputX.axis = AccumulativeMoveDistance.x * 0.01f*TouchSettingSensitivity;
                            InputY.axis = AccumulativeMoveDistance.y * 0.01f * TouchSettingSensitivity;

                            // The sum is cleared right after use, so each axis holds only the
                            // latest delta.
                            AccumulativeMoveDistance = Vector2.zero;
                        }
                        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            ResetLeft();
                        }
                    }

                }
            }
        }
    }

    public void AddDeadZone(Rect rec)
    {
       DeadZone.Add(rec);
    }

    Vector2 temppos;
    private bool CheckIsEffective(Vector2 pos)
    {
        // Touch positions count y from the bottom, so flipping to a top origin matches the
        // GUI-space zones.
        temppos = new Vector2(pos.x, Screen.height - pos.y);

       if (!TouchZone.Contains(temppos))
            return false;

       // Any dead zone that contains the point rejects it, even inside the accept zone.
       for (int i = 0; i < DeadZone.Count;i++)
       {
           if (DeadZone[i].Contains(temppos))
               return false;
       }

        return true;
    }

    public Texture ShowTouchZoneImage;

    public Texture ShowDeadZoneImage;

	// Update is called once per frame
    public void Update()
    {
        if(!IsActive)
            return;

        UpdateFunction();

        // The U key rebuilds the zones from the current rects.
        if (Input.GetKeyUp(KeyCode.U))
        {
            InitZoneData();
        }
	}

    /// <summary>
    /// Draws the debug textures over the zones when they are set, even while input is inactive.
    /// </summary>
    void OnGUI()
    {


        if (ShowTouchZoneImage)
        {
            GUI.DrawTexture(TouchZone, ShowTouchZoneImage);
        }

        if (ShowDeadZoneImage)
        {
            for (int i = 0; i < DeadZone.Count;i++ )
            {
                GUI.DrawTexture(DeadZone[i], ShowDeadZoneImage);
            }
        }
    }


}
