/*
 * Generic base that gives each MonoBehaviour subclass T one lazily created instance that survives
 * scene loads. The first read of Instance builds a GameObject named after T, marks it
 * DontDestroyOnLoad, adds T and calls Initialize. OnDestroy clears the static, so a later read
 * builds a new instance.
 */
using UnityEngine;

namespace MelvaLio.Commom
{
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;
	public static bool Exists
	{
		get { return _instance != null; }
	}
	
    public static T Instance
    {
        get
        {
				if (_instance == null)
				{
					var go = new GameObject(typeof(T).Name);

					DontDestroyOnLoad(go); //调用此方法可以防止场景切换的时候销毁该物体  
					_instance = go.AddComponent<T>();
					_instance.Initialize();
				}

				return _instance; 
        }
    }

	public void Create(){}

    private void Awake()
    {

    }

    public static void DestroyInstance()
    {
		//判断对象是否为NULL
        if (_instance != null)
        {
            // Destroys the whole GameObject at once; OnDestroy then clears _instance.
            DestroyImmediate(_instance.gameObject, false);
        }       
    }

    // 要在 Awake 阶段做的初始化工作由该方法处理
    protected virtual void Initialize()
    {
       
    }

    //  OnDestory 中尤其要小心 _instance = null;
    protected virtual void OnDestroy()
    {
			_instance = null;
    }

}
}
