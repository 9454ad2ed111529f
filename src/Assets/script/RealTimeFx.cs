using UnityEngine;

public class RealTimeFx : MonoBehaviour {

	private ParticleSystem fx_;
	private bool bInit = false;
	// Use this for initialization
	void OnEnable ()
	{
		Init ();
	}

	void Init ()
	{
		if (fx_ == null) {
			fx_ = GetComponent<ParticleSystem> ();
			bInit = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// While time is nearly stopped, the particles and their children advance by unscaled time.
		if (Time.timeScale < 0.01f) {
			fx_.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
