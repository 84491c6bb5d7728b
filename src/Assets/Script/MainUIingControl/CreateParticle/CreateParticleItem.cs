/*
 * Spawns copies of ParticlePrefab at a world position or under a parent, each destroyed after a
 * fixed or given lifetime, and can move one object every frame.
 */
using UnityEngine;

public class CreateParticleItem : MonoBehaviour {
    public GameObject ParticlePrefab;
    private Vector3 To;
    private GameObject MoveObj;

  
    //故事对话界面，动态粒子创建
    public void CreateUIParticle()
    {
        GameObject Particle = Instantiate(ParticlePrefab) as GameObject;
        Particle.transform.position = Vector3.zero;
        Destroy(Particle,2f);
    }
    public void CreateUIParticle(Vector3 Pos)
    {
        GameObject Particle = Instantiate(ParticlePrefab) as GameObject;
        Particle.transform.position = Pos;
        Destroy(Particle, 0.8f);
    }
    public GameObject CreateUIParticle(GameObject ParticleParent, float t, Vector3 pos)
    {
        GameObject Particle = Instantiate(ParticlePrefab) as GameObject;
        Particle.transform.SetParent(ParticleParent.transform);
        Particle.transform.localPosition = pos;
        // Only prefabs carrying F3DParticleScale get the scale of 150; the returned object is
        // still destroyed after t seconds.
        if(Particle.GetComponent<F3DParticleScale>()!=null)
        {
            Particle.GetComponent<F3DParticleScale>().ParticleScale = 150;
        }
        Destroy(Particle, t);
        return Particle;
    }
    public void ShowParticle()
    {
        CreateUIParticle(new Vector3(0f, 1.5f, 0f));
    }

    public void ParticleMove(GameObject gameObj,Vector3 to)
    {
        To = to;
        MoveObj = gameObj;

    }
    void Update()
    {
        if(MoveObj)
        {
            // Applies the whole To offset once per frame, unscaled by Time.deltaTime, until
            // MoveObj is destroyed.
            MoveObj.transform.Translate(To);

        }
    }
}
