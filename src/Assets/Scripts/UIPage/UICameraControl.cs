/*
 * Switches camera effect components on or off by class name, and is reached through a static
 * Instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

//UI相机：按名字开关相机上的屏幕特效组件
public class UICameraControl : MonoBehaviour
{
    private static UICameraControl instance;
    public static UICameraControl Instance
    {
        get { return instance; }
    }

    public List<Behaviour> Effects = new List<Behaviour>();     //相机上的特效组件

    void Awake()
    {
        instance = this;
    }

    public void SetEffectActive(string effectName, bool active)
    {
        foreach (Behaviour effect in Effects)
        {
            // Compares the runtime class name without its namespace, so every listed effect of
            // that class changes together. An unknown name changes nothing.
            if (effect.GetType().Name == effectName)
            {
                effect.enabled = active;
            }
        }
    }
}
