/*
 * Runs a short cutaway to a target. Activation hides the main UI page and swaps from the main
 * camera to a second camera placed in front of and above the target. Update moves that camera
 * toward the target for CloseTimer seconds, then holds for KeepTimer seconds before switching
 * everything back. PastTimer is shared by both phases and reset at each change.
 */
using UnityEngine;

public class CameraLookTarget : MonoBehaviour {

	public Camera MainCamera;

	//the look of target's camera
	public Camera LookTargetCamera;

	public enum LookTargetStatus{
		None,
		CloseTarget,
		KeepLooking,
		Over
	}
	public Transform TranTarget;
	public float CloseTimer;
	public float KeepTimer;
	public float PastTimer;
	public LookTargetStatus CameraStatus;
	private Vector3 beginPos;

	private BasicPageControl mainUIPage;
	// Use this for initialization
	void Awake () {
		LookTargetCamera.gameObject.SetActive(false);
		MainCamera.gameObject.SetActive(true);
		// Requires a scene object named MainGame_Control with a BasicPageControl, whose page is
		// hidden and restored around the cutaway.
		mainUIPage = GameObject.Find("MainGame_Control").GetComponent<BasicPageControl>();
	}
	
	// Update is called once per frame
	void Update () {
		switch(CameraStatus)
		{
		case LookTargetStatus.None:
			break;
		case LookTargetStatus.CloseTarget:
			UpdateCloseTarget();
			break;
		case LookTargetStatus.KeepLooking:
			UpdateKeepLooking();
			break;
		case LookTargetStatus.Over:
			break;
		}
	}

	void UpdateCloseTarget()
	{
		PastTimer += Time.deltaTime;
		if(PastTimer >= CloseTimer)
		{
			PastTimer = 0;
			CameraStatus = LookTargetStatus.KeepLooking;
		}else
		{
			// Dividing by 1.4 × CloseTimer means the phase ends at fraction 1/1.4 ≈ 0.71, so the
			// camera stops about 71% of the way from beginPos to the target.
			LookTargetCamera.transform.position = Vector3.Lerp(beginPos, TranTarget.position, PastTimer / (1.4f * CloseTimer));
			LookTargetCamera.transform.LookAt(TranTarget);
		}
	}

	/// <summary>
	/// The camera neither moves nor re-aims in this phase; it only waits out KeepTimer.
	/// </summary>
	void UpdateKeepLooking()
	{
		PastTimer += Time.deltaTime;
		if(PastTimer >= KeepTimer)
		{
			PastTimer = 0;
			SetLookAtTargetActive(false, null);
		}
	}


	public void SetLookAtTargetActive(bool active, Transform target)
	{
		if(active)
		{
			// The start point is 8 units along the target's forward and 6 along its up, taken from
			// its world position; beginPos is then read back as the lerp origin.
			LookTargetCamera.transform.localPosition = target.position + target.forward * 8f + target.up * 6f;
			LookTargetCamera.transform.LookAt(target);
			TranTarget = target;
			PastTimer = 0;
			beginPos = LookTargetCamera.transform.position;

            mainUIPage.SetPageDeactive();
            LookTargetCamera.gameObject.SetActive(true);
            MainCamera.gameObject.SetActive(false);
			CameraStatus = LookTargetStatus.CloseTarget;
		}else
		{
			mainUIPage.SetPageActive();
            LookTargetCamera.gameObject.SetActive(false);
            MainCamera.gameObject.SetActive(true);
			CameraStatus = LookTargetStatus.None;
		}
	}

}
