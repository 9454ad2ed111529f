/*
 * Restarts the NGUI tween components on its object from the beginning. Reset rewinds each tween
 * that is present to factor 0 and enables it, and it runs on every enable. Components are looked
 * up once, lazily, so Reset also works when called before Start.
 */
using UnityEngine;

public class Sc_Reset : MonoBehaviour {
	bool bInit = false;
	TweenScale sc_scale = null;
	TweenRotation sc_Rot = null;
	TweenAlpha sc_Alpha = null;
	TweenPosition sc_Pos = null;
	TweenColor sc_Color = null;

	// Use this for initialization
	void Start () {
		if(!bInit)//한방에 끝내야할때 스타트로
			Init ();
	}

	void Init()
	{
		sc_scale = GetComponent<TweenScale> ();
		sc_Rot = GetComponent<TweenRotation> ();
		sc_Alpha = GetComponent<TweenAlpha> ();
		sc_Pos = GetComponent<TweenPosition> ();
		sc_Color = GetComponent<TweenColor> ();
		bInit = true;
	}
	public void Reset()
	{
		if (!bInit)
			Init ();

		if (sc_scale != null) {
			// The scale tween's object starts at 0.1 scale until the tween next updates it.
			transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
			sc_scale.tweenFactor = 0f;
			sc_scale.enabled = true;
		}

		if (sc_Rot != null) {
			sc_Rot.tweenFactor = 0f;
			sc_Rot.enabled = true;
		}

		if (sc_Alpha != null) {
			sc_Alpha.tweenFactor = 0f;
			sc_Alpha.enabled = true;
		}

		if (sc_Pos != null) {
			sc_Pos.tweenFactor = 0f;
			sc_Pos.enabled = true;
		}

		if (sc_Color != null) {
			sc_Color.tweenFactor = 0f;
			sc_Color.enabled = true;
		}
	}

	void OnDisable()
	{
	}


	void OnEnable()
	{
		Reset ();
	}
}
