using UnityEngine;

public class TestLabel : MonoBehaviour {
	public UILabel Label_PlayTime;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Play time is rounded up, so 0.2 seconds shows as 1.
		Label_PlayTime.text = Mathf.Ceil (Manager.Instance.PlayTime).ToString ();
	}
}
