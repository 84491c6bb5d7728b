// A small pop-up (add friend / black list) that opens beside the row that was clicked.
using UnityEngine;

public class WindowsControl : BasicPageControl
{
    public void ResetPos(GameObject obj)
    {
        PageObj.transform.position = obj.transform.position;
    }
}
