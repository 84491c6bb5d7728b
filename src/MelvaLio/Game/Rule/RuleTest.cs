/*
 * Exercises RuleManager.CalculateAccuracy from key input. GetFireOffset begins a firing run on its
 * first call after a stop, lowering the stored K by stableSpeed times the idle time, not below 0.
 * It then passes the elapsed firing time to RuleManager and packs x, y and offset length into a
 * Vector3. StopFire ends the run and stamps when idling began.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Game.Rule;


/// <summary>
/// 公式计算核心逻辑测试
/// </summary>
namespace MelvaLio.Game.Rule
{
    public class RuleTest : MonoBehaviour
    {
        private double stableSpeed;//陀螺稳定补偿
        private bool fireState = false;//射击状态
        private float fireTimer = 0.0f;//射击计时器
        private float holdFireTimer = 0.0f;//停止射击计时器

        /// <summary>
        /// Bag given to CalculateAccuracy; Update fills its stat keys and GetFireOffset writes
        /// fireTimer and K into it.
        /// </summary>
        protected Parameters weaponInfo = new Parameters();

        public Vector3 GetFireOffset()
        {
            if (!fireState)//射击开始
            {
                if (holdFireTimer > 0)//如果射击停止后有经过时间，则扣除枪口后坐力累计
                {
                    double K = weaponInfo.GetDouble("K");//子弹散布偏移累积
                    double time = (Time.time - holdFireTimer);
                    K = K - stableSpeed * time;//陀螺稳定补偿
                    if (K < 0)
                    {
                        K = 0;
                    }
                    weaponInfo.PutDouble("K", K);//子弹散布偏移累积
                    holdFireTimer = 0;
                }

                fireState = true;
                fireTimer = Time.time;
            }

            // Overwrites any fireTimer already in weaponInfo with time since the run began.
            weaponInfo.PutFloat("fireTimer", Time.time - fireTimer);

            Parameters axisInfo = RuleManager.Instance.CalculateAccuracy(weaponInfo);

            Vector3 offset = new Vector3(axisInfo.GetFloat("axisx"), axisInfo.GetFloat("axisy"), axisInfo.GetFloat("distance"));
            return offset;

        }

        public void StopFire()
        {
            if (fireState)
            {
                fireState = false;
                fireTimer = 0;
                holdFireTimer = Time.time;
            }
        }

        // Update is called once per frame
        void Update()
        {
 
			if (Input.GetKeyDown(KeyCode.T))
			{
				weaponInfo.PutInt("weaponLevel", 1);
				weaponInfo.PutDouble("str", 0.4);
				weaponInfo.PutDouble("maxoffset", 10);

				// All passes run in one frame, where Time.time does not change, and GetFireOffset
				// replaces the fireTimer written here, so each pass sees the same elapsed time.
				for (float i = 0; i <= 5; i = i + 0.1f)
				{

                    weaponInfo.PutFloat("fireTimer", i);

						Vector3 pos = GetFireOffset();
				}

			}

			// GetKey is also true on the press frame, so this runs every frame the key is held.
			if (Input.GetKeyDown(KeyCode.S) || Input.GetKey( KeyCode.S))
			{

				weaponInfo.PutInt("weaponLevel", 1);
				weaponInfo.PutDouble("str", 0.4);
				weaponInfo.PutDouble("maxoffset", 10);
				weaponInfo.PutDouble("minoffset", 0);

                Vector3 pos = GetFireOffset();

            }
			else if (Input.GetKeyUp(KeyCode.S))
			{
				StopFire();

			}
        }

    }

}
