/*
 * Switches a weapon effect between three states: the looping part with its mask playing, only the
 * non-looping part shown, or everything hidden. Each method sets all three objects, so the calls
 * can come in any order.
 */
using UnityEngine;

public class WeaponEffectControl : MonoBehaviour {

    public GameObject LoopPart;
    public GameObject IsntLoopPart;
    public GameObject Mask;

    public void StartPlayParticle()
    {
        LoopPart.SetActive(true);
        Mask.SetActive(true);
        IsntLoopPart.SetActive(false);
    }
    public void StopPlayParticle()
    {
        LoopPart.SetActive(false);
        Mask.SetActive(false);
        IsntLoopPart.SetActive(true);
    }
    public void ResetParticleStatus()
    {
        LoopPart.SetActive(false);
        Mask.SetActive(false);
        IsntLoopPart.SetActive(false);
    }
}
