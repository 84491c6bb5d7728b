/*
 * Holds one config row's id and point names, read from the row by column name.
 */
using System.Data;

/// <summary>
/// AI模型挂点配置: the names of an AI kind's weapon, hand, effect and head points in its prefab
/// </summary>
public class AIScriptConfigModel
{
    public int Id;
    public string FirstWeapon;
    public string SecondWeapon;
    public string LHand;
    public string RHand;
    public string Particle;
    public string GunPos;
    public string Sample_ParSpark;
    public string ObjHead;

    public AIScriptConfigModel( DataRow row )
    {
        // The Id cell is parsed from its text, so a non-integer cell throws here.
        Id = int.Parse( row["Id"].ToString() );
        FirstWeapon = Text( row, "FirstWeapon" );
        SecondWeapon = Text( row, "SecondWeapon" );
        LHand = Text( row, "LHand" );
        RHand = Text( row, "RHand" );
        Particle = Text( row, "Particle" );
        GunPos = Text( row, "GunPos" );
        Sample_ParSpark = Text( row, "Sample_ParSpark" );
        ObjHead = Text( row, "ObjHead" );
    }

    /// <summary>
    /// Reads a column as text; an empty cell becomes null, so each point name is either a real name
    /// or null, never "".
    /// </summary>
    private static string Text( DataRow row, string name )
    {
        string value = row[name].ToString();
        return value == string.Empty ? null : value;
    }
}
