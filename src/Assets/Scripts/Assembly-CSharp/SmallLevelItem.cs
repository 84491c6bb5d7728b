/*
 * Holds references to a level entry's name label, boss marker and boss head image. Init checks
 * that each one is assigned but changes none of them.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class SmallLevelItem : MonoBehaviour
{
    public Text Text_Name;
    public GameObject IsBoss;
    public Image image_BossHead;
    public void Init()
    {
        if (Text_Name)
        {
        }
        if (IsBoss)
        {
        }
        if (image_BossHead)
        {
        }
    }
}
