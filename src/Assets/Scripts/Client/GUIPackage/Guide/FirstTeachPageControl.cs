/*
 * Holds the inspector references for the first-teaching overlay in one serializable UIGuide group,
 * with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class FirstTeachPageControl : MonoBehaviour {

    [Serializable]//UI上的
    public class UIGuide
    {
        public GameObject shade;
        public GameObject guideText;
        public Text text_Guide;//引导的文本存储
        public GameObject guideImage;//引导选项
        public Text textTip;//文字提示
        public GameObject continuClickTip;//点击屏幕以继续的提示
        public GameObject provisionalButton;//指定克隆位置
        public GameObject guideImageButton;//按钮通用按钮
        public GameObject Text_Button;//按钮上的文字Text
        public GameObject LineText;//线图片

        /// <summary>
        /// The box guide has its own text object, button and label, separate from the general guide
        /// text.
        /// </summary>
        public GameObject BoxGuide;//箱子的引导文字组件
        public GameObject BoxButton;//箱子的引导按钮组件
        public Text Text_BoxGuide;//箱子文本

        //技能图片
        public GameObject Image_Fire;
        public GameObject Image_Hidden;
        public GameObject Image_Loading;
        public GameObject Image_MoveRight;
        public GameObject Image_MoveLeft;
        //摇杆
        public GameObject Image_Joyskit;
        //目的地
        public GameObject Image_target;
        public GameObject JoyskitGuide;
        //换枪
        public GameObject Image_ChangeWeapon;
        //左右视角引导
        public GameObject OperateTeach;
        /// <summary>
        /// Left and right view-turn teaching parts, with a continue control and a text image for
        /// each side.
        /// </summary>
        public GameObject OperateLeft;
        public GameObject OperateRight;
        public GameObject OperateGoOn;
        public GameObject TextImageLeft;
        public GameObject TextImageRight;

        /// <summary>
        /// Particle systems of the overlay, in inspector order.
        /// </summary>
        public List<ParticleSystem> _Particle;

    }

    public UIGuide uiGuide;


}
