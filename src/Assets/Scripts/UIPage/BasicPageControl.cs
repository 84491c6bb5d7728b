/*
 * Base for page controllers: it shows and hides PageObj and, on hiding, fires two one-shot
 * callbacks. Subclasses override the virtual steps and call base to keep the show, hide and
 * callback behaviour.
 */
using System;
using UnityEngine;

//所有页面控制器的基类：打开、关闭、返回时的页面处理
public class BasicPageControl : MonoBehaviour
{
    //页面对象
    public GameObject PageObj;
    //从哪个页面打开的
    public string ComeFromPage;
    //页面关闭时的回调
    public Action onBack;

    private Action<BasicPageControl> closeBack;

    //页面是否已加载
    protected bool Loaded;

    //页面第一次实例化后调用
    public virtual void OnLoad()
    {
        Loaded = true;
    }

    public virtual void SetPageActive()
    {
        PageObj.SetActive(true);
    }

    public virtual void SetPageDeactive()
    {
        PageObj.SetActive(false);
        if (onBack != null)
        {
            // Each callback is cleared before it runs, so it fires once per registration and may
            // register a new one from inside. onBack runs before closeBack.
            Action back = onBack;
            onBack = null;
            back();
        }
        if (closeBack != null)
        {
            Action<BasicPageControl> back = closeBack;
            closeBack = null;
            back(this);
        }
    }

    //换界面重置
    public virtual void SetPageReturn()
    {
    }

    public virtual void UpdatePageData()
    {
    }

    public void SetCloseBack(Action<BasicPageControl> back)
    {
        closeBack = back;
    }
}
