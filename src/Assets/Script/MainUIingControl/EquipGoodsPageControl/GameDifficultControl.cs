/*
 * Shows or hides the Hard and Hell toggles each time the object is enabled, based on PVEManager
 * unlock checks.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVE;
using MelvaLio.Bll;

public class GameDifficultControl : MonoBehaviour {
    public Toggle Hard;
    public Toggle Hell;


    void Start () {
	}

    private void OnEnable()
    {

        IsCanHard();
        IsCanHell();

    }



    public void IsCanHard()
    {
        bool ret =  Singleton<PVEManager>.Instance.IsSectionUnlock(4, 1, false, 1).IsSuccess;
        if (ret == true)
        {
            Hard.gameObject.SetActive(true);
        }
        else
        {
            Hard.gameObject.SetActive(false);
        }
    }

    public void IsCanHell()
    {
        // Same check as IsCanHard except the last argument, 2 instead of 1; only IsSuccess of the
        // result is used.
        bool ret = Singleton<PVEManager>.Instance.IsSectionUnlock(4, 1, false, 2).IsSuccess;
        if (ret == true)
        {
            Hell.gameObject.SetActive(true);
        }
        else
        {
            Hell.gameObject.SetActive(false);
        }
    }
    
	
}
