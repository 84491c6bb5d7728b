/*
 * Wraps a pooled GameObject that carries an AudioSource and counts it as in use while that source
 * is playing; ObjectPool relies on this to decide whether the object can be handed out again.
 */
using UnityEngine;

/// <summary>
/// 音效
/// </summary>
public class Object_SoundEffect : BaseObject
{
    /// <summary>
    /// 音效播放容器
    /// </summary>
    public AudioSource audio;

    private BaseObject obj;
    public Object_SoundEffect(GameObject obj)
        : base(obj)
    {
    }

    /// <summary>
    /// 音效是否在播放中
    /// </summary>
    public override bool IsActive()
    {
        // The AudioSource is looked up on the first check and then cached. If the component is
        // missing, that is logged and the object counts as not in use.
        if (audio == null)
        {
            audio = gameObject.GetComponent<AudioSource>();
            if (audio == null)
            {
                UnityEngine.Debug.LogError(gameObject.name + "对象实体上没有<AudioSource>组件!!!!!!!!!!!!!!!!!");
                return false;
            }
        }
        if (audio.isPlaying == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置播放条件是否命中
    /// </summary>
    /// <param name="flag"></param>
    public override void SetActive(bool flag)
    {

    }

}
