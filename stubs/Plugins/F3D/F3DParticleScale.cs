// Stands for the FORGE3D effects pack's F3DParticleScale component: holds the scale the game sets on a particle effect.
using UnityEngine;

public class F3DParticleScale : MonoBehaviour
{
    public float ParticleScale = 1.0f;
}
