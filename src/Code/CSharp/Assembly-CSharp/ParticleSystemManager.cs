/*
 * Saves and restores which particle objects are switched on, so a caller can hide them all and
 * later bring them back as they were.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSystemManager : MonoBehaviour {

    public List<GameObject> ParticleList = new List<GameObject>();
    public List<bool> ParticleState = new List<bool>();

    public void SetParticleDeActive()
    {
        // The saved state is rebuilt on each call. Because activeInHierarchy is recorded, an
        // object hidden by its parent is restored as off.
        ParticleState.Clear();
        for (int i = 0; i < ParticleList.Count; i++)
        {
			ParticleState.Add(ParticleList[i].gameObject.activeInHierarchy);
			ParticleList[i].gameObject.SetActive (false);
        }
    }

    public void SetParticleActive()
    {
		// The first three entries are always switched on, so ParticleList needs at least three
		// entries.
		for (int i = 0; i < 3; i++) {

			ParticleList[i].gameObject.SetActive (true);
		}

        for (int i = 3; i < ParticleList.Count; i++)
        {
            if (i < ParticleState.Count)
            {
				ParticleList[i].gameObject.SetActive (ParticleState [i]);
            }
            else
            {
				ParticleList[i].gameObject.SetActive (true);
            }
        }
    }

    public void SetParticleState(int i, bool state)
    {
        // Indices not yet saved are ignored.
        if (i < ParticleState.Count)
        {
            ParticleState[i] = state;
        }
    }
}
