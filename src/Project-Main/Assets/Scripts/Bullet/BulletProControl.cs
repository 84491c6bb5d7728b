/*
 * Film-style bullet whose activation hides the in-game page, plays a child camera animation, and
 * switches the main camera off. While it flies, the animated camera keeps looking at the
 * Bullet_AutoRotation child, and base flight logic handles arrival.
 */
using UnityEngine;

public class BulletProControl : BulletControl
{

    public Transform TranTarget;

    private Animation AniCamera;

    void InitializeCameraAnimation()
    {        
        AniCamera = transform.GetComponentInChildren<Animation>();
        TranTarget = transform.FindChild("Bullet_AutoRotation").transform;
        AniCamera.Play();
    }

    void Update()
    {
        AniCamera.transform.LookAt(TranTarget.position);
        UpdateBulletFlying();
    }

    public override void SetBulletActive(BulletBaseData bulletdata, float speed)
    {
        GameObject go = GameObject.Find("InGamePageControl");
        go.GetComponent<InGamePageControl>().SetPageHidden(true);

        //子弹特效 开始摄像机动画
        InitializeCameraAnimation();


        // The base call runs before the main camera is switched off, so InitializeData can still
        // find it through Camera.main, which returns only an active camera, and LaterToDie can
        // turn it back on.
        base.SetBulletActive(bulletdata, speed);
        if (Camera.main.gameObject.activeInHierarchy)
        {
            Camera.main.gameObject.SetActive(false);
        }
    }

}
