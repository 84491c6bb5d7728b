/*
 * List row for one team activity entry; it shows the entry's dateTime through its default ToString
 * and its Info text.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class LegionActivecontent : MonoBehaviour {

    public Text Time;
    public Text Content;

    public void InitData(LegionDymanicInfoModel model)
    {
        Time.text = model.dateTime.ToString();
        Content.text = model.Info;
    }
}
