/*
 * Lazily created shared holder for team UI state: a dialog type enum and a ShowConfig delegate
 * whose signature matches LegionConPage.ShowLegionConfig.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;

public class LegionData
{
    /// <summary>
    /// Numbered from 1, so WORSHIP is 2 and MANAGE is 3, and default(ComType) matches no member.
    /// </summary>
    public enum ComType
    {
        COMMON = 1,
        WORSHIP,
        MANAGE
    }
    private static LegionData m_Instance;
    public static LegionData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LegionData();
            }
            return m_Instance;
        }
    }
    public delegate void ShowConfigBack(string content, ComType ButtonCount, LegionConPage.OnClickYesBack b = null);
    /// <summary>
    /// Must be assigned before callers such as HasLegionPage invoke it; calling it while unassigned
    /// throws.
    /// </summary>
    public ShowConfigBack ShowConfig;
    public bool isClick;
    public int LastChooseManagerId;
}
