/*
 * Sets the sorting order of every renderer on this object and its children, once at start from
 * order and again whenever SetOrder is called.
 */
using UnityEngine;

public class OrderLayer : MonoBehaviour {

    public int order = 0;

    // Use this for initialization
    void Start()
    {
        var renderers = this.GetComponentsInChildren<Renderer>();
        foreach (var item in renderers)
        {
            item.sortingOrder = order;
        }
    }

    public void SetOrder(int layer)
    {
        order = layer;
        var renderers = this.GetComponentsInChildren<Renderer>();
        foreach (var item in renderers)
        {
            item.sortingOrder = layer;
        }
    }

}
