using UnityEngine;

[ExecuteInEditMode]
public class TestMethod : MonoBehaviour {
	HiPerfTimer GetT = new HiPerfTimer();
	void Start () {
	
	}

	void OnEnable () {
		GetT.Start ();
		int n = 0;
		for (int i = 0; i < 100000000; i++) {
			n--;
		}
		GetT.Stop ();
		Debug.Log (GetT.Duration.ToString ());
	}

}
