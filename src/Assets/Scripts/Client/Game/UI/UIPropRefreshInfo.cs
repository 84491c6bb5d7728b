/*
 * Shows which prop types the two refresh points will offer, driven by a static
 * GamePropRefreshControl event while the component is enabled. A side whose type is None has its
 * prop image disabled. Type icons load from Resources by the enum's integer value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPropRefreshInfo : MonoBehaviour
{
    public Image ImageLeftProp;
    public Image ImageRightProp;
    public Image ImageLeftPropType;
    public Image ImageRightPropType;

    void OnEnable()
    {
        GamePropRefreshControl.OnRefreshPropChangeAction += OnRefreshPropChange;
    }

    void OnDisable()
    {
        GamePropRefreshControl.OnRefreshPropChangeAction -= OnRefreshPropChange;
    }

    private void OnRefreshPropChange(PropType lefttype, PropType righttype)
    {
        // PropType.None marks an empty side, and only that value hides it.
        bool leftvisible = lefttype == PropType.None ? false : true;
        bool rightvisible = righttype == PropType.None ? false : true;

        if (ImageLeftProp)
        {
            ImageLeftProp.enabled = leftvisible;
        }
        if (ImageRightProp)
        {
            ImageRightProp.enabled = rightvisible;
        }

        // When both sides are empty, both type icons are hidden together.
        if (!leftvisible && !rightvisible)
        {
            ImageLeftPropType.enabled = false;
            ImageRightPropType.enabled = false;
        }
        else
        {
            if (leftvisible && ImageLeftPropType)
            {
                // The icon path comes from the enum's integer value. For example, a type with
                // value 2 loads Sprite/Icon_Prop_2s.
                string iconname = string.Format("Icon_Prop_{0}s", (int) lefttype);
                ImageLeftPropType.enabled = true;
                ImageLeftPropType.sprite = Resources.Load<GameObject>("Sprite/" + iconname).GetComponent<SpriteRenderer>().sprite;
            }

            if (rightvisible && ImageRightPropType)
            {
                string iconname = string.Format("Icon_Prop_{0}s", (int) righttype);
                ImageRightPropType.enabled = true;
                ImageRightPropType.sprite = Resources.Load<GameObject>("Sprite/" + iconname).GetComponent<SpriteRenderer>().sprite;
            }
        }
    }
}
