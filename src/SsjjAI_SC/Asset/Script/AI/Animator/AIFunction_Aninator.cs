/*
 * Wraps the Animator found under this object, plus an optional list of child animator entries
 * taken from an AIAnimationEven component, and plays states by name. InitData must run first,
 * since every other method reads the fields it fills. Each Play variant stores the state name it
 * requested in animationStrNow.
 */
using UnityEngine;
using System.Collections.Generic;
using System;




public class AIFunction_Aninator : MonoBehaviour
{

    Animator animator;

    public Animator AIAnimator
    {
        get
        {
            return animator;
        }
    }

    List<AIAnimationEven.AnimatorStruct> AIChildrenAnimator;


    public string animationStrNow = string.Empty;

    // Use this for initialization
    public void InitData()
    {
        animator = GetComponentInChildren<Animator>();

        var temp = GetComponentInChildren<AIAnimationEven>();


        // The list is kept only when it has entries, so a missing list and an empty one both end
        // in the error log below.
        if (temp.AIChildrenAnimator != null && temp.AIChildrenAnimator.Count > 0)
        {
            AIChildrenAnimator = temp.AIChildrenAnimator;
        }
    }

    public void PlayInChildrenController(string ControllerName, string ChildrenAnimName)
    {
        if (AIChildrenAnimator == null || AIChildrenAnimator.Count == 0)
        {
            Debug.LogError("没子动画控制器");
            return;
        }

        var temp = AIChildrenAnimator.Find((anim) =>
               {
                   return anim.IsName(ControllerName);
               });

        try
        {
            temp.Anim.Play(ChildrenAnimName);

        }
        catch (Exception)
        {
            Debug.LogError("有问题!!");
            // The error is logged, then rethrown to the caller.
            throw;
        }
    }


    public int Play(string animationName, int ran)
    {
        // The upper bound is exclusive, so ran = 3 picks 0 to 2 and "Attack" plays "Attack0",
        // "Attack1" or "Attack2"; ran of 0 or 1 always gives 0.
        int playIndex = UnityEngine.Random.Range(0, ran);
        animator.Play(animationName + playIndex);
        animationStrNow = animationName + playIndex;

        return playIndex;
    }



    public void SetPlaySpeed(float m_speed)
    {
        animator.speed = m_speed;
    }

    public void Play(string animationName)
    {
        try
        {
            animator.Play(animationName);
            animationStrNow = animationName;
        }
        catch (Exception e)
        {
            Debug.Log(animationName + "====" + e.Message);
        }
    }

    public void Play(string animationName, Vector3 pos)
    {
        // The target takes this object's own height so LookAt turns it only around the vertical
        // axis.
        pos = new Vector3(pos.x, transform.position.y, pos.z);
        transform.LookAt(pos);

        animator.Play(animationName);
        animationStrNow = animationName;
    }

    public void PlayZB(string animationName, Vector3 pos)
    {
        Vector3 targetPos = new Vector3(pos.x, transform.position.y, pos.z);
        transform.LookAt(targetPos);

        animator.Play(animationName);
        animationStrNow = animationName;
    }

    public void SetBool(string name, bool isdo)
    {
        animator.SetBool(name, isdo);
    }

    public void ClearBool()
    {
        animator.SetBool("isShoot", false);
        animator.SetBool("isDownShoot", false);
        animator.SetBool("isIdleStand", false);
        animator.SetBool("isIdleDown", false);
    }

    public bool IsPlayState(string name)
    {
        // Only layer 0 is checked.
        return animator.GetCurrentAnimatorStateInfo(0).IsName(name);
    }

}
