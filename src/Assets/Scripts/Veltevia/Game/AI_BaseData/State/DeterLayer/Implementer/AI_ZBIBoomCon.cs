/*
 * After SetTarget is called, moves this object toward a target each frame; within three units it
 * stops, sends GrenadeToEndPosition to its own components and destroys itself.
 */
using UnityEngine;

public class ZBI_BoomCon : MonoBehaviour
{
    private GameObject TargetObject;
    private float MoveSpeed = 5f;
    private bool CanMove = false;
    private float BoomRang = 3f;

    public Animator ZBI_Animator;

    private void Update()
    {
        if( !CanMove )
            return;

        Move();

        if( Vector3.Distance( this.gameObject.transform.localPosition , TargetObject.transform.localPosition ) < BoomRang )
        {
            ResumeData();
            SendMessage( "GrenadeToEndPosition" );
            DestorySelf();
        }
    }

    private void Move()
    {
        // The target's y is replaced by this object's own, so it turns and travels level.
        Vector3 Target = new Vector3( TargetObject.transform.localPosition.x , this.gameObject.transform.localPosition.y , TargetObject.transform.localPosition.z );
        this.transform.LookAt( Target );
        this.transform.Translate( Vector3.forward * Time.deltaTime * MoveSpeed );
        if( ZBI_Animator )
            ZBI_Animator.Play( "Move" );
    }

    private void ResumeData()
    {
        CanMove = false;
    }

    public void SetTarget( GameObject Target )
    {
        CanMove = true;
        TargetObject = Target;
    }

    private void DestorySelf()
    {
        // Unity's overloaded bool check skips the call if this component has already been
        // destroyed.
        if( !this )
            return;
        Destroy( this.gameObject );
    }
}
