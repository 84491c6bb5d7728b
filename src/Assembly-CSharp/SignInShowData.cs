/*
 * Holds cumulative sign-in reward data in two parallel lists, day counts and their material
 * dictionaries, which are appended together. It also holds the day count currently selected, and
 * GetAccumlateData looks up the materials for that selection.
 */
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class SignInShowData : Singleton<SignInShowData>
{
    /// <summary>
    /// 选择累计签到模型的天数
    /// </summary>
    private int SelectDays;

    /// <summary>
    /// 累计签到模型里面签到的天数
    /// </summary>
    private List<int> AccumlateDays;

    /// <summary>
    /// 累计签到模型里面的数据
    /// </summary>
    private List<Dictionary<MaterialsTypeEnum, Dictionary<int, int>>> MaterialDataList;

    /// <summary>
    /// Incremented once per SetAccumlaterData call, so it tracks the length of both lists.
    /// </summary>
    private int ListNum;

    protected override void Initialize()
    {
        SelectDays = 0;

        AccumlateDays = new List<int>();

        MaterialDataList = new List<Dictionary<MaterialsTypeEnum, Dictionary<int, int>>>();

        ListNum = 0;
    }

    public void SetAccumlaterData(AccumulateSignModel accumulate)
    {
        AccumlateDays.Add(accumulate.AccumlateDays);
        MaterialDataList.Add(accumulate.RewardMaterialDic);
        ++ListNum;
    }

    public void SetSelectDays(int Days)
    {
        SelectDays = Days;
    }

    /// <summary>
    /// 返回material的相关数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<MaterialsTypeEnum, Dictionary<int, int>> GetAccumlateData()
    {
        // A linear search that returns the first match, so with duplicate day counts the earlier
        // entry wins. For example, days [3, 7] with selection 7 return the second dictionary. A
        // selection with no match returns null.
        for (int i = 0; i < AccumlateDays.Count; ++i)
        {
            if (AccumlateDays[i] == SelectDays)
            {
                return MaterialDataList[i];
            }
        }
        return null;
    }

    public int GetSelectDays()
    {
        return SelectDays;
    }
}
