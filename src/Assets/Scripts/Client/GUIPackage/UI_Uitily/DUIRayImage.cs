using UnityEngine;
using UnityEngine.UI;

public class DUIRayImage : MonoBehaviour, ICanvasRaycastFilter
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region ICanvasRaycastFilter

    /// <summary>
    /// Always false, so the UI raycast ignores this object and clicks reach whatever lies beneath.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {

        return false;
    }
    #endregion
}
