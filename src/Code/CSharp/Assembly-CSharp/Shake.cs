/*
 * Plays the shake animation on the PVC win panel a limited number of times, set by the grade for
 * the accumulated time.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Game;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Game.PVC;

public class Shake : MonoBehaviour
{

	public GameObject win;

	private int time = 1;

	void Start()
	{
		win = GameObject.Find("3_GameResult/Page_GameResult/Result_Mode_PVC/Win");
        // Grade SSS allows 3 shakes, SS allows 2, and any other grade allows 1.
        switch(Singleton<PVCManager>.Instance.GetGradeNameByTime(Singleton<PVCManager>.Instance.GetLeijiTime()))
        {
            case "SSS":
                this.time = 3;
                break;
            case "SS":
                this.time = 2;
                break;
            default:
                this.time = 1;
                break;
        }
    }

	public void GradeShake()
	{
		// Once the count reaches 0, further calls do nothing, so grade SS shakes twice and the
		// third call returns.
		if (time <= 0)
		{
			return;
		}

		if (win == null)
		{
			// If the path lookup failed, the object four levels up the hierarchy is used instead.
			win = this.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
		}
		win.GetComponent<Animator>().Play("shake");
		time -= 1;
	}


    // Update is called once per frame
    void Update()
    {
    }
}
