using UnityEngine;

/// <summary>
/// Adds no behaviour to UICreateChildren, and Start and Update are empty.
/// </summary>
public class SwipOutResultController : UICreateChildren
{
    #region MonoBehaviour METHOD
    public SwipOutResultController()
    {

    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
    #region INVOKED METHOD

    #endregion

}
