/*
 * Holds the level and name labels of one upgrade part row and has no behaviour.
 */
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class UpGradePartItem : MonoBehaviour
{
	public Text Text_Level;
	public Text Text_Name;
}
