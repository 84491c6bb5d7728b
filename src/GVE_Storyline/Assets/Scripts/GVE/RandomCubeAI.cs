/*
 * Makes an object wander. It picks a random yaw and distance, turns about Y at 30 degrees per
 * second until within 2 degrees of that yaw, then walks forward at 1 unit per second until it has
 * covered the distance, and repeats.
 */
using UnityEngine;
using System;
public class RandomCubeAI : MonoBehaviour
{

    // 当前角度，距离
    private float RandomRotate = 0f;
    private float RandomRunDistance = 0f;
    // 旋转速度
    private float RotateSpeed = 30.0f;
    // 移动速度
    private float Speed = 1.0f;
    // 是否更新随机数
    private bool isUpdateRandom = true;
    // 上次位置
    Vector3 lastPosition;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // lastPosition is saved in the frame new targets are drawn, so distance is measured from
        // the start of each leg.
        if (isUpdateRandom)
        {
            // 更新随机数
            UpdateRandom();
            // 记录保存位置
            lastPosition = transform.position;
        }

        // 如果幅度大于2，旋转到
        if (Mathf.Abs(transform.localEulerAngles.y - RandomRotate) > 2f)
        {
            // 旋转到
            transform.Rotate(Vector3.up * Time.deltaTime * RotateSpeed);
        }
        else
        {
            // 前进
            transform.Translate(Vector3.forward * Time.deltaTime * Speed);
            // 计算走过的距离
            float distance = Vector3.Distance(lastPosition, transform.position);
            // 走过的距离大于随机距离
            if (distance >= RandomRunDistance)
            {
                // 允许更新随机数
                isUpdateRandom = true;
            }
        }
    }

    /// <summary>
    /// 更新随机数
    /// </summary>
    void UpdateRandom()
    {
        // 随机旋转和随机走一段距离
        RandomRotate = UnityEngine.Random.Range(0, 180);
        // The int overload excludes its maximum, so the yaw is a whole number from 0 to 179.
        // Turning is always positive, so going from a yaw of 170 to 10 takes the long way through
        // 360: 200 degrees, or about 6.7 seconds.
        RandomRunDistance = UnityEngine.Random.Range(0.1f, 3f);
        // 不允许更新随机数了
        isUpdateRandom = false;
    }

}
