/*
 * A day-label item component with a Day text field and an InitData entry point that takes a day
 * string.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class LegionActiveDay : MonoBehaviour {

    public Text Day;

    public void InitData(string day)
    {
        
    }
}
