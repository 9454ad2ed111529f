/*
 * On Start, passes its position to GamePlay_Init, hides itself, and optionally calls TutoCtl(0).
 */
using UnityEngine;

public class PlayerStartPoint : MonoBehaviour {
	public bool ShowPrologue;
	void Start () {
		Manager.Instance.GamePlay_Init (transform.position);
		gameObject.SetActive (false);

		if (ShowPrologue) {
			Manager.Instance.TutoCtl( 0 );
		}
	}
}
