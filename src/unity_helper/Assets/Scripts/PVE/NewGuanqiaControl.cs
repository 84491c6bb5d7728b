/*
 * While the player's level is below 10, checks every frame whether the section after the highest
 * reached PVE section is unlocked, and if so blinks TextImage on a repeating cycle. At level 10 or
 * above the component removes itself. hasNewGuanqia holds the last check's result and gates the
 * hover handlers.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVE;
using UnityEngine;

public class NewGuanqiaControl : MonoBehaviour {

    private bool hasNewGuanqia;
    private float time;
    private float controlTime;
    public GameObject TextImage;
    private MelvaLio.Model.ResultActionModel ra;
	// Use this for initialization
	void Start () {
        ra = new MelvaLio.Model.ResultActionModel();
	}
	
	// Update is called once per frame
	void Update () {

	    int currUserLevel = MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;
	    if (currUserLevel < 10)
	    {
	        Parameters maxSection = Singleton<PVEManager>.Instance.GetMaxPVESection();
	        if (maxSection != null)
	        {
	            int chapter = maxSection.GetInt("chapter");
	            int section = maxSection.GetInt("section");
	            bool isSpecialSection = maxSection.GetBool("isSpecial");
	            int hardLevel = maxSection.GetInt("hardLevel");
	            // Checks the section number one above the highest reached, in the same chapter
	            // with the same special flag and difficulty; a null result skips the frame and
	            // leaves hasNewGuanqia unchanged.
	            ra = Singleton<PVEManager>.Instance.IsSectionUnlock(chapter, section + 1, isSpecialSection, hardLevel);
	            if (ra == null)
	            {
	                return;
	            }
	            if (ra.IsSuccess)
	            {
	                hasNewGuanqia = true;
	                // time grows only while the next section is unlocked. Nothing changes for the
	                // first 5 s; then the image is on from 5 to 6 s, off to 6.5, on to 7.5, off to
	                // 8 and on to 9, and at 9 it turns off and time restarts.
	                time = time + Time.deltaTime;
	                if (time < 5)
	                {
	                    return;
	                }

	                if (time < 6)
	                {
                        TextImage.SetActive(true);
	                }
	                else if (time < 6.5f)
	                {
	                    TextImage.SetActive(false);
	                }
	                else if (time < 7.5f)
	                {
	                    TextImage.SetActive(true);
	                }
	                else if (time < 8f)
	                {
	                    TextImage.SetActive(false);
	                }
	                else if (time < 9f)
	                {
	                    TextImage.SetActive(true);
	                }
	                else
	                {
	                    TextImage.SetActive(false);
                        time = 0;
	                }

	            }
	            else
	            {
	                hasNewGuanqia = false;
	            }
	        }
	    }
	    else
	    {
	        // Destroy(this) removes only this component, so TextImage keeps its last active state.
	        Destroy(this);
	    }


    }

    public void MouseEnter()
    {
        if (hasNewGuanqia)
        {
            // Resetting time keeps the image on until the cycle passes 6 s, because the first 5 s
            // of the cycle leave it untouched.
            time = 0;
            TextImage.SetActive(true);
        }
    }
    public void MouseExit()
    {
        if (hasNewGuanqia)
        {
            TextImage.SetActive(false);
        }
    }
}
