// A weapon's fire effect: shown when it fires, looping for automatic weapons, hidden again after one fire's time.
using UnityEngine;

/// <summary>
/// Timer-driven effect: WeaponEffectActive opens a show window of one fire's time, and Update
/// counts it down, resetting the particles when it runs out.
/// </summary>
public class WeaponEffect : MonoBehaviour
{
    private float cdTimer;
    private bool isLoop;
    private int weaponType;
    private float showTimer;
    private WeaponEffectControl effectControl;

    public bool IsPlaying
    {
        get { return showTimer > 0f; }
    }

    public void InitData(float cdtimer, bool loop, int type)
    {
        cdTimer = cdtimer;
        isLoop = loop;
        weaponType = type;
        effectControl = GetComponentInChildren<WeaponEffectControl>();
    }

    public void WeaponEffectActive()
    {
        // The window is never shorter than 0.05 s: a cooldown of 0 or 0.02 gives 0.05, and one of
        // 0.3 gives 0.3. Firing again restarts the window.
        showTimer = Mathf.Max(cdTimer, 0.05f);
        if (effectControl != null)
        {
            // Loop weapons start their particles, and the others stop them.
            if (isLoop)
            {
                effectControl.StartPlayParticle();
            }
            else
            {
                effectControl.StopPlayParticle();
            }
        }
    }

    private void Update()
    {
        if (showTimer <= 0f)
        {
            return;
        }
        showTimer -= Time.deltaTime;
        // The reset happens only on the frame the timer crosses zero, because later frames return
        // early above.
        if (showTimer <= 0f && effectControl != null)
        {
            effectControl.ResetParticleStatus();
        }
    }
}
