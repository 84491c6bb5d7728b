/*
 * Flips the user name group between the fixed local position (42, 600), which is set at Start, and
 * truePositon; isInitialization is true while the fixed position is in use.
 */
using UnityEngine;

public class LoginUserNameGroupTransform : MonoBehaviour
{
	public GameObject UserNameGroup;
	public Vector3 truePositon;
	bool isInitialization;
	void Start ()
	{
		IniSetPositon ();
	}

	public void TransPositon()
	{
		if (isInitialization) {
			ReSetPosion ();
		} else {
			IniSetPositon();
		}
	}

	void ReSetPosion()
	{
		UserNameGroup.transform.localPosition = truePositon;
		isInitialization = false;
	}

	public void IniSetPositon()
	{
		UserNameGroup.transform.localPosition = new Vector3(42,600);
		isInitialization = true; 
	}
}
