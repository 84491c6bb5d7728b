/*
 * Forwards Unity pointer down, up and click events on this object to optional callback delegates.
 * An unset delegate makes that event a no-op.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SignInGoodsEvent : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler,IPointerClickHandler
{
    [System.Serializable]
    public delegate void Action();
    public   Action OnDown;
    public Action OnUp;
    public  Action OnClick;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnDown != null)
        {
            OnDown();
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnUp != null)
        {
            OnUp();
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
