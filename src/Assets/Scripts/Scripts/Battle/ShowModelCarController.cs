using UnityEngine;

public class ShowModelCarController : MonoBehaviour
{
    public UnityEngine.Animator AutoShowCarController;

    /// <summary>
    /// When true, a click may play the car animation.
    /// </summary>
    public bool IsClickPlayAnim;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Plays "CarUp" whatever the lock state is. Callers check ClickAnimStatus first.
    /// </summary>
    public void PlayCarAnim()
    {
        AutoShowCarController.Play("CarUp");
    }
    /// <summary>
    /// 锁定点击播放动画
    /// </summary>
    public void LockClickAnim()
    {
        IsClickPlayAnim = false;
    }

    /// <summary>
    /// 解锁点击播放动画
    /// </summary>
    public void UnLockClickAnim()
    {
        IsClickPlayAnim = true;
    }

    /// <summary>
    /// 锁定播放动画
    /// </summary>
    /// <returns>返回锁定状态</returns>
    public bool ClickAnimStatus()
    {
        return IsClickPlayAnim;
    }
}
