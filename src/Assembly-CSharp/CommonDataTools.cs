/*
 * Parses brace-wrapped, comma-separated number strings such as "{1,0.5,0,1}" into Unity Color and
 * Vector3 values. It uses the invariant culture, so a dot is the decimal separator.
 */
using UnityEngine;
using System.Globalization;

public static class CommonDataTools {

    public static Color GetColorByString(string str)
    {
        str = str.Replace("{", string.Empty);
        str = str.Replace("}", string.Empty);
        string[] strs = str.Split(',');
        // Any component count other than four yields white instead of an error, but a non-numeric
        // component still throws from float.Parse.
        if (strs.Length == 4)
        {
            return new Color(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture), float.Parse(strs[3], CultureInfo.InvariantCulture));
        }
        return  Color.white;
        
    }

    public static Vector3 GetVector3ByString(string str)
    {
        str = str.Replace("{", string.Empty);
        str = str.Replace("}", string.Empty);
        string[] strs = str.Split(',');
        // Any component count other than three falls back to Vector3.zero.
        if (strs.Length == 3)
        {
            return new Vector3(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture));
        }
        return Vector3.zero;
    }

}
