/*
 * Timing test that, on every enable including in edit mode, times 100,000,000 decrements with
 * HiPerfTimer and logs the duration.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestMethod : MonoBehaviour {
	HiPerfTimer Timer = new HiPerfTimer();
	void Start () {
	
	}

	void OnEnable () {
		Timer.Start ();
		int n = 0;
		for (int i = 0; i < 100000000; i++) {
			n--;
		}
		Timer.Stop ();
		Debug.Log (Timer.Duration.ToString ());
	}

}
