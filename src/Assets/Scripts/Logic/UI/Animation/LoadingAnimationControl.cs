/*
 * Spins a set of loading graphics and shows or hides the page that holds them. IsPlay starts true,
 * so the spinning runs from the first frame, even before StartPlay is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingAnimationControl : MonoBehaviour
{
    [System.Serializable]
    public class RotateAnimation
    {
        public GameObject tex;
        public float Speed;
        public bool IsLeftRotate;
    }

    public List<RotateAnimation> Anima;
    public GameObject Page;
    bool IsPlay = true;

    public void StartPlay()
    {
        IsPlay = true;
        Page.SetActive(true);
    } 

    public void StopPlay()
    {
        IsPlay = false;
        Page.SetActive(false);
    }

    void Update()
    {
        if (IsPlay)
        {
            RotateAnimationPlay();
        }
    }

    public void RotateAnimationPlay()
    {
        for (int i = 0; i < Anima.Count; i++)
        {
            float deg = 0f;
            if (Anima[i].IsLeftRotate)
            {
                deg = 1f;
            }
            else
            {
                deg = -1f;
            }
            // Speed is in turns per second: Speed 0.5 gives 180 degrees per second about the z
            // axis. IsLeftRotate only flips the sign.
            Anima[i].tex.transform.Rotate(Vector3.back * deg * Time.deltaTime * Anima[i].Speed * 360);
        }
    }

}
