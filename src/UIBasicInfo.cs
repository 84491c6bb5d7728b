/*
 * Base component with two empty virtual InitData overloads for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBasicInfo : MonoBehaviour
{

    public virtual void InitData(GameObject player)
    {
    }

    public virtual void InitData()
    {
    }
}
