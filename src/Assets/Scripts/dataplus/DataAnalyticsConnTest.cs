using UnityEngine;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;

public class DataAnalyticsConnTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	int count = 0;
	bool test = false;
	// Update is called once per frame
	void Update () {
		// Pressing A starts logging one message per frame, and logging stops when count reaches
		// 1000.
		if (Input.GetKeyUp(KeyCode.A))
		{
			test = true;
		}

		if (test)
		{
			MonoSingleton<DataAnalyticsConnection>.Instance.LogData("teststring");
			count++;

			if (count == 1000)
				test = false;
		}
	}
}
